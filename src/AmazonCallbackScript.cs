using UnityEngine;

public class AmazonCallbackScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	//=========================================================
	// Callback from AmazonIAPManager.java - execute event dependent
	// on what string is passed back from native java.
	//=========================================================
	public void AmazonCallback(string s)
	{
		// Only the exact string "purchased" counts as success; any other value, including an error
		// message from the Java side, falls to the failure log.
		if(s == "purchased")
		{
			Debug.Log ("************************ We made a successful Purchase************************");
			// Both purchase flags are set before the title refresh or level load below, so those
			// can see the purchased state.
			GameSave.FreemiumEnabled = false;
			
			// unique makes play purchase check. if purchased never display freemium scene again
			PlayerPrefs.SetInt("gamepurchased", 1);
			
			// if they have just purchased, and we are in the title scene, refresh the upgrade 
			// scene status check. 
			string name = Application.loadedLevelName;
			
			if(name == "title"){
				GameObject obj = GameObject.Find("sceneController");
				obj.GetComponent<TitleController> ().checkUpgradeStatus ();
			}
			
			
			//if they just purchased the game at the end of chapter 2, load diary chapter
			if (name == "chapter_02a") {
				
				Application.LoadLevel ("chapter_03_cs");
			}
			
		}
		else {
			Debug.Log ("************************ AMAZON IAP : PURCHASE FAILED with Return Message of " + s + "************************");
		}

	}
}
