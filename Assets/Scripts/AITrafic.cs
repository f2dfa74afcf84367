/*
 * Drives this object back along local z each frame while bol is false; when tagged crash, it
 * scores each frame the bike is within 5 units and 0 to 1 unit ahead on z.
 */
using UnityEngine;

[System.Serializable]
public class AITrafic : MonoBehaviour {

	public bool bol;
	public GameObject bike;
	[System.NonSerialized]
	static public int score;

	public void Start (){
		bike = GameObject.FindGameObjectWithTag("bike");
		
		bol = false;
	}
	
	public void Update (){
		
		if(bol == false)
			transform.Translate(0,0,-0.3f);
		
		if(bike != null && this.gameObject.tag == "crash") {
			
			if(Vector3.Distance(bike.transform.position, transform.position) < 5) {
				
				if(bike.transform.position.z >= transform.position.z) {
				
					if(bike.transform.position.z <= transform.position.z + 1) {
						
						score++;
						
						// Adds the running count, not 1, so the third scoring frame adds 3.
						PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score", 0) + score);
						
						PlayerPrefs.Save();
					}
				}
			}
		}
	}
}
