/*
 * Tests the end of chapter 2, where FreemiumCheck sends the player to a store chosen by the
 * "gameversion" preference and the store's answer decides whether chapter_03_cs loads. Open stores
 * the version, builds and loads the chapter_02a scene, then sends ch02Purchase. The tests then
 * answer as each store would, either through IABAndroidManager's raise methods or through
 * SendMessage to the named callback objects. After each answer they check the loaded level, the
 * recorded store calls and the shown counters.
 */
using UnityEngine;
using Xunit;

// The end of chapter 2 (chapter_02a) with FreemiumCheck and the stores' callback objects.
public class FreemiumTests : Scene
{
	FreemiumCheck check;

	void Open(int version)
	{
		// The version is written before the scene is registered and loaded, so it is already in
		// PlayerPrefs when the scene's components start.
		PlayerPrefs.SetInt("gameversion", version);
		Engine.RegisterScene("chapter_02a", () =>
		{
			Make("GameSave").AddComponent<GameSave>().ChapterName = "chapter_02a";
			check = Make("freemiumCheck").AddComponent<FreemiumCheck>();
			Make("billingRevoController").AddComponent<BillingRevolutionCallbackScript>();
			Make("amazonCallback").AddComponent<AmazonCallbackScript>();
		});
		Application.LoadLevel("chapter_02a");
		// Two frames let the new scene start before ch02Purchase is sent, and two more let the
		// purchase request run before the test checks anything.
		Engine.Frames(2);
		check.SendMessage("ch02Purchase");
		Engine.Frames(2);
	}

	[Fact]
	public void GooglePurchaseLoadsChapterThreeOnlyOnSuccess()
	{
		Open(4);
		IABAndroidManager.RaiseBillingSupported(true);
		Engine.Frame();
		// IABAndroid.asked records calls in order: here init, then the purchase with its product
		// id; the stop call is expected third, at index 2.
		Assert.Equal(new[] { "init", "purchaseProduct nawp_fullversion_unlock" }, IABAndroid.asked);
		Assert.Equal("chapter_02a", Application.loadedLevelName);
		Assert.True(GameSave.FreemiumEnabled);
		// FreemiumEnabled is already false right after the raise, but the level change only shows
		// after the following frame.
		IABAndroidManager.RaisePurchaseSucceeded("nawp_fullversion_unlock");
		Assert.False(GameSave.FreemiumEnabled);
		Engine.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("gamepurchased"));
		Assert.Equal("chapter_03_cs", Application.loadedLevelName);
		Assert.Equal("stopBillingService", IABAndroid.asked[2]);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Sends the answer string to the callback method on the named object, waits one frame, then
	/// checks which level is loaded.
	/// </summary>
	static void Answer(string store, string callback, string answer, string level)
	{
		GameObject.Find(store).SendMessage(callback, answer);
		Engine.Frame();
		Assert.Equal(level, Application.loadedLevelName);
	}

	// Each other store shows its screen and buys nothing by itself; a failure or opt-out stays,
	// its success loads chapter 3; an unknown version asks no store.
	[Fact]
	public void OtherStoresAnswerThroughTheirCallbackObjects()
	{
		Open(6);
		Assert.Equal(1, VCast.shown);
		Open(10);
		Assert.Equal(1, Amazon.shown);
		Answer("amazonCallback", "AmazonCallback", "failed", "chapter_02a");
		Answer("amazonCallback", "AmazonCallback", "purchased", "chapter_03_cs");
		Open(8);
		Answer(BillingRevolution.gameObjectName, BillingRevolution.callbackMethod, "opt_out", "chapter_02a");
		Assert.NotNull(EtceteraAndroid.shown);
		Answer(BillingRevolution.gameObjectName, BillingRevolution.callbackMethod, "transaction_complete_success", "chapter_03_cs");
		// Clears the stored version and purchase flag before the unknown version 0 is tried; the
		// shown counters are not reset, so [1, 1] means no store screen opened again.
		PlayerPrefs.DeleteAll();
		Open(0);
		Assert.Empty(IABAndroid.asked);
		Assert.Equal(new[] { 1, 1 }, new[] { VCast.shown, Amazon.shown });
		Assert.Equal("chapter_02a", Application.loadedLevelName);
		check.SendMessage("CheckForPurchase");
		Engine.Frame();
		Assert.Equal("chapter_03_cs", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}
}
