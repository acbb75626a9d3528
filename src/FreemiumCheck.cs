/*
 * Handles the full-version purchase. ch02Purchase reads the "gameversion" preference and starts a
 * different purchase call for each of the values 4, 6, 8 and 10. For value 4 it initialises the
 * Android billing library, and the billing-supported event then requests the unlock product. On a
 * successful purchase the freemium flag is cleared, "gamepurchased" is saved as 1 and the
 * chapter_03_cs scene is loaded. The other callbacks only write to the log.
 */
using UnityEngine;

/// <summary>
/// Freemium check.
/// </summary>
public class FreemiumCheck : MonoBehaviour 
{
	/// <summary>
	/// The current level instance.
	/// </summary>
	public LevelFader LevelFader;
	public bool bPurchasing;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		// These are static events, so each subscription made here is removed in OnDestroy. Without
		// that, a destroyed instance would stay registered.
		IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
	}
	
	void OnDestroy()
	{
		IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
		IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;		
	}
	
	public void Update()
	{
	}	
	
	public void CheckForPurchase()
	{
		if( PlayerPrefs.GetInt("gamepurchased") == 1 )
		{
		}
		
		Application.LoadLevel("chapter_03_cs");
	}
	
	public void ch02Purchase()
	{
		// Each value is tested on its own, and any other value starts no purchase at all.
		if(PlayerPrefs.GetInt("gameversion") == 4)
		{
			Debug.Log("**************Running GOOGLE Marketplace Test Purchase******************");		
			string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
			IABAndroid.init(publicKey);
		}
		
		
		if(PlayerPrefs.GetInt("gameversion") == 6)
		{
			Debug.Log("**************Running VCast MarketPlace******************");
			VCast.Show();
		}
		
		
		if(PlayerPrefs.GetInt("gameversion") == 8)
		{
			Debug.Log("*****************************Running Billing Revolution purchase system*****************************");
			BillingRevolution.Show("billingRevoController", "BillingRevolutionCallback");
		}
		
		if(PlayerPrefs.GetInt("gameversion") == 10)
		{
			Amazon.Show();
			
		}
	}
	
	/// <summary>
	/// Runs when the manager raises the event subscribed in Start, and sends the purchase request
	/// for the unlock product.
	/// </summary>
	private void billingSupportedEvent( bool isSupported )
	{
		IABAndroid.purchaseProduct("nawp_fullversion_unlock");
	}
	
	public void purchaseSucceededEvent( string productId )
	{
		Debug.Log("billingSucceededEvent" + productId);
		// The purchase is saved in both places before the scene changes.
		GameSave.FreemiumEnabled = false;
		PlayerPrefs.SetInt("gamepurchased", 1);	 
		Application.LoadLevel("chapter_03_cs");
		IABAndroid.stopBillingService();
	}
	
	public void transactionsRestoredEvent()
	{
		//	we already handle this in the purchase success event
	}
	
	public void onCancelled(string error)
	{
	 Debug.Log("User cancelled transaction");  
	}
	
 	public void transactionRestoreFailedEvent(string error)
	{
		Debug.Log ("Restore Failed" );	
	}
	
	public void purchaseCHEAT()
	{
	}
	
	private void OnApplicationPause(bool pause)
	{
		if( pause == true )
		{
			Debug.Log ("We're pausing");
		}
	}
}
