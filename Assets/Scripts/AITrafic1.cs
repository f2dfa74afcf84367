/*
 * Repeats the other traffic script: it moves back on local z while bol is false, and a
 * crash-tagged object scores while the bike is close and up to 1 unit ahead.
 */
using UnityEngine;

[System.Serializable]
public class AITrafic1 : MonoBehaviour {
	
	public bool bol;
	public GameObject bike;
	/// <summary>
	/// This static count is separate from AITrafic.score, so each class keeps its own count.
	/// </summary>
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
						
						PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score", 0) + score);
						
						PlayerPrefs.Save();
					}
				}
			}
		}
	}
}
