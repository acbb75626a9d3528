using UnityEngine;

public class LORVOZACallbackScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The argument is unused; the call is only logged.
	/// </summary>
	public void ShowRatingPrompt (string s)
	{
		Debug.Log("ShowRatingPrompt");
	}
}
