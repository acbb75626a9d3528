/*
 * Handles the purchase status string passed to BillingRevolutionCallback. On
 * "transaction_complete_success" it turns freemium off, stores the "gamepurchased" flag, and then
 * either refreshes the upgrade state on the title scene or loads chapter 3. On "opt_out" it shows
 * a cancellation alert.
 */
using UnityEngine;

public class BillingRevolutionCallbackScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void BillingRevolutionCallback (string s)
	{
		if ( s == "transaction_complete_success") {
			Debug.Log("We made a purchase!!!??!!");
			GameSave.FreemiumEnabled = false;
			PlayerPrefs.SetInt("gamepurchased",1);

			string levelname=Application.loadedLevelName;
			
			Debug.Log(levelname);
			
			if( levelname == "title" )
			{
				GameObject go =GameObject.Find("sceneController");
				go.GetComponent<TitleController>().checkUpgradeStatus();
			}
			else
			{
				Debug.Log("Loading Chapter 3 now");
				Application.LoadLevel("chapter_03_cs");
			}
		}
		else if ( s == "opt_out") {
			EtceteraAndroid.showAlert("Purchase Cancelled", "Purchase successfully cancelled", "OK");		
		}
	}
}
