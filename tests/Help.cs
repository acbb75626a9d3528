/*
 * Tests for the hint button, the skip button and the camera hints, run on the Chapter base. Build
 * opens a chapter scene and, inside the setup callback, puts LevelHints on the first level, a hint
 * button whose hotspot sends checkHintState to a HintButton, and a skip button, then runs the
 * test's own extra setup. H, Adds and Sends make level sprites with hotspots, and BuildCamera and
 * BuildSkip wrap Build for the camera and fuse-puzzle cases. The fields are filled only by the
 * builders and read by the tests afterwards, so a builder must run before any tap or frame. Tests
 * then advance frames, tap, and check the shown text, PlayerPrefs counters and visibility.
 */
using System;
using UnityEngine;
using Xunit;
using S = Scene_Items_t;

// The hint and skip buttons as the interface holds them, the levels' hints, the PDA camera.
public class Help : Chapter
{
	/// <summary>
	/// Set inside Build's callback; they stay null until Build has run.
	/// </summary>
	GameObject hintBtn, skipBtn;
	SkipButton skip;
	LevelHints lh;

	// the level's hints, the hint button (Button + hotspot sending checkHintState) and the skip button
	void Build(Action more = null)
	{
		// Every object is made inside Open's callback, and `more` runs last so that the test's
		// setup can already use lh and the two buttons.
		Open(() =>
		{
			GameObject glint = Make("glint");
			glint.AddComponent<ParticleEmitter>();
			// The glint object is the particle template: Glinted looks for "glint(Clone)", the
			// name Unity gives an instantiated copy, so a clone marks a glinting hint.
			lh = levels[0].AddComponent<LevelHints>();
			lh.particle = glint;
			EZSimpleHotSpot hot;
			hintBtn = Btn("HintButton", 900, out hot);
			HintButton hint = hintBtn.AddComponent<HintButton>();
			// The "slider" child comes from Btn, which creates it with a y scale of 0.
			hint.HintSlider = hintBtn.transform.Find("slider").gameObject;
			hint.LevelFader = fader;
			hot.ActionsOnClick.reflectTo = hint;
			hot.ActionsOnClick.methodName = "checkHintState";
			Look(hintBtn.AddComponent<Button>(), hot);
			skipBtn = Btn("SkipButton", 800, out hot);
			skip = skipBtn.AddComponent<SkipButton>();
			skip.SkipSlider = skipBtn.transform.Find("slider").gameObject;
			// Starts hidden; H4 expects it to show once the skip has filled and to hide again
			// after a skip.
			skip.skipReady = Panel("skipReady", skipBtn.transform, false);
			Look(skip, hot);
			if (more != null) more();
		});
	}

	static GameObject Btn(string name, float x, out EZSimpleHotSpot hot)
	{
		// The x value places the button and differs per button; y 700 and z -2 keep the buttons
		// off the level sprites at y 400 and z 0.
		GameObject go = Sprite(name, null, new Vector3(x, 700, -2), 80);
		hot = go.AddComponent<EZSimpleHotSpot>();
		// A y scale of 0 is an empty slider; H4 reads this child's y scale as the skip's fill.
		Make("slider", go.transform).transform.localScale = new Vector3(1, 0, 1);
		return go;
	}

	static void Look(Button b, EZSimpleHotSpot hot)
	{
		b.theHotSpot = hot;
		b.Pressed = Make(b.name + "Pressed");
		// The pressed sprite starts at x -900; H1 expects a tap to bring it to the button's x of
		// 900.
		b.Pressed.transform.position = new Vector3(-900, 0, -3);
		b.Unpressed = Make(b.name + "Up", b.transform);
	}

	// a hotspot of the level carrying a Hint
	Hint H(S item, float x, Transform parent = null)
	{
		// Named after the enum value and parented to the first level unless given a parent, so
		// GameObject.Find(item.ToString()) finds it.
		GameObject go = Sprite(item.ToString(), parent ?? levels[0].transform, new Vector3(x, 400, 0), 50);
		go.AddComponent<EZSimpleHotSpot>().scene_item = item;
		return go.AddComponent<Hint>();
	}

