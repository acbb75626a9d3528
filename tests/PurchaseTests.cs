/*
 * Checks how the purchase button reaches each version's store and that only the store's success
 * answer marks the game bought: gamepurchased becomes 1, freemium turns off and the upgrade button
 * hides. The fake store classes only record what they were asked, and each answer is raised by
 * hand.
 */
using UnityEngine;
using Xunit;

// Buying the full game per version; the stores answer unpaid, success only by the test's own call.
public class PurchaseTests : Title
{
	// The title start marks the game upgraded (checkUpgradeStatus, the code's own choice): undo it so
	// that a success can be seen.
	void Unbought()
	{
		PlayerPrefs.SetInt("gamepurchased", 0);
		GameSave.FreemiumEnabled = true;
		title.upgradeButton.Show();
	}

	void AssertBought()
	{
		Assert.Equal(1, PlayerPrefs.GetInt("gamepurchased"));
		Assert.False(GameSave.FreemiumEnabled);
		Assert.False(Shown("upgradeButton"));
	}

	[Fact]
	public void GooglePlayIsAskedAndOnlyItsSuccessEventBuys()
	{
		Boot();
		Assert.Equal(new[] { "init" }, IABAndroid.asked);
		Unbought();
		Press("purchaseFullGame");
		Assert.False(Shown("Upsell"));
		IABAndroidManager.RaiseBillingSupported(true);
		IABAndroidManager.RaiseBillingSupported(true);
		Engine.Frames(2);
		// The press asks init again. After the billing-supported events the product is requested,
		// yet nothing is bought until the success event below.
		Assert.Equal(new[] { "init", "init", "restoreTransactions", "purchaseProduct nawp_fullversion_unlock" }, IABAndroid.asked);
		Assert.Equal(0, PlayerPrefs.GetInt("gamepurchased"));
		Assert.True(Shown("upgradeButton"));
		IABAndroidManager.RaisePurchaseSucceeded("nawp_fullversion_unlock");
		AssertBought();
		// The success also stops the billing service.
		Assert.Contains("stopBillingService", IABAndroid.asked);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void VCastAndAmazonShowTheirStoresAndAmazonsPurchasedMessageBuys()
	{
		Boot(TitleController.Version.Android_vLite);
		Press("purchaseFullGame");
		Assert.Equal(1, VCast.shown);
		Assert.Equal(0, Amazon.shown);
		// The vLite press opens the VCast store only and asks the Google billing fake nothing.
		Assert.Empty(IABAndroid.asked);

		Boot(TitleController.Version.Amazon_Free, () => Make("AmazonIAP").AddComponent<AmazonCallbackScript>());
		Press("purchaseFullGame");
		Assert.Equal(1, Amazon.shown);
		// This comes after the press because the boot has already marked the game upgraded.
		Unbought();
		GameObject amazon = GameObject.Find("AmazonIAP");
		amazon.SendMessage("AmazonCallback", "failed");
		Assert.Equal(0, PlayerPrefs.GetInt("gamepurchased"));
		amazon.SendMessage("AmazonCallback", "purchased");
		AssertBought();
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BillingRevolutionAnswersItsObjectOptOutAlertsAndSuccessBuys()
	{
		Boot(TitleController.Version.Android_bFree, () => Make("billingRevoController").AddComponent<BillingRevolutionCallbackScript>());
		Press("purchaseFullGame");
		// The press sets BillingRevolution.gameObjectName and callbackMethod, which Scene resets
		// to null, so this lookup works only after it.
		GameObject callback = GameObject.Find(BillingRevolution.gameObjectName);
		Unbought();
		callback.SendMessage(BillingRevolution.callbackMethod, "opt_out");
		Assert.Equal("alert: Purchase Cancelled | Purchase successfully cancelled | OK", EtceteraAndroid.shown);
		Assert.Equal(0, PlayerPrefs.GetInt("gamepurchased"));
		callback.SendMessage(BillingRevolution.callbackMethod, "transaction_complete_success");
		// One frame passes before the bought state is asserted, and the title level stays loaded.
		Engine.Frame();
		AssertBought();
		Assert.Equal("title", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}
}
