/*
 * Keeps its GameObject alive across scene loads and lets the device screen dim.
 */
using UnityEngine;

public class GamePlayOrienter : MonoBehaviour
{
    public int gamePurchased;

    public void Awake ()
    {
        iPhoneSettings.screenCanDarken = true;
    }

	
    void Start()
    {
        DontDestroyOnLoad(this.transform.gameObject);
    }

	void Update () 
    {
	}
}
