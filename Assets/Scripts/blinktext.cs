/*
 * Toggles displayLabel on and off every flashInterval seconds in an endless coroutine started at
 * Start. With 0.5, each full on-off cycle takes one second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class blinktext : MonoBehaviour {
	 

	 bool displayLabel;

	 public float flashInterval = 0.5f;

	void Start () {
	    StartCoroutine(FlashLabel());
	}


	IEnumerator FlashLabel ()  {
  
     while(true){
	        displayLabel = true;
	        yield return new WaitForSeconds(flashInterval);
	        displayLabel = false;
	        yield return new WaitForSeconds(flashInterval);
	    }
	}
}
