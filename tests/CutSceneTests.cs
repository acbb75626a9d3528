using UnityEngine;
using Xunit;

// A cut-scene scene: GameSave, HeadsUpText, three panels (ShowHide + CutScene; Quinn and Kiera
// in the first), the button bar, the load screen (its fade-in reflected to the CutSceneController).
public class CutSceneTests : Scene
{
	CutSceneController cs;
	ShowHide[] panels;
	ShowHide buttons, loading;
	GameObject quinn, kiera;
	readonly Texture walk = new Texture(), shocked = new Texture();

	void Open(string level)
	{
		Engine.RegisterScene(level, () =>
		{
			Make("GameSave").AddComponent<GameSave>();
			GameObject text = Make("HeadsUpText");
			text.AddComponent<SpriteText>();
			text.AddComponent<HeadsUpText>();
			buttons = Make("buttons").AddComponent<ShowHide>();
			loading = Make("loadScreen").AddComponent<ShowHide>();
			Make("art", loading.transform).AddComponent<Renderer>();
			GroupFader gf = loading.gameObject.AddComponent<GroupFader>();
			cs = Make("CutSceneController").AddComponent<CutSceneController>();
			// The load screen's fade-in completion goes to the controller, which then loads the
			// next level.
			gf.Duration = 1; gf.FadeInCompletionMethod = "fadeInCompletion"; gf.reflectTo = cs;
			cs.buttonController = buttons.gameObject; cs.loadScreen = loading.gameObject;
			cs.nextLevelLoad = "chapter_04"; cs.packageDownloader = "sideLoader";
			cs.CutSceneFile = Resources.Load("chapter_04_cs", typeof(TextAsset)) as TextAsset;
			cs.Scenes = new GameObject[3];
			panels = new ShowHide[3];
			for (int i = 0; i < 3; i++)
			{
				panels[i] = Make("scene" + i).AddComponent<ShowHide>();
				CutScene c = panels[i].gameObject.AddComponent<CutScene>();
				c.TextObject = text; c.Delay = 1;
				cs.Scenes[i] = panels[i].gameObject;
			}
			quinn = Make("Quinn", panels[0].transform);
			quinn.AddComponent<Renderer>();
			Mover m = quinn.AddComponent<Mover>();
			m.position = new Vector3(-400, 0, 0); m.duration = 1;
			(kiera = Make("Kiera", panels[0].transform)).AddComponent<Renderer>();
			QuinnExitStageLeft q = panels[0].gameObject.AddComponent<QuinnExitStageLeft>();
			// Quinn's exit starts with the second line of the first scene.
			q.CutScene = panels[0].GetComponent<CutScene>(); q.indexStartAnim = 1;
			q.Quinn = m; q.QuinnMove = walk; q.Kiera = kiera; q.KieraShocked = shocked;
		});
		Application.LoadLevel(level);
		Engine.Frame();
	}

	static string Shown { get { return HeadsUpText.instance.GetComponent<SpriteText>().Text; } }

	[Fact]
	public void ShowsEachLineForItsDurationWithNextThenLoadsTheNextLevel()
	{
		Open("chapter_04_cs");
		Assert.True(buttons.Visible);
		Engine.Frames(20); // t 2.2: first line after the 1 s delay, for 3 s
		Assert.Equal("The gates of the old asylum stand open.", Shown);
		Assert.Null(quinn.renderer.material.mainTexture);
		Engine.Frames(30); // t 5.2: second line; Quinn leaves at it
		Assert.Equal("Kiera steps inside.", Shown);
		Assert.Same(walk, quinn.renderer.material.mainTexture);
		Assert.Same(shocked, kiera.renderer.material.mainTexture);
		Engine.Frames(25); // t 7.7: first scene over, the second waits its delay
		Assert.Equal(new Vector3(-400, 0, 0), quinn.transform.localPosition);
		Assert.Equal("", Shown);
		Assert.False(panels[0].Visible);
		Assert.True(panels[1].Visible);
		cs.SendMessage("Next"); // skips the delay
		Engine.Frame();
		Assert.Equal("Somewhere below, a generator hums.", Shown);
		Engine.Frames(55); // 4 s, then the third scene after its delay
		Assert.Equal("\"Who is there?\" she whispers.", Shown);
		Engine.Frames(80); // the scenes are over: the load screen fades in
		// The load screen is fading in but the next level is not loaded yet.
		Assert.True(loading.Visible);
		Assert.False(buttons.Visible);
		Assert.Equal("chapter_04_cs", Application.loadedLevelName);
		cs.SendMessage("Next"); // past the last scene: nothing to do
		Engine.Frames(10);
		// The level changes only after the fade, whatever Next does meanwhile.
		Assert.Equal("chapter_04", Application.loadedLevelName);
		Assert.True(EtceteraAndroid.progressShowing);
		Assert.Empty(Engine.errors);
	}

	// German, then French; Skip. From `loader` the streamed levels must be cached: the downloader
	// fetches them, and the next time the loader goes on to the level.
	[Fact]
	public void LoaderSendsToTheDownloaderUntilTheLevelsAreCached()
	{
		sideLoader down = null;
		Engine.RegisterScene("sideLoader", () =>
		{
			down = Make("sideLoader").AddComponent<sideLoader>();
			down.progressPercentage = down.availableSpace = Make("text").AddComponent<SpriteText>();
			down.progressBar = down.gameObject.AddComponent<UIProgressBar>();
		});
		Application.systemLanguage = SystemLanguage.German;
		Open("loader");
		Engine.Frames(15);
		Assert.Equal("Die Tore der alten Anstalt stehen offen.", Shown);
		cs.SendMessage("Skip");
		Engine.Frames(15);
		// From loader, with the streamed levels not cached, Skip leads to the downloader.
		Assert.Equal("sideLoader", Application.loadedLevelName);
		down.SendMessage("proccedToDownload");
		Engine.Frames(30);
		// After downloading, the downloader goes to the title.
		Assert.Equal("title", Application.loadedLevelName);
		Application.systemLanguage = SystemLanguage.French;
		Open("loader");
		Engine.Frames(15);
		Assert.Equal("Les grilles du vieil asile sont ouvertes.", Shown);
		cs.SendMessage("Skip");
		Engine.Frames(15);
		// The levels are cached now, so the loader goes straight on to the chapter.
		Assert.Equal("chapter_04", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	// The basement cinematic plays once: chapter 7 resumes at level 3 after it.
	[Fact]
	public void BasementCinematicRunsOnce()
	{
		Engine.RegisterScene("chapter_07", () =>
		{
			Make("GameSave").AddComponent<GameSave>().ChapterName = "chapter_07";
			Make("basement").AddComponent<BasementCutScene>();
		});
		for (int i = 0; i < 2; i++)
		{
			Application.LoadLevel("chapter_07");
			Engine.Frame();
			// ReadLevel(0) gives 0 on the first load and 3 after the cinematic has run once.
			Assert.Equal(i * 3, GameSave.instance.ReadLevel(0));
			GameObject.Find("basement").SendMessage("runCinematic");
			Engine.Frame();
		}
		Assert.Equal("chapter_07", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}
}
