/*
 * Moves its object forward each frame and, while a car-tagged object is close to the bike, keeps
 * adding to the saved Score. Hitting the bike or a deathFish-tagged object stops its movement for
 * five seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AITtraficSpecial : MonoBehaviour
{
    public bool collisionPaused;

   
    public GameObject bike;

    public int score  ;

    void Start()
    {
       
        bike = GameObject.FindGameObjectWithTag("bike");
        collisionPaused = false;
    }


    void Update()
    {
        // Moves 0.1 units along local z per frame, so speed follows the frame rate.
        if (collisionPaused == false)
            transform.Translate(0, 0, 0.1f);

        if (bike != null)
        {
            if (gameObject.tag == "car")
                if (Vector3.Distance(bike.transform.position, transform.position) < 3)
                {
                    // Counts only when the bike's z lies between this object's z and two units
                    // beyond it.
                    if (bike.transform.position.z >= transform.position.z)
                        if (bike.transform.position.z <= transform.position.z + 2)
                        {

                         
                            score+=1;
                          
                            // Adds the running total, not one: over three qualifying frames score
                            // becomes 1, 2, 3 and Score grows by 6.
                            PlayerPrefs.SetInt("Score" , PlayerPrefs.GetInt("Score" , 0) + score );
                            PlayerPrefs.Save();

                           
                        }

                    print("Special : " + score);
                }
        }
    }

    /// <summary>
    /// Unity runs an IEnumerator collision handler as a coroutine, so the five-second wait does not
    /// block the frame.
    /// </summary>
    IEnumerator OnCollisionEnter(Collision theCollision)
    {
        if (theCollision.gameObject.tag == "bike" || theCollision.gameObject.tag == "deathFish")
        {
            collisionPaused = true;
            yield return new WaitForSeconds(5);
            collisionPaused = false;
        }
    }
}