	GameObject Glinted { get { return GameObject.Find("glint(Clone)"); } }

	[Fact]
	public void H1_FullHintButtonShowsHintsInOrder()
	{
		Build(() =>
		{
			// The crowbar comes first in the order, then the iron door.
			lh.HintItemOrder = new[] { S.scene_crowbar_scene13, S.irondoor_scene13 };
			H(S.irondoor_scene13, 600);
			GameObject item = Sprite("scene_crowbar", levels[0].transform, new Vector3(300, 400, 0), 50);
			ScreenToInventory s = item.AddComponent<ScreenToInventory>();
			s.Inventory = Inventory_Items_t.crowbar;
			s.SceneItem = S.scene_crowbar_scene13;
			item.AddComponent<Hint>();
		});
		// At 570 frames a tap moves the pressed sprite but shows no text, and 30 frames later a
		// tap shows the first hint, so the button becomes ready somewhere between frame 571 and
		// frame 600.
		Engine.Frames(570);
		Tap(hintBtn);
		Assert.Equal(900, GameObject.Find("HintButtonPressed").transform.position.x);
		Assert.Equal("", Shown);
		Engine.Frames(30);
		Tap(hintBtn);
		Assert.Equal("Find the crowbar.", Shown);
		Assert.Equal(1, PlayerPrefs.GetInt("hintused"));
		// Twenty frames after the pickup the hint tap adds nothing, so Shown still holds the
		// pickup text; only after another 600 frames does the next hint, the iron door, appear.
		Tap(GameObject.Find("scene_crowbar"));
		Engine.Frames(20);
		Tap(hintBtn);
		Assert.Equal("You picked up the crowbar.", Shown);
		Engine.Frames(600);
		Tap(hintBtn);
		Assert.Equal("Find a way through the iron door.", Shown);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void H2_GlintEveryMinuteOnAnActiveHint()
	{
		ShowHide focus = null;
		Build(() =>
		{
			H(S.irondoor_scene13, 600);
			H(S.scene_match_scene16, 100);
			// A disabled hint is never chosen for a glint.
			H(S.burner_scene16, 450).Disabled = true;
			focus = Panel("focus", levels[0].transform, false);
			focus.gameObject.AddComponent<FocusHints>();
			// The generator hint sits inside a hidden focus panel with FocusHints; until the panel
			// shows, only the two level hints glint, and afterwards only the generator does.
			H(S.generator_scene13, 300, focus.transform);
		});
		// No glint appears in the first 580 frames.
		Engine.Frames(580);
		Assert.Null(Glinted);
		for (int i = 0; i < 3; i++)
		{
			if (i == 2) focus.Show();
			Engine.Frames(30);
			// The glint sits 1000 to the left of the hint it marks: the door at 600 gives a glint
			// at x -400.
			Assert.Contains(Glinted.transform.position.x + 1000, i < 2 ? new float[] { 600, 100 } : new float[] { 300 });
			// The glint is gone 570 frames later, so each one fades within a 600-frame cycle.
			Engine.Frames(570);
			Assert.Null(Glinted);
		}
		Assert.Empty(Engine.errors);
	}

	static Precondition P(States_t s)
	{
		// The precondition holds only a state check; its inventory part is empty.
		return new Precondition { State = new StatePrecondition { State = s }, Inventory = new InventoryPrecondition() };
	}

	// a hotspot of the level whose tap adds a state
	GameObject Adds(string name, float x, States_t s)
	{
		GameObject go = Sprite(name, levels[0].transform, new Vector3(x, 200, 0), 50);
		// A tap on this hotspot adds s to the chapter's states.
		go.AddComponent<EZSimpleHotSpot>().ActionsOnClick.AddState.State = s;
		return go;
	}

	// a hotspot sending `method` to `to`
	GameObject Sends(string name, float x, MonoBehaviour to, string method)
	{
		// Has no parent, so the PDA and arrow buttons stay outside the level at y 600.
		GameObject go = Sprite(name, null, new Vector3(x, 600, -2), 40);
		ActionOnHelper a = go.AddComponent<EZSimpleHotSpot>().ActionsOnClick;
		a.reflectTo = to;
		a.methodName = method;
		return go;
	}

	ShowHide[] images;
	ShowHide flash;
	GameObject pda, next, prev;

	void BuildCamera()
	{
		Build(() =>
		{
			GameObject go = Make("CameraHints");
			CameraHints cam = go.AddComponent<CameraHints>();
			// These states line up by index with CameraImages: image 0 goes with the hose state,
			// image 1 with the gas state and image 2 with the vent state.
			cam.HintStates = new[] { States_t.CH4L13_HOSEADDED, States_t.CH4L14_GASENABLED, States_t.CH4L15_VENTON };
			cam.CameraImages = images = new[] { Panel("img0", go.transform, false), Panel("img1", go.transform, false), Panel("img2", go.transform, false) };
			cam.CameraAction.ShowObjects = new[] { flash = Panel("flash", go.transform, false) };
			// H3 expects the flash to appear when the vent adds VENTON and not when the hose state
			// is added.
			go.AddComponent<ActionOnStateChange>().Conds.RequiredANY = new[] { P(States_t.CH4L15_VENTON) };
			pda = Sends("pda", 100, cam, "startCamera");
			next = Sends("next", 200, cam, "nextImage");
			prev = Sends("prev", 300, cam, "prevImage");
			Adds("hoseSpot", 300, States_t.CH4L13_HOSEADDED);
			Adds("vent", 500, States_t.CH4L15_VENTON);
		});
	}

	/// <summary>
	/// Gives -1 when no camera image is visible.
	/// </summary>
	int Img { get { return Array.FindIndex(images, i => i.Visible); } }

	[Fact]
	public void H3_CameraShowsHeldStatesImages()
	{
		BuildCamera();
		Tap(pda);
		// With no state held yet, the PDA shows no image.
		Assert.Equal(-1, Img);
		Tap(GameObject.Find("hoseSpot"));
		Assert.False(flash.Visible);
		Tap(GameObject.Find("vent"));
		Assert.True(flash.Visible);
		Tap(pda);
		// With the hose and vent states held, image 0 shows first, and next skips image 1 because
		// the gas state is missing; both arrows wrap around, so next goes from 2 to 0 and prev
		// goes from 0 to 2.
		Assert.Equal(0, Img);
		Tap(next);
		Assert.Equal(2, Img);
		Tap(next);
		Assert.Equal(0, Img);
		Tap(prev);
		Assert.Equal(2, Img);
		Tap(prev);
		Assert.Equal(0, Img);
		Assert.Empty(Engine.errors);
	}

	Rotator[] fuses;
	ShowHide puzzle;

	// a fuse puzzle in a mini-game panel, opened by a hotspot of the level
	void BuildSkip()
	{
		Build(() =>
		{
			puzzle = Panel("fusePanel", levels[0].transform, false);
			FusePuzzle f = Make("FusePuzzle", puzzle.transform).AddComponent<FusePuzzle>();
			// Each fuse has 4 steps; one starts at step 1 and the other at step 3.
			f.Fuses = fuses = new[] { Fuse(f, 1), Fuse(f, 3) };
			f.ActionOnWin.AddState.State = States_t.CH4L14_PANELREMOVED;
			// Winning adds PANELREMOVED and hides the puzzle panel.
			f.ActionOnWin.HideObjects = new[] { puzzle };
			Sprite("fuseBox", levels[0].transform, new Vector3(200, 300, 0), 50).AddComponent<EZSimpleHotSpot>().ActionsOnClick.ShowObjects = new[] { puzzle };
		});
	}

	static Rotator Fuse(FusePuzzle f, int step)
	{
		Rotator r = Make("fuse" + step, f.transform).AddComponent<Rotator>();
		r.NumSteps = 4;
		r.Final = new Vector3(0, 0, 360);
		r.currentStep = step;
		return r;
	}

	[Fact]
	public void H4_FullSkipSkipsTheMiniGameOnScreen()
	{
		BuildSkip();
		Tap(GameObject.Find("fuseBox"));
		Engine.Frames(100);
		// The skip is tapped before it has filled: the puzzle stays open, fuse 1 stays at step 3,
		// skipused stays 0, and the slider reads about 0.3.
		Tap(skipBtn);
		Engine.Frame();
		Assert.True(puzzle.Visible);
		Assert.Equal(3, fuses[1].currentStep);
		Assert.Equal(0, PlayerPrefs.GetInt("skipused"));
		Assert.InRange(skip.SkipSlider.transform.localScale.y, 0.28f, 0.32f);
		Engine.Frames(200);
		Assert.True(skip.skipReady.Visible);
		// Once the skip is ready it solves the puzzle: fuse 1 goes to step 0, the win actions run,
		// skipused becomes 1 and skipReady hides.
		Tap(skipBtn);
		Assert.Equal(0, fuses[1].currentStep);
		Assert.True(chapter.HasState(States_t.CH4L14_PANELREMOVED));
		Assert.False(puzzle.Visible);
		Assert.Equal(1, PlayerPrefs.GetInt("skipused"));
		Assert.False(skip.skipReady.Visible);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void H1_HintSourcesInTurn()
	{
		ShowHide focus = null;
		Hint gen = null, door = null, match = null;
		Build(() =>
		{
			lh.HintItemOrder = new[] { S.generator_scene13, S.irondoor_scene13 };
			focus = Panel("focus", levels[0].transform, false);
			focus.gameObject.AddComponent<FocusHints>().HintItemOrder = new[] { S.burner_scene16, S.generator_scene13 };
			gen = H(S.generator_scene13, 300, focus.transform);
			door = H(S.irondoor_scene13, 600);
			lh.DefaultHints = new[] { match = H(S.scene_match_scene16, 100) };
		});
		// With cheats on, the button answers without any frames passing, and hintused stays 0.
		PlayerPrefs.SetInt("cheats_on", 1);
		string[] seen = new string[5];
		// Before each tap: nothing, then the door is disabled so the default match hint is used,
		// then the match is disabled so nothing is left, then the focus panel shows and its order
		// yields the generator (the burner has no Hint), then the generator is disabled.
		Action[] steps = { null, () => door.Disabled = true, () => match.Disabled = true, () => focus.Show(), () => gen.Disabled = true };
		for (int i = 0; i < 5; i++)
		{
			if (steps[i] != null) steps[i]();
			Tap(hintBtn);
			seen[i] = Shown;
		}
		string back = "There is nothing more to do here. Try another place.";
		Assert.Equal(new[] { "Find a way through the iron door.", "Find a match.", back, "Start the generator.", back }, seen);
		Assert.Equal(0, PlayerPrefs.GetInt("hintused"));
	}

	[Fact]
	public void H1_ASecondHintInAFocusPanelPutsOutTheFirstOnesSparkle()
	{
		Build(() =>
		{
			ShowHide focus = Panel("focus", levels[0].transform, true);
			focus.gameObject.AddComponent<FocusHints>().HintItemOrder = new[] { S.generator_scene13 };
			H(S.generator_scene13, 300, focus.transform);
		});
		PlayerPrefs.SetInt("cheats_on", 1);
		Tap(hintBtn);
		Engine.Frames(2);
		Tap(hintBtn);
		Engine.Frames(2);
		// Two taps on the same focus hint leave exactly one glint clone.
		Assert.Single(Array.FindAll(Engine.Objects(), o => o.name == "glint(Clone)"));
	}

	string Cases(ShowHide a, ShowHide b, Action<Hint> rule)
	{
		// A new Hint is added on each call, so the rules set by one call do not carry into the
		// next.
		Hint h = levels[0].AddComponent<Hint>();
		rule(h);
		string r = "";
		// Bit 0 of c shows a and bit 1 shows b, so the four letters stand for neither, a only, b
		// only, both; "FTFF" means active only while a shows and b is hidden.
		foreach (int c in new[] { 0, 1, 2, 3 })
		{
			if ((c & 1) != 0) a.Show(false); else a.Hide(false);
			if ((c & 2) != 0) b.Show(false); else b.Hide(false);
			r += h.IsHintActive() ? "T" : "F";
		}
		return r;
	}

	[Fact]
	public void H1_HintActiveRules()
	{
		ShowHide a = null, b = null;
		Build(() => { a = Panel("a", null, false); b = Panel("b", null, false); });
		ShowHide[] ab = { a, b };
		Assert.Equal("FTFF", Cases(a, b, h => { h.EnabledWhenShownOnce = a; h.ShownOnce = b; }));
		Assert.Equal("FFFT", Cases(a, b, h => h.EnabledWhenShowing = ab));
		// DisabledWhenShowing gives "TTTF" (off only when both show), while DisableWhenANYShowing
		// gives "TFFF" (off once either shows).
		Assert.Equal("TTTF", Cases(a, b, h => h.DisabledWhenShowing = ab));
		Assert.Equal("TFFF", Cases(a, b, h => h.EnabledWhenHidden = ab));
		Assert.Equal("FTTT", Cases(a, b, h => h.DisabledWhenHidden = ab));
		Assert.Equal("TFFF", Cases(a, b, h => h.DisableWhenANYShowing = ab));
		Assert.Equal("FFFF", Cases(a, b, h => h.Disabled = true));
		Mover m = Make("m").AddComponent<Mover>();
		Hint x = levels[0].AddComponent<Hint>(), y = levels[0].AddComponent<Hint>(), z = levels[0].AddComponent<Hint>();
		// x and y use the same mover; both are active before Move and inactive after it.
		x.WhenMoved = y.DisabledWhenMoved = m;
		// z is inactive until the chapter holds VENTON.
		z.ActiveWhen.RequiredALL = new[] { P(States_t.CH4L15_VENTON) };
		Func<bool[]> xyz = () => new[] { x.IsHintActive(), y.IsHintActive(), z.IsHintActive() };
		Assert.Equal(new[] { true, true, false }, xyz());
		m.Move();
		chapter.AddState(States_t.CH4L15_VENTON);
		Assert.Equal(new[] { false, false, true }, xyz());
	}

	[Fact]
	public void HardModeHasNoHelp()
	{
		// In hard mode the test expects no hint text, no glint, no flash and no camera image, even
		// after the vent state is added and 600 frames have passed.
		PlayerPrefs.SetInt("GamePlayMode", (int)PlayMode.HardMode);
		BuildCamera();
		// The hint is added after the scene has opened, outside Build's callback.
		H(S.irondoor_scene13, 600);
		Tap(GameObject.Find("vent"));
		Tap(pda);
		Engine.Frames(600);
		Tap(hintBtn);
		Assert.Equal("", Shown);
		Assert.Null(Glinted);
		Assert.False(flash.Visible);
		Assert.Equal(-1, Img);
	}

	[Fact]
	public void H4_SkipNeedsAGameOnScreenOrCheats()
	{
		BuildSkip();
		GameObject box = GameObject.Find("fuseBox");
		Tap(box);
		// With the puzzle hidden again, 300 frames leave the slider at 0, and a skip tap changes
		// nothing.
		puzzle.Hide();
		Engine.Frames(300);
		Tap(skipBtn);
		Assert.Equal(3, fuses[1].currentStep);
		Assert.Equal(0, PlayerPrefs.GetInt("skipused"));
		Assert.Equal(0, skip.SkipSlider.transform.localScale.y);
		// With cheats on, the skip works as soon as the puzzle is reopened, without waiting.
		PlayerPrefs.SetInt("cheats_on", 1);
		Tap(box);
		Tap(skipBtn);
		Assert.Equal(0, fuses[1].currentStep);
		Assert.Equal(1, PlayerPrefs.GetInt("skipused"));
	}
}
