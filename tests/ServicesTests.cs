/*
 * Presses the title screen's service buttons and reads what the fakes record: the text
 * EtceteraAndroid was last asked to show, LORVOZA's events and flags, and OpenFeint's state.
 * Results depend on the version passed to Boot and on Application.systemLanguage, which is read at
 * each press. Network reachability also matters, as losing it turns a request into an alert. The
 * last test drives the LORVOZA test screen through OnGUI instead.
 */
using System;
using UnityEngine;
using Xunit;

// Support, more games, tell a friend, rating, newsletter and OpenFeint per version, language, network.
public class ServicesTests : Title
{
	/// <summary>
	/// Clearing shown first means a null result says the press showed nothing.
	/// </summary>
	string After(string message) { EtceteraAndroid.shown = null; Press(message); return EtceteraAndroid.shown; }

	[Fact]
	public void EachServiceShowsWhatTheGoogleVersionOffers()
	{
		Boot();
		Assert.True(OpenFeint.initialized);
		Assert.True(Shown("OpenFeintButton"));
		Assert.Equal("web:  | http://www.support.example/help/index.html?rn=1801", After("lorvozaShowSupport"));
		Assert.StartsWith("email: vzwandroid.dgb@support.example | More Games | Get 2 Free Games", After("lorvozaMoreGames"));
		Assert.Equal("email:  | Nightmare Adventures | Try this game!", After("tellAFriend"));
		Assert.StartsWith("email:  | iSplash Newsletter", After("bfgiSplash"));
		// This message runs the rating: it shows LORVOZA's rating, stores lorvozaNagDone and
		// unlocks 1200622 in OpenFeint.
		Press("functionNotThere");
		Assert.True(LORVOZA.ratingShown);
		Assert.Equal(1, PlayerPrefs.GetInt("lorvozaNagDone"));
		Assert.Contains(1200622, OpenFeint.unlocked);
		Press("launchOpenFeintDash");
		Assert.True(OpenFeint.dashboardOpened);
		Assert.Equal(new[] { "Newsletter Main-Menu Button Impression", "Support Activated", "More Games Activated", "iSplash Activated", "Game Rated" }, LORVOZA.events);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LanguageAndNetworkChooseTheTextOrTheAlert()
	{
		Application.systemLanguage = SystemLanguage.French;
		Boot();
		Assert.Equal("email:  | Nightmare Adventures | Essaie ce jeu !", After("tellAFriend"));
		Assert.EndsWith("rn=1813", After("lorvozaShowSupport"));
		// The language is changed after boot and still used, so the support link is chosen at each
		// press.
		Application.systemLanguage = SystemLanguage.German;
		Assert.EndsWith("rn=1814", After("lorvozaShowSupport"));
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.StartsWith("alert: Nicht verbunden", After("lorvozaShowSupport"));
		Application.systemLanguage = SystemLanguage.English;
		Assert.StartsWith("alert: Not Connected", After("lorvozaMoreGames"));
		// Three support presses were made, but the one made while unreachable showed the alert and
		// logged no event.
		Assert.Equal(2, LORVOZA.events.FindAll(e => e == "Support Activated").Count);
	}

	[Fact]
	public void OtherVersionsHaveTheirSupportRatingAndMoreGames()
	{
		Boot(TitleController.Version.Android_vLite);
		Assert.False(OpenFeint.initialized || Shown("OpenFeintButton"));
		Assert.EndsWith("rn=1817", After("lorvozaShowSupport"));
		Application.systemLanguage = SystemLanguage.French;
		Assert.Equal("email: vzwandroid.email@support.example | Assistance Technique | ", After("lorvozaShowSupport"));
		// In vLite the rating press opens the VCast store.
		Press("functionNotThere");
		Assert.Equal(1, VCast.shown);
		Boot(TitleController.Version.Android_bFree);
		Assert.StartsWith("web: Rate Nightare Adventures | http://getjar.com", After("functionNotThere"));
		Assert.StartsWith("email: android.dgb@support.example", After("lorvozaMoreGames"));
		Boot(TitleController.Version.Amazon_Full);
		Assert.EndsWith("rn=1873", After("lorvozaShowSupport"));
		Boot(TitleController.Version.Android_Full);
		Assert.StartsWith("email: vzwandroid.dgb@support.example | More Games", After("lorvozaMoreGames"));
		// None of this test's rating presses went through LORVOZA; the flag is reset only when the
		// test class is built.
		Assert.False(LORVOZA.ratingShown);
		Assert.Empty(Engine.errors);
	}

	// the ads and analytics test screen: each of its buttons clicked once, then a label it has not
	[Fact]
	public void TheAdsTestScreenAsksLorvozaForWhatEachButtonSays()
	{
		Engine.Build(() => Make("LORVOZATest").AddComponent<LORVOZATest>());
		// Each click names the button GUI reports as clicked, runs one OnGUI pass and returns the
		// ads flag, the rating flag and the events so far.
		Func<string, string> click = label => { GUI.clicked = label; Engine.OnGUI(); return (LORVOZA.adsRunning ? "ads " : "") + (LORVOZA.ratingShown ? "rating " : "") + string.Join(", ", LORVOZA.events); };
		Assert.Equal("ads ", click("Start Ads"));
		Assert.Equal("", click("Stop Ads"));
		Assert.Equal("rating ", click("Rate"));
		Assert.Equal("rating test_event", click("Event"));
		Assert.Equal("rating test_event, test_event_params key1=val1 key2=val2", click("EventParms"));
		// Quit changes none of them.
		Assert.Equal("rating test_event, test_event_params key1=val1 key2=val2", click("Quit"));
		Assert.Empty(Engine.errors);
	}
}
