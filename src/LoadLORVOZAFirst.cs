using UnityEngine;

public class LoadLORVOZAFirst : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // This component only logs and changes no state.
        Debug.Log("**********************+++++++ Awake +++++++***********************");
	}
}
