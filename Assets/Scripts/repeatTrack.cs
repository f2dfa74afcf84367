/*
 * Drives a run. Start resets the pause and game-over flags and rolls the last Score into
 * BestScore. Once the slider passes 0.05, Update handles pausing, the game-over camera, track-pass
 * counting and spawning traffic ahead of the bike. State is shared through the PlayerPrefs strings
 * GameOver and Pause and through the static trackPassCount.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class repeatTrack : MonoBehaviour {

 
    public Slider slide;

	public bool adbol;
    public Vector3 TellCamNextLocation;
    public GameObject Track, Bike,mainpanel,pausepanel ,completepanel ,TrackCurrent0, TrackCurrent1, TrackCurrent2 , TrackCurrent3 ,TrackCurrent4
		, VehicleVariant1 ,VehicleVariant2 , VehicleVariant3 ,VehicleVariant4 ,VehicleVariant5 ,VehicleVariant6 ,VehicleVariant7 ,VehicleVariant8 , VehicleVariant9 , VehicleVariant10 ,VehicleVariant11 ,VehicleVariant12 ,  cube ;

	/// <summary>
	/// Static, so it is shared by all instances, and Start does not reset it.
	/// </summary>
	public static int trackPassCount ;
	public int trackAnchorZ , carDistance, zAxies, trackFar ;

	public GUISkin myGUISkin;

	public int trackMovedCurrent ;
	public GameObject camBike, child;


    void Start()
    {
     
       mainpanel.SetActive(true); completepanel.SetActive(false); pausepanel.SetActive(false);
	 adbol = false;
        PlayerPrefs.SetString("GameOver", "false");
	  	PlayerPrefs.SetString("Pause" , "false");
        PlayerPrefs.Save();
       
		trackMovedCurrent = 0;
		carDistance = (int)(Bike.transform.position.z + 50);
		trackAnchorZ = (int)Bike.transform.position.z;
		zAxies = (int)Bike.transform.position.z;
		trackFar = 1470;

  // Compares the previous run's Score with BestScore before Score is cleared, so the order of
  // these two steps matters.
  if (PlayerPrefs.GetInt ("BestScore" ,0) < PlayerPrefs.GetInt ("Score" ,0)){
					PlayerPrefs.SetInt ("BestScore", PlayerPrefs.GetInt ("Score", 0));  
					PlayerPrefs.Save();  	}
		
				PlayerPrefs.SetInt ("Score", 0);
				
		  	PlayerPrefs.SetInt ("Banner", 0);
 		PlayerPrefs.Save();
	
  
  
}

	void Update()
    {
		
        // Nothing below runs until the slider value exceeds 0.05.
        if (slide.value > 0.05f)
        {
            
            // Escape only sets the Pause flag, and only when the game is neither over nor already
            // paused.
            if (PlayerPrefs.GetString("GameOver" ,  "false") == "false" && PlayerPrefs.GetString("Pause", "false") == "false")
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    PlayerPrefs.SetString("Pause", "true");
                    PlayerPrefs.Save();
                    


                }

            if (PlayerPrefs.GetString("GameOver" , "false") == "true")
            {
                child.SetActiveRecursively(false);
               
                camBike.SetActiveRecursively(true);

                // Places the bike camera 5 units above and 10 behind the bike in world axes, every
                // frame while the game is over.
                camBike.transform.position = new Vector3(Bike.transform.position.x, Bike.transform.position.y + 5, Bike.transform.position.z - 10);

            }

            else
            {  
                adbol = false;
                camBike.SetActiveRecursively(false);
              
            }
				
		   // Fires each time the bike gets 762 units past the last anchor. The anchor then jumps
		   // to the bike's current z.
		   if (trackAnchorZ + 762 <= Bike.transform.position.z)
        {
            trackPassCount += 1;

            trackAnchorZ = (int)Bike.transform.position.z;
            // zAxies is made positive before trackFar is added. Starting at z -100, it becomes 100
            // + 1470 = 1570, then 2840 after the next pass, since trackFar drops to 1270.
            if (zAxies < 0)
            {
                zAxies *= (-1);
                zAxies = zAxies + trackFar;
            }
            else
                zAxies = zAxies + trackFar;
            trackFar = 1270;
        }
		
        if (carDistance <= Bike.transform.position.z)
       
        {
		    // Re-arms the spawn trigger 50 units ahead of the bike, so spawns happen about every
		    // 50 units the bike travels.
		    carDistance = (int)(Bike.transform.position.z + 50);
            // The upper bound is exclusive, so category is 1 to 12, picking one of the twelve
            // variants with equal chance.
            int category = Random.Range(1, 13);

                
                // Odd categories use x 338.6 and even ones use x 344.6. Each vehicle appears 280
                // to 315 units ahead of the bike and is destroyed after 100 seconds.
                if (category == 1)  Destroy(Instantiate(VehicleVariant1 , new Vector3(338.6f , 1 , Bike.transform.position.z + 310), Quaternion.Euler(0, 0, 0)),100);
                
                if (category == 2) Destroy(Instantiate(VehicleVariant2, new Vector3(344.6f, 1, Bike.transform.position.z + 290), Quaternion.Euler(0, 0, 0)),100);
                
                if (category == 3)Destroy(Instantiate(VehicleVariant3, new Vector3(338.6f, 1, Bike.transform.position.z + 300), Quaternion.Euler(0, 0, 0)),100);
                
                if (category == 4)Destroy(Instantiate(VehicleVariant4, new Vector3(344.6f, 1, Bike.transform.position.z + 310), Quaternion.Euler(0, 0, 0)),100);
                
                if (category == 5)Destroy(Instantiate(VehicleVariant5, new Vector3(338.6f, 1, Bike.transform.position.z + 280), Quaternion.Euler(0, 0, 0)),100);
                
                if (category == 6)Destroy(Instantiate(VehicleVariant6, new Vector3(344.6f, 1, Bike.transform.position.z + 285), Quaternion.Euler(0, 0, 0)), 100);
                
                if (category == 7) Destroy(Instantiate(VehicleVariant7, new Vector3(338.6f, 1, Bike.transform.position.z + 315), Quaternion.Euler(0, 0, 0)), 100);
                
                if (category == 8) Destroy(Instantiate(VehicleVariant8, new Vector3(344.6f, 1, Bike.transform.position.z + 310), Quaternion.Euler(0, 0, 0)), 100);
                
                if (category == 9)Destroy(Instantiate(VehicleVariant9, new Vector3(338.6f, 1, Bike.transform.position.z + 305), Quaternion.Euler(0, 0, 0)), 100);
                
                if (category == 10)Destroy(Instantiate(VehicleVariant10, new Vector3(344.6f, 1, Bike.transform.position.z + 295), Quaternion.Euler(0, 0, 0)), 100);
                
                if (category == 11)Destroy(Instantiate(VehicleVariant11, new Vector3(338.6f, 1, Bike.transform.position.z + 300), Quaternion.Euler(0, 0, 0)), 100);
                
                if (category == 12)Destroy(Instantiate(VehicleVariant12, new Vector3(344.6f, 1, Bike.transform.position.z + 310), Quaternion.Euler(0, 0, 0)), 100);

            }
        }


    }
}
