using UnityEngine;

public class FireFly2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Requires a ScreenToInventory component on the same object to animate it into the inventory.
	/// </summary>
	void CollectFireFlyInJar() {
		Debug.Log("CollectFireFlyInJar");
		this.GetComponent<ScreenToInventory>().AnimateToInventory();
	}
}
