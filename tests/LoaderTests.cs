/*
 * Tests on the Title base for level loading. Press sends button messages to the title scene, and
 * the tests check the loaded level name and the progress text, whose message part follows
 * Application.systemLanguage. One test checks that the last cut scene raises the player's game
 * count once and clears chapter data. Download builds a scene with a sideLoader and a timed fake
 * WWW, and the remaining tests check its progress display, its wait for a network and its handling
 * of a failed download.
 */
using UnityEngine;
using Xunit;

// LevelLoader's loads with the localized progress text and the beaten-game count; sideLoader.
public class LoaderTests : Title
{
	[Fact]
	public void ChaptersLoadWithTheLocalizedTextAndTheTitleHidesIt()
	{
		Boot();
		AddPlayer("Ann");
		Press("onNormalClick");
		Press("loadChapter01");
		Assert.Equal("chapter_01", Application.loadedLevelName);
		// The expected text reads "progress: Loading | " followed by the localized message, here
		// English.
		Assert.Equal("progress: Loading | Loading...", EtceteraAndroid.shown);
		Boot();
		Application.systemLanguage = SystemLanguage.French;
		Press("loadCineChapter04");
		Assert.Equal("chapter_04_cs", Application.loadedLevelName);
		Assert.Equal("progress: Loading | Chargement...", EtceteraAndroid.shown);
		Boot();
		Application.systemLanguage = SystemLanguage.German;
		Press("loadChapter07");
		Assert.Equal("progress: Loading | Lädt...", EtceteraAndroid.shown);
		// The progress stays up after a chapter load, and a load of the title hides it.
		Assert.True(EtceteraAndroid.progressShowing);
		Boot();
		Press("loadTitle");
		Assert.Equal("title", Application.loadedLevelName);
		Assert.False(EtceteraAndroid.progressShowing);
		Assert.Equal(new[] { "Ann" }, Slots());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheLastCutSceneMarksTheGameBeatenAndTheNextTitleStartsANewGame()
	{
		Boot();
		AddPlayer("Ann");
		Press("onNormalClick");
		// Game count 1 goes to 2 once the final cut scene leads to the title; BeatGame returns to
		// 0, the chapter int is cleared, and a second title load does not raise the count again.
		GameSave.SetChapterInt("door", 1);
		Assert.Equal(1, GameSave.instance.PlayerGameCount);
		Press("loadCineChapter07c");
		Assert.Equal("chapter_07c_cs", Application.loadedLevelName);
		Application.LoadLevel("title");
		Engine.Frames(2);
		Assert.Equal("Ann", Program.title.CurrentPlayer.Text);
		Assert.Equal(2, GameSave.instance.PlayerGameCount);
		Assert.Equal(0, PlayerPrefs.GetInt("BeatGame"));
		Assert.Equal(0, GameSave.GetChapterInt("door", 0));
		Application.LoadLevel("title");
		Engine.Frames(2);
		Assert.Equal(2, GameSave.instance.PlayerGameCount);
		Assert.Empty(Engine.errors);
	}

	sideLoader side;

	void Download()
	{
		WWW.seconds = 2;
		// Registering the title lets the download's final load land on a built scene.
		Engine.RegisterScene("title", Program.BuildTitle);
		Engine.Build(() =>
		{
			side = Make("sideLoader").AddComponent<sideLoader>();
			side.progressPercentage = Make("percent").AddComponent<SpriteText>();
			side.progressBar = Make("bar").AddComponent<UIProgressBar>();
			side.availableSpace = Make("space").AddComponent<SpriteText>();
			side.infoBox = Make("info").AddComponent<ShowHide>();
		});
		// One frame lets the loader start; the available-space text is filled by then.
		Engine.Frame();
	}

	[Fact]
	public void TheLevelDownloadShowsProgressThenLoadsTheTitle()
	{
		Download();
		Assert.NotEqual("", side.availableSpace.Text);
		Assert.True(Program.Press("proccedToDownload"));
		Engine.Frames(4);
		Assert.Equal("20", side.progressPercentage.Text);
		Assert.Equal(0.2f, side.progressBar.Value, 3);
		Engine.Frames(16);
		Assert.Equal("title", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("sceneController"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WithoutANetworkTheDownloadAlertsAndWaits()
	{
		Download();
		Application.internetReachability = NetworkReachability.NotReachable;
		Engine.Frames(20);
		Assert.Null(EtceteraAndroid.shown);
		Program.Press("proccedToDownload");
		Engine.Frames(2);
		Assert.StartsWith("alert: No Internet", EtceteraAndroid.shown);
		EtceteraAndroid.shown = null;
		Engine.Frames(2);
		Assert.Null(EtceteraAndroid.shown);   // said once, not on every frame
		Assert.Null(Application.loadedLevelName);
		// Once a network is available, one frame is enough to go on to the title, without a second
		// press.
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Engine.Frame();
		Assert.Equal("title", Application.loadedLevelName);
	}

	[Fact]
	public void AFailedDownloadAlertsAndDoesNotGoOnToTheTitle()
	{
		Download();
		WWW.failure = "timed out";
		Program.Press("proccedToDownload");
		Engine.Frames(30);
		Assert.StartsWith("alert: Download Failed", EtceteraAndroid.shown);
		Assert.Null(Application.loadedLevelName);
		// A failed download leaves nothing cached.
		Assert.False(Caching.IsVersionCached("http://cdn.example/downloads/mobile/android/NightmareAdventures_WP/NAWPDroid-Streamed-Levels.unity3d", 2));
	}
}
