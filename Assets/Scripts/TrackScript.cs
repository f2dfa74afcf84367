/*
 * Leapfrogs its object 2550 units ahead in z once the bike is more than 1274.7549 units past it,
 * repeating as the bike advances.
 */
using UnityEngine;

[System.Serializable]
public class TrackScript : MonoBehaviour {

    public Transform bike;
   
    void Start()
    {
        
    }

   
    void Update()
    {
        if ((transform.position.z + 1274.7549f ) < bike.position.z)
        {
     
          
            Vector3 position = transform.position;

            position.z += 2550;

            transform.position = position;
        }
    }
}
