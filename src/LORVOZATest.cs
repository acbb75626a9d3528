/*
 * Draws five equal-width immediate-mode buttons across the top of the screen, each calling one
 * LORVOZA method: start ads, stop ads, show rating, report an event, or report an event with two
 * parameters. The else-if chain handles at most one button per OnGUI call.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class LORVOZATest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		int numButtons=5;
		int w = Screen.width/numButtons;
			
		if (GUI.Button( new Rect(0,0,w,50), "Start Ads" )) {
			LORVOZA.StartAds();
		} else if (GUI.Button( new Rect(w,0,w,50), "Stop Ads" )) {
			LORVOZA.StopAds();
		} else if (GUI.Button( new Rect(2*w,0,w,50), "Rate" )) {
			LORVOZA.ShowRating();
		} else if (GUI.Button( new Rect(3*w,0,w,50), "Event" )) {
			LORVOZA.ReportEvent( "test_event");
		} else if (GUI.Button( new Rect(4*w,0,w,50), "EventParms" )) {
			Dictionary<string,string> parms = new Dictionary<string, string>();
			parms.Add("key1","val1");
			parms.Add("key2","val2");
			LORVOZA.ReportEventWithParams( "test_event_params", parms );
		}
	}
}
