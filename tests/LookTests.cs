/*
 * Tests of the title's look scripts. Title registers a title scene with a camera setup, a language
 * texture swap, a splash texture swap, a platform font setter, rating text and an orienter, loads
 * it and runs two frames, so each test sets the language and device fields before calling it.
 * Dispose puts the device fields back before the base cleanup. WordLookTests checks the word
 * puzzle's background level and answers per language in a chapter.
 */
using UnityEngine;
using Xunit;

// What the title's look scripts set per language and device (device facts put back after).
public class LookTests : Scene, System.IDisposable
{
	GameObject select, mode, options, splash, click, rate;
	SpriteText label;
	Camera cam;
	ShowHide norm, hd;
	readonly TextAsset lowFont = new TextAsset("lowFont", "");

	public new void Dispose()
	{
		// Device facts are static, so they are reset here for the next test.
		SystemInfo.deviceModel = "stand-in device";
		iPhoneSettings.generation = iPhoneGeneration.Unknown;
		Screen.height = 768;
		base.Dispose();
	}

	static GameObject Art(string name) { GameObject go = Make(name); go.AddComponent<Renderer>(); return go; }
	static Texture T(string name) { return new Texture { name = name }; }
	/// <summary>
	/// Gives null when the material has no texture.
	/// </summary>
	static string Tex(GameObject go) { Texture t = go.renderer.material.mainTexture; return t == null ? null : t.name; }

	void Title()
	{
		Engine.RegisterScene("title", () =>
		{
			cam = Make("Main Camera").AddComponent<Camera>();
			cam.gameObject.AddComponent<cameraSetup>().sceneCamera = cam;
			langTextureSwap l = Make("langSwap").AddComponent<langTextureSwap>();
			l.PlayerSelect = select = Art("playerSelect"); l.ModeScreen = mode = Art("modeScreen"); l.OptionsScreen = options = Art("options");
			l.tPlayerSelectDE = T("selectDE"); l.tPlayerSelectFR = T("selectFR"); l.tModeScreenDE = T("modeDE");
			l.tOptionsDE = T("optionsDE"); l.tOptionsFR = T("optionsFR");
			iSpashTexture s = Make("splashSwap").AddComponent<iSpashTexture>();
			s.iSplash = splash = Art("iSplash"); s.iSplashClick = click = Art("iSplashClick"); s.RateMe = rate = Art("rateMe");
			s.lowiSplashTexture = T("splashLow"); s.lowiSplashTextureClick = T("clickLow"); s.lowRateTexture = T("rateLow");
			label = Make("label").AddComponent<SpriteText>();
			label.gameObject.AddComponent<SetPlatform>().iPhone4Font = lowFont;
			ratingScreenText r = Make("rating").AddComponent<ratingScreenText>();
			(r.textNorm = norm = Make("textNorm").AddComponent<ShowHide>()).Visible = true;
			r.textHD = hd = Make("textHD").AddComponent<ShowHide>();
			Make("rotationController").AddComponent<GamePlayOrienter>();
		});
		Application.LoadLevel("title");
		Engine.Frames(2);
	}

	[Fact]
	public void GermanOnAnAndroidTablet()
	{
		Application.systemLanguage = SystemLanguage.German;
		iPhoneSettings.screenCanDarken = false;
		Title();
		Assert.Equal(new[] { "selectDE", "modeDE", "optionsDE" }, new[] { Tex(select), Tex(mode), Tex(options) });
		// For the default device generation no splash texture is swapped in.
		Assert.Equal(new string[] { null, null, null }, new[] { Tex(splash), Tex(click), Tex(rate) });
		Assert.Same(lowFont, label.font);
		// On this device the camera size is 5; I2's counterpart with a set device model and a 320
		// px screen gives 15.
		Assert.Equal(5, cam.orthographicSize);
		// The rating scripts hide the visible text at start, and showText then shows the HD one.
		Assert.False(norm.Visible || hd.Visible);
		GameObject.Find("rating").SendMessage("showText");
		Assert.True(hd.Visible);
		// The title scripts turn darkening back on after the test turned it off.
		Assert.True(iPhoneSettings.screenCanDarken);
		Application.LoadLevel("chapter_01");
		Engine.Frame();
		// The rotation controller is still found after chapter_01 loads.
		Assert.NotNull(GameObject.Find("rotationController"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FrenchOnAnIPadWithASmallScreenThenEnglish()
	{
		Application.systemLanguage = SystemLanguage.French;
		SystemInfo.deviceModel = "iPad";
		Screen.height = 320;
		Title();
		// French has no mode-screen texture, so the mode screen keeps none.
		Assert.Equal(new[] { "selectFR", null, "optionsFR" }, new[] { Tex(select), Tex(mode), Tex(options) });
		Assert.Equal(15, cam.orthographicSize);
		Assert.Null(label.font);
		Application.systemLanguage = SystemLanguage.English;
		// Loading the title again in English leaves all three screens without a swapped texture.
		Title();
		Assert.Equal(new string[] { null, null, null }, new[] { Tex(select), Tex(mode), Tex(options) });
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnOlderIPhoneTakesTheSmallerSplashArt()
	{
		iPhoneSettings.generation = iPhoneGeneration.iPhone3GS;
		Title();
		Assert.Equal(new[] { "splashLow", "clickLow", "rateLow" }, new[] { Tex(splash), Tex(click), Tex(rate) });
	}
}

// In a chapter: the word puzzle's background level and its German answers.
public class WordLookTests : Chapter
{
	[Fact]
	public void WordPuzzleTakesTheLanguagesBackgroundAndAnswers()
	{
		AlterGameScript game = null;
		Open(() =>
		{
			// Opens chapter scene 14, with PickWordPuzzleBG on the fader.
			fader.gameObject.AddComponent<PickWordPuzzleBG>();
			game = Make("wordGame").AddComponent<AlterGameScript>();
			game.wins = new[] { Inventory_Items_t.pipe, Inventory_Items_t.hose };
			game.gameObject.AddComponent<WordGameLocalized>().GermanWins = new[] { Inventory_Items_t.match, Inventory_Items_t.wrench };
		}, 14);
		Assert.Equal(Inventory_Items_t.pipe, game.wins[0]);
		int[] levels = new int[3];
		SystemLanguage[] langs = { SystemLanguage.English, SystemLanguage.German, SystemLanguage.French };
		for (int i = 0; i < 3; i++)
		{
			Application.systemLanguage = langs[i];
			// The German answers are applied when the scene reloads while German is set; before
			// that, wins still starts with the pipe.
			if (i == 1) Reload();
			fader.SendMessage("ShowCorrectLevel");
			Engine.Frames(12);
			levels[i] = fader.currentLevel;
		}
		// English, German and French pick levels 10, 12 and 13.
		Assert.Equal(new[] { 10, 12, 13 }, levels);
		Assert.Equal(new[] { Inventory_Items_t.match, Inventory_Items_t.wrench }, game.wins);
		Assert.Empty(Engine.errors);
	}
}
