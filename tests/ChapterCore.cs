/*
 * Runs each chapter subsystem through the chapter-4 scene that Chapter.Open builds: hotspot
 * strings and languages, kept states and their listeners, condition lists, level fades, pinch zoom
 * and pan, pause, restored object state, timed and hard modes with achievements, and per-player
 * saves. Each test builds its objects in the Open callback, so Reload rebuilds them the same way.
 * It acts through taps, pointer events, SendMessage or direct calls, and reloads to prove what the
 * save keeps. Spot, Cond and Conds shape hotspots and preconditions as the inspector would.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The chapter core: strings, states, conditions, levels, zoom, pause, saves, modes and timer, run in the chapter-4 scene of Chapter.cs.
public class ChapterCore : Chapter
{
	// a hotspot in level 0, as the scene holds one
	static EZSimpleHotSpot Spot(string name, Scene_Items_t item, float x, float size = 50)
	{
		// Parented under level0 at height 400; Sprite gives it a box collider as large as its
		// renderer, which is what Tap hits.
		EZSimpleHotSpot hs = Sprite(name, GameObject.Find("LevelMgr/level0").transform, new Vector3(x, 400, 0), size).AddComponent<EZSimpleHotSpot>();
		hs.scene_item = item;
		return hs;
	}

	// one condition as the inspector fills it
	static Precondition Cond(States_t state, StringAction_t str = StringAction_t.NONE, Inventory_Items_t inv = Inventory_Items_t.NONE)
	{
		// Both parts are always created so a caller can leave either one at NONE; the inventory
		// checks in C3 show that a condition with state NONE and an item that is held passes.
		Precondition p = new Precondition { State = new StatePrecondition(), Inventory = new InventoryPrecondition() };
		p.State.State = state;
		p.State.StringAction = str;
		p.Inventory.Inventory = inv;
		return p;
	}

	static Precondition[] Conds(params Precondition[] list) { return list; }
	/// <summary>
	/// Lets a test tap any component, such as a hotspot, by its GameObject.
	/// </summary>
	void Tap(Component c) { Tap(c.gameObject); }

	[Fact]
	public void C1_ATappedObjectShowsItsLookThenItsLookAgain()
	{
		EZSimpleHotSpot door = null;
		Open(() => door = Spot("irondoor", Scene_Items_t.irondoor_scene13, 300));
		Tap(door);
		Assert.Equal("A heavy iron door.", Shown);
		Tap(door);
		Assert.Equal("It is rusted shut.", Shown);
		// Clearing the HUD text does not reset the count, so later taps keep showing the lookagain
		// string.
		HeadsUpText.instance.ClearText();
		Tap(door);
		Assert.Equal("It is rusted shut.", Shown);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void C1_StringsByKindAndColumn()
	{
		Open();
		Scene_Items_t door = Scene_Items_t.irondoor_scene13;
		// Each case holds the item, the kind of string, the inventory item (0 for none) and the
		// expected HUD text; the pipe drop expects the wrench text still on screen.
		var cases = new (Scene_Items_t, StringAction_t, Inventory_Items_t, string)[] {
			(Scene_Items_t.scene_crowbar_scene13, StringAction_t.pickup, 0, "You picked up the crowbar."),
			(door, StringAction_t.hint, 0, "Find a way through the iron door."),
			(door, StringAction_t.hint1, 0, "The door is rusted shut, but it could be pried open."),
			(door, StringAction_t.hint3, 0, "Use the crowbar on the iron door."),
			(door, StringAction_t.cond0, 0, "The door will not move by hand."),
			(door, StringAction_t.cond1, 0, "The door will not move by hand."), // empty cell: the text stays
			(door, StringAction_t.cond2, 0, "The door is already open."),       // counted by column
			(door, StringAction_t.InvDrop, Inventory_Items_t.wrench, "The wrench does not fit anything on this door."),
			(door, StringAction_t.InvDrop, Inventory_Items_t.pipe, "The wrench does not fit anything on this door."),
		};
		foreach (var c in cases)
		{
			chapter.ShowString(c.Item1, c.Item2, c.Item3);
			Assert.Equal(c.Item4, Shown);
		}
		// hint2 for hint_goback is expected to leave the cond1 text in place.
		chapter.ShowGlobalString(GlobalStrings_t.tutch01_request, StringAction_t.cond1);
		Assert.Equal("That does not work here.", Shown);
		chapter.ShowGlobalString(GlobalStrings_t.hint_goback, StringAction_t.hint2);
		Assert.Equal("That does not work here.", Shown);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void C1_EachLanguageGetsItsStringsWhereTheyExist()
	{
		// The shipped folder is copied to a temporary directory so a German chapter CSV can be
		// added beside the originals; finally restores the folder and deletes the copy.
		string shipped = Resources.folder, dir = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString());
		Directory.CreateDirectory(dir);
		foreach (string f in Directory.GetFiles(shipped)) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)), true);
		// Only the look column is filled, and only for the iron door.
		File.WriteAllText(Path.Combine(dir, "de_Chapter04.csv"), "name,find,hint1,hint2,hint3,look,lookagain,pickup\nirondoor_scene13,,,,,Eine schwere Eisentür.,,\n");
		Resources.folder = dir;
		try
		{
			EZSimpleHotSpot door = null;
			SpriteText global = null, local = null;
			Open(() =>
			{
				door = Spot("irondoor", Scene_Items_t.irondoor_scene13, 300);
				global = Make("tutorialText").AddComponent<SpriteText>();
				SpriteTextResource res = global.gameObject.AddComponent<SpriteTextResource>();
				res.Str = GlobalStrings_t.tutch01_request;
				res.StringAction = StringAction_t.hint1;
				local = Make("okText").AddComponent<SpriteText>();
				SpriteTextlLocalized loc = local.gameObject.AddComponent<SpriteTextlLocalized>();
				loc.en = "OK"; loc.fr = "D'accord"; loc.de = "Gut";
			});
			Assert.Equal("Tap it again for a closer look.", global.Text);
			// The language is switched before Reload so the rebuilt scene picks its German strings
			// for the chapter, the global resource and the localized text.
			Application.systemLanguage = SystemLanguage.German;
			Reload();
			Tap(door);
			Assert.Equal("Eine schwere Eisentür.", Shown);
			Assert.Equal("Tippe noch einmal für einen genaueren Blick.", global.Text);
			Assert.Equal("Gut", local.Text);
			Application.systemLanguage = SystemLanguage.French;
			Reload();
			Tap(door);
			Assert.Equal("A heavy iron door.", Shown); // no fr_Chapter04: the chapter's own strings
			Assert.Equal("Touchez-le encore pour le voir de plus près.", global.Text);
			Assert.Equal("D'accord", local.Text);
			Assert.Empty(Engine.errors);
		}
		finally
		{
			Resources.folder = shipped;
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void C2_StatesAreKeptAndTheirListenerRunsAfterItsDelay()
	{
		EZSimpleHotSpot hose = null, valve = null;
		ShowHide gate = null;
		Open(() =>
		{
			hose = Spot("hose", Scene_Items_t.NONE, 300);
			hose.ActionsOnClick.AddState.State = States_t.CH4L13_HOSEADDED;
			valve = Spot("valve", Scene_Items_t.NONE, 500);
			valve.ActionsOnClick.AddState.State = States_t.CH4L13_VALVEACTIVATED;
			valve.ActionsOnClick.RemoveState.State = States_t.CH4L13_XITILEMOVED;
			gate = Panel("gate", levels[0].transform, false);
			ActionOnStateChange l = Make("listener").AddComponent<ActionOnStateChange>();
			// The listener needs both states; XITILEMOVED is added first so that the valve's
			// RemoveState has a state to remove.
			l.Conds.RequiredALL = Conds(Cond(States_t.CH4L13_HOSEADDED), Cond(States_t.CH4L13_VALVEACTIVATED));
			l.Delay = 1;
			l.theAction.ShowObjects = new[] { gate };
		});
		chapter.AddState(States_t.CH4L13_XITILEMOVED);
		Tap(hose);
		// After the hose tap alone, only one required state is held, so the gate stays hidden.
		Engine.Frames(12);
		Assert.False(gate.Visible);
		Tap(valve);
		// The gate must stay hidden 5 frames after the valve tap and appear within 6 more, which
		// brackets the listener's 1 s Delay.
		Engine.Frames(5);
		Assert.False(gate.Visible);
		Engine.Frames(6);
		Assert.True(gate.Visible);
		// After Reload, the added and removed states read back as they were, and the gate is shown
		// again.
		Reload();
		Assert.True(chapter.HasState(States_t.CH4L13_HOSEADDED));
		Assert.True(chapter.HasState(States_t.CH4L13_VALVEACTIVATED));
		Assert.False(chapter.HasState(States_t.CH4L13_XITILEMOVED));
		Assert.True(gate.Visible);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void C2_TheMiniGameOnScreenIsToldOfStateChanges()
	{
		ShowHide safe = null;
		ClockRotator dial = null;
		SkipButton skip = null;
		Open(() =>
		{
			safe = Panel("safe", null, false);
			dial = Make("dial", safe.transform).AddComponent<ClockRotator>();
			dial.gameObject.AddComponent<SkipRequiredAction>().SkipAction.RequiredALL = Conds(Cond(States_t.CH4L15_LOCKERPUZZLE));
			skip = Make("SkipButton").AddComponent<SkipButton>();
			skip.theHotSpot = skip.gameObject.AddComponent<EZSimpleHotSpot>();
			skip.SkipSlider = Make("SkipSlider");
			skip.skipReady = Panel("skipReady", null, false);
		});
		// Showing the panel makes the ClockRotator under it the chapter's current mini-game; the
		// skip button takes it only once its SkipRequiredAction state, CH4L15_LOCKERPUZZLE, is
		// held.
		safe.Show(false);
		Assert.Same(dial.Game, chapter.m_CurrentMiniGame);
		Assert.Null(skip.Game);
		chapter.AddState(States_t.CH4L15_LOCKERPUZZLE);
		Assert.Same(dial.gameObject, skip.Game);
		// Hiding the panel clears both the current mini-game and the skip button's target.
		safe.Hide(false);
		Assert.Null(chapter.m_CurrentMiniGame);
		Assert.Null(skip.Game);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void C3_ATapChecksTheConditionsThenShowsTheLookAndRunsTheActions()
	{
		EZSimpleHotSpot door = null;
		ShowHide passage = null;
		Open(() =>
		{
			door = Spot("irondoor", Scene_Items_t.irondoor_scene13, 300);
			// cond0 on the required condition picks the string shown when it fails; NotALL on
			// PANELREMOVED lets the door work only until its own action adds that state.
			door.EnabledWhen.RequiredALL = Conds(Cond(States_t.CH4L13_HOSEADDED, StringAction_t.cond0));
			door.EnabledWhen.NotALL = Conds(Cond(States_t.CH4L14_PANELREMOVED));
			door.ActionsOnClick.AddState.State = States_t.CH4L14_PANELREMOVED;
			passage = Panel("passage", levels[0].transform, false);
			door.ActionsOnClick.ShowObjects = new[] { passage };
		});
		Tap(door);
		Assert.Equal("The door will not move by hand.", Shown);
		Assert.False(passage.Visible);
		chapter.AddState(States_t.CH4L13_HOSEADDED);
		Tap(door);
		Assert.Equal("A heavy iron door.", Shown);
		Assert.True(passage.Visible);
		Assert.True(chapter.HasState(States_t.CH4L14_PANELREMOVED));
		// With PANELREMOVED now held, NotALL fails, so this tap does not show the passage again.
		passage.Hide(false);
		Tap(door);
		Assert.False(passage.Visible);
		// an open door held shut by NotANY shows that condition's string, not a RequiredANY one's
		door.EnabledWhen.RequiredANY = Conds(Cond(States_t.NONE, StringAction_t.cond0, Inventory_Items_t.crowbar), Cond(States_t.CH4L13_COMPACTIVATED, StringAction_t.cond0));
		door.EnabledWhen.NotALL = Conds();
		door.EnabledWhen.NotANY = Conds(Cond(States_t.CH4L15_VENTON, StringAction_t.cond2));
		// COMPACTIVATED satisfies RequiredANY through its second entry, and VENTON trips NotANY.
		chapter.AddState(States_t.CH4L13_COMPACTIVATED);
		chapter.AddState(States_t.CH4L15_VENTON);
		Tap(door);
		Assert.Equal("The door is already open.", Shown);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void C3_ConditionListsAllAnyNotAllNotAnyAndTheFailedOne()
	{
		// The inventory holds one crowbar and two pipes for the count checks at the end.
		Open(() => inventory.ExistingInventory = new[] { Inventory_Items_t.crowbar, Inventory_Items_t.pipe, Inventory_Items_t.pipe });
		States_t a = States_t.CH4L13_HOSEADDED, b = States_t.CH4L13_VALVEACTIVATED, c = States_t.CH4L13_COMPACTIVATED;
		chapter.AddState(a);
		Precondition failed = null;
		// Builds a ConditionHelper from the four lists, with null meaning an empty list, and
		// returns its verdict; failed is reset first so each call reports only its own failing
		// condition.
		Func<Precondition[], Precondition[], Precondition[], Precondition[], bool> ok = (all, any, notAll, notAny) =>
		{
			failed = null;
			ConditionHelper h = new ConditionHelper { RequiredALL = all ?? Conds(), RequiredANY = any ?? Conds(), NotALL = notAll ?? Conds(), NotANY = notAny ?? Conds() };
			return h.CheckConditions(ref failed);
		};
		// Empty lists pass. RequiredALL needs each state and reports the missing one, here b.
		// RequiredANY needs at least one, and ALL and ANY must both hold. NotALL fails only when
		// all its states are held; NotANY fails when any one is.
		Assert.True(ok(null, null, null, null));
		Assert.True(ok(Conds(Cond(a)), null, null, null));
		Assert.False(ok(Conds(Cond(a), Cond(b, StringAction_t.cond2)), null, null, null));
		Assert.Equal(b, failed.State.State);
		Assert.True(ok(null, Conds(Cond(b), Cond(a)), null, null));
		Assert.False(ok(null, Conds(Cond(b), Cond(c)), null, null));
		Assert.False(ok(Conds(Cond(a)), Conds(Cond(b)), null, null));
		Assert.False(ok(Conds(Cond(b)), Conds(Cond(a)), null, null));
		Assert.False(ok(null, null, Conds(Cond(a)), null));
		Assert.True(ok(null, null, Conds(Cond(a), Cond(b)), null));
		Assert.False(ok(null, null, null, Conds(Cond(b), Cond(a))));
		Assert.True(ok(null, null, null, Conds(Cond(b), Cond(c))));
		Precondition pipes = Cond(States_t.NONE, StringAction_t.NONE, Inventory_Items_t.pipe);
		pipes.Inventory.InventoryCount = 2;
		// InventoryCount 2 passes with two pipes held and fails at 3; an item not held, the
		// wrench, fails too.
		Assert.True(ok(Conds(Cond(States_t.NONE, StringAction_t.NONE, Inventory_Items_t.crowbar), pipes), null, null, null));
		pipes.Inventory.InventoryCount++;
		Assert.False(ok(Conds(pipes), null, null, null));
		Assert.False(ok(Conds(Cond(States_t.NONE, StringAction_t.NONE, Inventory_Items_t.wrench)), null, null, null));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void C3_PanelReflectSendsTapToHotSpotWhichChecksItsNeeds()
	{
		GameObject crowbar = null;
		Probe probe = null;
		Open(() =>
		{
			crowbar = Spot("crowbarSpot", Scene_Items_t.NONE, 300).gameObject;
			// PanelReflect passes the tap on as a Tap call to the HotSpot, which checks
			// RequiredANY. Without either state it shows the crowbar's look and skips
			// SuccessMethod; with HOSEADDED it shows the pickup text and calls Ping once.
			crowbar.AddComponent<PanelReflect>().Method = "Tap";
			HotSpot hs = crowbar.AddComponent<HotSpot>();
			hs.scene_item = Scene_Items_t.scene_crowbar_scene13;
			hs.RequiredANY = Conds(Cond(States_t.CH4L13_XITILEMOVED), Cond(States_t.CH4L13_HOSEADDED));
			hs.SuccessMessageObj = probe = Make("probe").AddComponent<Probe>();
			hs.SuccessMethod = "Ping";
		});
		Tap(crowbar);
		Assert.Equal("An old crowbar lies in the grass.", Shown);
		Assert.Equal(0, probe.pings);
		chapter.AddState(States_t.CH4L13_HOSEADDED);
		Tap(crowbar);
		Assert.Equal("You picked up the crowbar.", Shown);
		Assert.Equal(1, probe.pings);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void C4_LevelsFadeInTurnAndTheLevelIsKept()
	{
		EZSimpleHotSpot stairs = null, back = null;
		Open(() =>
		{
			stairs = Spot("stairs", Scene_Items_t.NONE, 300);
			// The stairs fade straight to level 2; back calls PreviousLevel on the fader, which
			// lands on level 1.
			stairs.ActionsOnClick.GoToLevel = 2;
			back = Sprite("back", levels[2].transform, new Vector3(50, 384, 0), 60).AddComponent<EZSimpleHotSpot>();
			back.ActionsOnClick.reflectTo = fader;
			back.ActionsOnClick.methodName = "PreviousLevel";
		});
		Tap(stairs);
		fader.NextLevel(); // mid-fade: ignored
		Engine.Frames(12);
		Assert.Equal(2, fader.currentLevel);
		// Reload restores level 2, with level 0 hidden.
		Reload();
		Assert.Equal(2, fader.currentLevel);
		Assert.False(levels[0].GetComponent<ShowHide>().Visible);
		Assert.True(levels[2].GetComponent<ShowHide>().Visible);
		fader.GoToLevel(3); // no such level
		// GoToLevel(3) changes nothing, so back still steps from level 2 to level 1.
		Tap(back);
		Engine.Frames(12);
		Assert.Equal(1, fader.currentLevel);
		Assert.True(levels[1].GetComponent<ShowHide>().Visible);
		Assert.False(levels[2].GetComponent<ShowHide>().Visible);
		// NextLevel from level 1 returns to level 2, and the reload keeps that level.
		fader.NextLevel();
		Engine.Frames(12);
		Reload();
		Assert.Equal(2, fader.currentLevel);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Sends the same event for fingers 0 and 1 at x0 and x1 on one row, as a two-finger gesture.
	/// </summary>
	void Fingers(POINTER_INFO.INPUT_EVENT evt, float x0, float x1, float y = 384)
	{
		ui.Pointer(evt, new Vector3(x0, y, 0), 0);
		ui.Pointer(evt, new Vector3(x1, y, 0), 1);
	}

	[Fact]
	public void C5_PinchZoomsAndDragPansWithinBoundsAndZoomControlSwitchesItOff()
	{
		Camera cam = null;
		Open(() =>
		{
			cam = GameObject.Find("Main Camera").camera;
			cam.orthographicSize = 12.03455f;
			cam.gameObject.AddComponent<CameraControls>();
			EZSimpleHotSpot off = Sprite("wall", levels[0].transform, new Vector3(512, 384, 50), 5000).AddComponent<EZSimpleHotSpot>();
			off.ActionsOnClick.ZoomControl = ZoomState.Disable;
		});
		// Spreading the fingers from 224 pixels apart (400..624) to 424 (300..724) scales the
		// orthographic size by 224/424, which zooms in.
		Fingers(POINTER_INFO.INPUT_EVENT.PRESS, 400, 624);
		Fingers(POINTER_INFO.INPUT_EVENT.DRAG, 300, 724);
		Fingers(POINTER_INFO.INPUT_EVENT.RELEASE, 300, 724);
		Assert.Equal(12.03455f * 224 / 424, cam.orthographicSize, 3);
		// After zooming in, a drag can move the camera only by the margin m between the full and
		// current size, times the aspect horizontally; a long drag from the centre stops at that
		// corner.
		ui.Drag(new Vector3(512, 384, 0), new Vector3(1000, 0, 0));
		float m = 12.03455f - cam.orthographicSize;
		Assert.Equal(512 - cam.aspect * m, cam.transform.position.x, 3);
		Assert.Equal(384 + m, cam.transform.position.y, 3);
		// Going from 24 pixels apart to 1024 would scale the size to 12.03455·24/1024, about 0.28,
		// but the size is expected to stop at a floor of 4.
		Fingers(POINTER_INFO.INPUT_EVENT.PRESS, 500, 524);
		Fingers(POINTER_INFO.INPUT_EVENT.DRAG, 0, 1024);
		Fingers(POINTER_INFO.INPUT_EVENT.RELEASE, 0, 1024);
		Assert.Equal(4, cam.orthographicSize, 3);
		// The wall's ZoomControl Disable restores the full size. After Reload the drag still
		// leaves the camera centred, so the switch is kept until Enable is sent.
		Tap(GameObject.Find("wall"));
		Assert.Equal(12.03455f, cam.orthographicSize, 3);
		Reload();
		ui.Drag(new Vector3(512, 384, 0), new Vector3(1000, 0, 0));
		Assert.Equal(new Vector3(512, 384, -10), cam.transform.position);
		cam.SendMessage("Enable");
		Fingers(POINTER_INFO.INPUT_EVENT.PRESS, 400, 624);
		Fingers(POINTER_INFO.INPUT_EVENT.DRAG, 300, 724);
		Assert.True(cam.orthographicSize < 12);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void C6_EscapeShowsThePauseMenu()
	{
		Open();
		ShowHide menu = GameObject.Find("focus_Menu").GetComponent<ShowHide>();
		Assert.False(menu.Visible);
		// Holding escape for one frame is enough to show the focus_Menu panel.
		Input.keysHeld.Add("escape");
		Engine.Frame();
		Assert.True(menu.Visible);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void C7_TheSceneComesBackAsItWasAfterAReload()
	{
		EZSimpleHotSpot lever = null, door = null;
		ShowHide gate = null, passage = null;
		Mover plank = null;
		Rotator wheel = null;
		ClockRotator clock = null;
		MoveBezierPath chip = null;
		ListOfMultiStateToggles dials = null;
		Dragger lid = null;
		SceneInventoryHotSpot altar = null;
		Open(() =>
		{
			Transform l0 = levels[0].transform;
			gate = Panel("gate", l0, true);
			passage = Panel("passage", l0, false);
			plank = Make("plank", l0).AddComponent<Mover>();
			plank.objGUID = "plank";
			plank.position = new Vector3(600, 300, 0);
			plank.duration = 0.5f;
			wheel = Make("wheel", l0).AddComponent<Rotator>();
			wheel.NumSteps = 4;
			wheel.Final = new Vector3(0, 0, 180);
			clock = Make("clock", l0).AddComponent<ClockRotator>();
			clock.objGUID = "clock";
			clock.SupportsSkip = false;
			chip = Make("chip", l0).AddComponent<MoveBezierPath>();
			chip.objGUID = "chip";
			chip.Pts = new GameObject[4];
			// Four control points at x 100..280; the BezierStep sent below is expected to leave
			// the chip on the last one.
			for (int i = 0; i < 4; i++) chip.Pts[i] = Sprite("pt" + i, l0, new Vector3(100 + 60 * i, 600 - 50 * (i % 3), 0), 0);
			dials = Make("dials", l0).AddComponent<ListOfMultiStateToggles>();
			dials.objGUID = "dials";
			dials.Persist = true;
			dials.Cursor = Make("cursor", l0);
			dials.CursorPositions = new[] { new Vector3(400, 650, 0), new Vector3(500, 650, 0) };
			dials.Toggles = new MultiStateToggle[2];
			for (int i = 0; i < 2; i++)
			{
				MultiStateToggle t = dials.Toggles[i] = Sprite("dial" + i, l0, new Vector3(400 + 100 * i, 700, 0), 0).AddComponent<MultiStateToggle>();
				t.objGUID = "dial" + i;
				t.Persist = true;
				t.theImageList = new[] { Sprite("rune" + i + "a", l0, new Vector3(-300, 0, 2), 0), Sprite("rune" + i + "b", l0, new Vector3(-300, 0, 2), 0) };
			}
			ShowParticle spark = Make("sparkSpot", l0).AddComponent<ShowParticle>();
			spark.objGUID = "spark";
			spark.bPersist = true;
			spark.particle = Make("spark");
			spark.particle.AddComponent<ParticleEmitter>();
			// The rim snaps a dropped lid onto itself, and the lid's grip hotspot starts a drag on
			// press.
			GameObject rim = Sprite("rim", l0, new Vector3(700, 200, 0), 100);
			rim.AddComponent<SnappingHotSpot>().SnapTo = rim;
			lid = Sprite("lid", l0, new Vector3(200, 200, -1), 40).AddComponent<Dragger>();
			lid.objGUID = "lid";
			lid.Persist = true;
			lid.HotSpots = new[] { rim };
			lid.gameObject.AddComponent<ParticleEmitter>();   // a lid that sparkles while it is dragged
			EZSimpleHotSpot grip = lid.gameObject.AddComponent<EZSimpleHotSpot>();
			grip.Type = POINTER_INFO.INPUT_EVENT.PRESS;
			grip.ActionsOnClick.reflectTo = lid;
			grip.ActionsOnClick.methodName = "StartDrag";
			altar = Sprite("altar", l0, new Vector3(850, 500, 0), 60).AddComponent<SceneInventoryHotSpot>();
			altar.objGUID = "altar";
			door = Spot("irondoor", Scene_Items_t.irondoor_scene13, 300);
			lever = Spot("lever", Scene_Items_t.NONE, 100);
			// One lever tap runs many kinds of action at once; the reload below checks each
			// result.
			ActionOnHelper a = lever.ActionsOnClick;
			a.HideObjects = new[] { gate };
			a.ShowObjects = new[] { passage };
			a.MoveObjects = new[] { plank };
			a.RotateObjects = new[] { wheel };
			a.Toggle = dials;
			// With TogleIndex 1, the reload expects cursor position 1, dial 0 at toggle position 1
			// and dial 1 still at -1.
			a.TogleIndex = 1;
			a.showParticles = new[] { spark };
			a.reflectTo = clock;
			a.methodName = "Rotate";
			a.Show_String.scene_item = Scene_Items_t.scene_pipe1_scene13;
			a.Show_String.StringAction = StringAction_t.pickup;
			a.playSound = new AudioClip();
			a.audioSource = lever.gameObject;
			lever.gameObject.AddComponent<AudioSource>();
		});
		Tap(lever);
		chip.SendMessage("BezierStep");
		// The lid, pressed at its own spot, is dragged to x 900 while a second finger taps the
		// door.
		ui.Pointer(POINTER_INFO.INPUT_EVENT.PRESS, new Vector3(200, 200, 0));
		ui.Pointer(POINTER_INFO.INPUT_EVENT.DRAG, new Vector3(900, 200, 0));
		ui.Pointer(POINTER_INFO.INPUT_EVENT.PRESS, door.transform.position, 1);
		ui.Pointer(POINTER_INFO.INPUT_EVENT.TAP, door.transform.position, 1);
		Assert.Equal("You found a piece of pipe.", Shown); // taps are off while dragging
		// Released at x 900, the lid is expected to end on the rim at 700 and to be locked.
		ui.Pointer(POINTER_INFO.INPUT_EVENT.RELEASE, new Vector3(900, 200, 0));
		altar.OnDropInventoryItem(Inventory_Items_t.crowbar);
		altar.Disable();
		Engine.Frames(10);
		// One step of four toward 180 degrees gives 45.
		Assert.Equal(45, wheel.transform.localEulerAngles.z, 3);
		Assert.NotNull(lever.audio.lastPlayed);
		Assert.NotNull(GameObject.Find("spark(Clone)"));
		Reload();
		Assert.False(gate.Visible);
		Assert.True(passage.Visible && passage.ShownOnce);
		// Each check after Reload reads what the save should restore: gate hidden, passage shown
		// once, plank at its target, clock at 30 degrees, chip on its last point, spark clone
		// back, lid on the rim and locked, and the altar holding the crowbar while disabled.
		Assert.Equal(new Vector3(600, 300, 0), plank.transform.localPosition);
		Assert.Equal(30, clock.transform.localEulerAngles.z, 3);
		Assert.Equal(chip.Pts[3].transform.position, chip.transform.position);
		Assert.Equal(1, dials.CurrentPosition);
		Assert.Equal(new Vector3(500, 650, 0), dials.Cursor.transform.localPosition);
		Assert.Equal(1, dials.Toggles[0].TogglePosition);
		Assert.Equal(400, dials.Toggles[0].theImageList[1].transform.position.x, 3);
		Assert.Equal(-1, dials.Toggles[1].TogglePosition);
		Assert.NotNull(GameObject.Find("spark(Clone)"));
		Assert.Equal(new Vector3(700, 200, 0), lid.transform.position);
		Assert.True(lid.Locked);
		Assert.Equal(Inventory_Items_t.crowbar, altar.CurrentItem);
		Assert.True(altar.Disabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void C7_ATogglingMoverThatStartsWhereItStandsGoesBackOnTheSecondTap()
	{
		EZSimpleHotSpot lever = null;
		Mover plank = null;
		Open(() =>
		{
			plank = Make("plank", levels[0].transform).AddComponent<Mover>();
			plank.position = new Vector3(600, 300, 0);
			// UseCurrentPosAsStartPos takes the plank's place at creation, the origin, as its
			// start; Toggle sends it back there on the second run, and that way back also removes
			// the state ActionsAfter added.
			plank.Toggle = plank.UseCurrentPosAsStartPos = true;
			plank.ActionsAfter.AddState.State = States_t.CH4L15_VENTON;
			lever = Spot("lever", Scene_Items_t.NONE, 100);
			lever.ActionsOnClick.MoveObjects = new[] { plank };
		});
		Tap(lever);
		Assert.True(chapter.HasState(States_t.CH4L15_VENTON));
		Tap(lever);
		Assert.Equal(Vector3.zero, plank.transform.localPosition);
		Assert.False(chapter.HasState(States_t.CH4L15_VENTON));
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Assigned inside the scene callback, so after every reload they point at the objects of the
	/// latest build.
	/// </summary>
	GameModes modes;
	SpriteText timer;

	// GameModes with its timer (a flashing SpriteText), fail screen, photos and hint buttons
	void OpenModes(PlayMode mode, string rewards = "empty")
	{
		Open(() =>
		{
			// The timer flashes through its GroupFader, whose fade-out completion is sent to
			// GameModes as addFlashCount.
			GameObject t = Sprite("Timer", null, new Vector3(900, 720, -1), 40);
			timer = t.AddComponent<SpriteText>();
			Guid(t.AddComponent<ShowHide>(), "Timer");
			GroupFader gf = t.AddComponent<GroupFader>();
			gf.Duration = 0.5f;
			gf.FadeOutCompletionMethod = "addFlashCount";
			gf.reflectTo = modes = Make("GameModes").AddComponent<GameModes>();
			modes.Timer = timer;
			modes.LevelDuration = 70;
			modes.checkForRewards = rewards;
			modes.TimeModeFail = Panel("TimeModeFail", null, false);
			modes.Photos = Panel("Photos", null, true);
			modes.Hint = Panel("Hint", null, true);
			modes.changeTimeButtons = Panel("TimeCheats", null, false);
		});
		// The play mode is set after the first build and takes effect on the reload.
		GameSave.GamePlayMode = mode;
		Reload();
	}

	[Fact]
	public void C8_TimedModeCountsDownFlashesTheLastMinuteAndFailsAtZero()
	{
		// LevelDuration 70 shows 1:09 once the level has run. Engine.Frame(n) steps n seconds, and
		// the 30 s while paused are not counted, so 10 s later the timer reads 0:59 rather than
		// 0:29.
		OpenModes(PlayMode.TimeMode);
		chapter.AddState(States_t.CH4L13_HOSEADDED);
		Reload();
		Assert.True(chapter.HasState(States_t.CH4L13_HOSEADDED));
		Assert.Equal("1:09", timer.Text);
		modes.PauseTimer();
		Engine.Frame(30);
		modes.UnpauseTimer();
		Engine.Frame(10);
		Assert.Equal("0:59", timer.Text);
		// In the last minute the timer's green channel drops to 0 and it flashes; after three
		// flashes it stays fully opaque and drawn.
		Assert.Equal(0, timer.renderer.material.color.g);
		Engine.Frames(40);
		Assert.Equal(3, modes.flashCount);
		Assert.Equal(1, timer.renderer.material.color.a);
		Assert.True(timer.renderer.enabled);
		// Running out the remaining time clears the text and shows TimeModeFail; reloadLevel then
		// drops the chapter's states and hides the fail screen.
		Engine.Frame(60);
		Assert.Equal("", timer.Text);
		Assert.True(modes.TimeModeFail.Visible);
		modes.reloadLevel();
		Engine.Frames(12);
		Assert.False(chapter.HasState(States_t.CH4L13_HOSEADDED));
		Assert.False(modes.TimeModeFail.Visible);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void C8_TimeCheatsAndHardMode()
	{
		// cheats_on makes the time cheat buttons visible; reading TimeRemaining twice shows that
		// reading it does not change the time.
		PlayerPrefs.SetInt("cheats_on", 1);
		OpenModes(PlayMode.TimeMode);
		Assert.True(modes.changeTimeButtons.Visible);
		int r = modes.TimeRemaining();
		modes.addTime();
		Assert.Equal(r + 60, modes.TimeRemaining());
		Assert.Equal(r + 60, modes.TimeRemaining());
		modes.removeTimeSmall();
		Assert.Equal(r - 10, modes.TimeRemaining());
		Assert.True(modes.Photos.Visible && modes.Hint.Visible);
		// Hard mode hides the photo and hint buttons and shows no timer text.
		GameSave.GamePlayMode = PlayMode.HardMode;
		Reload();
		Assert.False(modes.Photos.Visible || modes.Hint.Visible);
		Assert.Equal("", timer.Text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void C8_ChapterAchievementsByVersionModeHintAndSkip()
	{
		// The unlocked ids and their order depend on the game version, play mode, hint and skip
		// prefs and the checkForRewards key; each case clears OpenFeint.unlocked and then reloads
		// so the check runs again.
		PlayerPrefs.SetInt("gameversion", 4);
		PlayerPrefs.SetInt("skipused", 1);
		OpenModes(PlayMode.TimeMode, "chapter04Achievement");
		OpenFeint.unlocked.Clear();
		Engine.Frame(80); // the level starts later than its 70 s allow from the game's start
		Reload();
		Assert.Equal(new[] { 1200042, 1199962 }, OpenFeint.unlocked);
		PlayerPrefs.SetInt("gameversion", 9);
		PlayerPrefs.SetInt("skipused", 0);
		PlayerPrefs.SetInt("hintused", 1);
		GameSave.GamePlayMode = PlayMode.HardMode;
		OpenFeint.unlocked.Clear();
		Reload();
		Assert.Equal(new[] { 1200572, 1200492 }, OpenFeint.unlocked);
		PlayerPrefs.SetInt("gameversion", 4);
		PlayerPrefs.SetInt("skipused", 1);
		// With the chapter01Achievement key, only one id unlocks.
		OpenModes(PlayMode.HardMode, "chapter01Achievement");
		OpenFeint.unlocked.Clear();
		Reload();
		Assert.Equal(new[] { 1200172 }, OpenFeint.unlocked);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void C9_EachPlayerModeAndGameKeepsItsOwnSave()
	{
		States_t a = States_t.CH4L13_HOSEADDED;
		// A PlayerMgr in the scene is expected to match GameSave's current player name and GUID
		// after a reload.
		Open(() => Make("PlayerMgr").AddComponent<PlayerMgr>());
		// Saves are kept per player, play mode and game count: Bob starts without Ann's state,
		// Ann's hard-mode save lacks her normal-mode state, and raising PlayerGameCount starts an
		// empty save.
		save.AddPlayer("Ann", true);
		string ann = save.PlayerGUID;
		chapter.AddState(a);
		save.AddPlayer("Bob", true);
		string bob = save.PlayerGUID;
		Reload();
		Assert.Equal("Bob", PlayerMgr.instance.CurPlayerName);
		Assert.Equal(save.PlayerGUID, PlayerMgr.instance.CurPlayerGUID);
		Assert.False(chapter.HasState(a));
		save.SetCurrentPlayer(ann);
		GameSave.GamePlayMode = PlayMode.HardMode;
		Reload();
		Assert.False(chapter.HasState(a));
		GameSave.GamePlayMode = PlayMode.Normal;
		Reload();
		Assert.Equal("Ann", PlayerMgr.instance.CurPlayerName);
		Assert.True(chapter.HasState(a));
		save.PlayerGameCount++; // the title's count after a beaten game
		Reload();
		Assert.Equal(2, save.PlayerGameCount);
		Assert.False(chapter.HasState(a));
		save.SetCurrentPlayer(bob);   // still in his first game
		chapter.AddState(a);
		Reload();
		Assert.True(chapter.HasState(a));
		save.SetCurrentPlayer(ann);
		chapter.AddState(a);
		// NewGameForPlayer gives Ann a new GUID under the same name and empty states, without
		// adding a third player.
		save.NewGameForPlayer();
		Reload();
		Assert.NotEqual(ann, save.PlayerGUID);
		Assert.Equal("Ann", save.PlayerName);
		Assert.False(chapter.HasState(a));
		Assert.Equal(2, save.GetPlayers().Count);
		Assert.Empty(Engine.errors);
	}
}

/// <summary>
/// Counts Ping calls so a test can see whether a HotSpot ran its SuccessMethod; Ping is private and
/// reached by name.
/// </summary>
public class Probe : MonoBehaviour
{
	public int pings;
	void Ping() { pings++; }
}
