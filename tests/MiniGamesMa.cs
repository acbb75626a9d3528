/*
 * Builds each scroll, toggle, rotator and chip puzzle inside a MaScene focus panel. Most tests
 * check that the puzzle is won by taps and stays won after Reload, and a further test checks that
 * the skip button solves it. Builders make the game through Game<T>, add pieces with the MaScene
 * helpers and store the pieces a test taps in shared fields, which the next builder overwrites.
 * Each test passes a builder to OpenMa and judges the result with AssertWon, which needs both the
 * MiniGame's bWon and the Won state.
 */
using System;
using UnityEngine;
using Xunit;

// The scroll, toggle and rotator puzzles, solved by taps on their pieces.
public class MiniGamesMa : MaScene
{
	ScrollList[] scrolls;
	EZSimpleHotSpot[] buttons;

	AgesGame Ages()
	{
		AgesGame g = Game<AgesGame>();
		g.ActionOnWin.AddState.State = Won;
		// Five scrollers of five steps, at 0, 3, 2, 1 and 4.
		g.Scrollers = new ScrollList[] { Scroller(0, 5), Scroller(3, 5), Scroller(2, 5), Scroller(1, 5), Scroller(4, 5) };
		scrolls = g.Scrollers;
		buttons = new EZSimpleHotSpot[] { Button("henry", g, "ClickHenryScroll"), Button("eliz", g, "ClickElizScroll") };
		return g;
	}

	[Fact]
	public void AgesGame_ScrollsStepEachOtherToTheirAges()
	{
		OpenMa(() => Ages());
		Taps(buttons[0]);
		// The henry tap moves scroller 0 from 0 to 1 and scroller 4 from 4 to 3; the others keep
		// their places.
		Assert.Equal(new[] { 1, 3, 2, 1, 3 }, Array.ConvertAll(scrolls, s => s.Position));
		AssertWon(typeof(AgesGame), false);
		Taps(buttons[1]);
		AssertWon(typeof(AgesGame), true);
		Reload();
		AssertWon(typeof(AgesGame), true);
	}

	ListOfMultiStateToggles code;

	ComputerSymbolGame Computer()
	{
		ComputerSymbolGame g = Game<ComputerSymbolGame>();
		g.ActionOnWin.AddState.State = Won;
		code = g.CodeObject = Keypad(g, "TestSymbols");
		return g;
	}

	void Enter(params int[] keys)
	{
		// Keys are found by name, and each tap fills the next wheel; the twenty frames let the
		// check after the fourth key run.
		foreach (int k in keys) Tap(GameObject.Find("key" + k));
		Engine.Frames(20);
	}

	[Fact]
	public void ComputerSymbolGame_WrongCodeClearsRightCodeWins()
	{
		OpenMa(() => Computer());
		// One key off the winning 3, 9, 5, 4.
		Enter(3, 9, 5, 5);
		// A wrong code puts all four wheels back to -1 and the keypad's position to 0.
		Assert.Equal(new[] { -1, -1, -1, -1 }, Array.ConvertAll(code.Toggles, t => t.TogglePosition));
		Assert.Equal(0, code.CurrentPosition);
		AssertWon(typeof(ComputerSymbolGame), false);
		Enter(3, 9, 5, 4);
		AssertWon(typeof(ComputerSymbolGame), true);
		Reload();
		AssertWon(typeof(ComputerSymbolGame), true);
		Assert.Equal(new[] { -1, -1, -1, -1 }, Array.ConvertAll(code.Toggles, t => t.TogglePosition));
	}

	AgentGame Agent()
	{
		AgentGame g = Game<AgentGame>();
		g.ActionOnWin.AddState.State = Won;
		g.Scrollers = new ScrollList[] { Scroller(5, 10), Scroller(0, 10), Scroller(3, 10), Scroller(5, 10), Scroller(2, 10) };
		buttons = new EZSimpleHotSpot[] { Button("b1", g, "ClickButton01Scroll"), Button("b2", g, "ClickButton02Scroll") };
		// The acceptor, key and handle have no click target; the game is handed them along with
		// their wanted items and the handle's added state.
		g.DNAAcceptor = Button("acceptor", null, "");
		g.DNAAcceptor.WantsInventory = Inventory_Items_t.crowbar;
		g.DNAKeyPlaced = Button("key", null, "");
		g.DNAKeyPlaced.WantsInventory = Inventory_Items_t.pipe;
		g.AgentDoorHandle = Button("handle", null, "");
		g.AgentDoorHandle.ActionsOnClick.AddState.State = Other;
		return g;
	}

	[Fact]
	public void AgentGame_ButtonsScrollToTheCode()
	{
		OpenMa(() => Agent());
		Taps(buttons[0]);
		AssertWon(typeof(AgentGame), false);
		Taps(buttons[1]);
		AssertWon(typeof(AgentGame), true);
		Reload();
		AssertWon(typeof(AgentGame), true);
	}

	MantlePuzzle Mantle()
	{
		MantlePuzzle g = Game<MantlePuzzle>();
		g.ActionOnWin.AddState.State = Won;
		g.Scrollers = new ScrollList[] { Scroller(0, 10), Scroller(5, 10), Scroller(6, 10), Scroller(2, 10) };
		buttons = new EZSimpleHotSpot[] { Button("b1", g, "ClickButton01Scroll"), Button("b4", g, "ClickButton04Scroll") };
		return g;
	}

	[Fact]
	public void MantlePuzzle_ButtonsScrollToTheCode()
	{
		OpenMa(() => Mantle());
		Taps(buttons[0]);
		AssertWon(typeof(MantlePuzzle), false);
		Taps(buttons[1]);
		AssertWon(typeof(MantlePuzzle), true);
		Reload();
		AssertWon(typeof(MantlePuzzle), true);
	}

	ShowHide denied;

	HatchScript Hatch()
	{
		HatchScript g = Game<HatchScript>();
		g.ActionOnWin.AddState.State = Won;
		code = g.HatchKeys = Keypad(g, "TestHatchKeyCode");
		// The denied panel is a hidden child of the game's own object.
		denied = g.AccessDenied = Panel("denied", g.transform, false);
		return g;
	}

	[Fact]
	public void HatchScript_WrongCodeIsDeniedRightCodeWins()
	{
		OpenMa(() => Hatch());
		// One key off the winning 3, 6, 7, 9; the wrong code shows the denied panel.
		Enter(3, 6, 7, 8);
		Assert.True(denied.Visible);
		Assert.Equal(new[] { -1, -1, -1, -1 }, Array.ConvertAll(code.Toggles, t => t.TogglePosition));
		AssertWon(typeof(HatchScript), false);
		Enter(3, 6, 7, 9);
		AssertWon(typeof(HatchScript), true);
		Reload();
		AssertWon(typeof(HatchScript), true);
	}

	MultiStateToggle[] symbols;

	LionPuzzle Lion()
	{
		LionPuzzle g = Game<LionPuzzle>();
		g.ActionOnWin.AddState.State = Won;
		// Each toggle has four images. The colours already sit on their wins 0 and 3, and one tap
		// moves each symbol on, from 0 and 1 to the wins 1 and 2.
		symbols = g.Symbol = new MultiStateToggle[] { Toggle(4, 0, g, "CheckLionWin"), Toggle(4, 1, g, "CheckLionWin") };
		g.Colours = new MultiStateToggle[] { Toggle(4, 0, g, "CheckLionWin"), Toggle(4, 3, g, "CheckLionWin") };
		g.SymbolWin = new int[] { 1, 2 };
		g.ColourWin = new int[] { 0, 3 };
		// Winning takes this state away; the test adds it first to see it go.
		g.RemoveStates = new States_t[] { Other };
		return g;
	}

	[Fact]
	public void LionPuzzle_SymbolsAndColoursToggleToTheirPlaces()
	{
		OpenMa(() => Lion());
		chapter.AddState(Other);
		Taps(symbols[0]);
		AssertWon(typeof(LionPuzzle), false);
		Taps(symbols[1]);
		AssertWon(typeof(LionPuzzle), true);
		Assert.False(chapter.HasState(Other));
		Reload();
		AssertWon(typeof(LionPuzzle), true);
	}

	Rotator[] tiles;

	FloorPuzzle Floor()
	{
		FloorPuzzle g = Game<FloorPuzzle>();
		g.ActionOnWin.AddState.State = Won;
		// Tiles start at step 1, so tile 1 already matches its 1. One tap brings tile 0 to 2, and
		// one brings tile 2 to 2, the extra step listed for it in place of 4.
		tiles = g.SlotRotators = new Rotator[] { Rot(1, 4, g, "CheckFloorPuzzleWin"), Rot(1, 4, g, "CheckFloorPuzzleWin"), Rot(1, 4, g, "CheckFloorPuzzleWin") };
		g.SlotRotation = new int[] { 2, 1, 4 };
		g.ExtraRotations = new IndexValue[] { new IndexValue { Index = 2, StepPosition = 2 } };
		return g;
	}

	[Fact]
	public void FloorPuzzle_TilesTurnIntoPlaceOrTheirOtherRightTurn()
	{
		OpenMa(() => Floor());
		Taps(tiles[2]);
		AssertWon(typeof(FloorPuzzle), false);
		Taps(tiles[0]);
		AssertWon(typeof(FloorPuzzle), true);
		Reload();
		AssertWon(typeof(FloorPuzzle), true);
	}

	FusePuzzle Fuse()
	{
		FusePuzzle g = Game<FusePuzzle>();
		g.ActionOnWin.AddState.State = Won;
		// One tap each moves the fuses from steps 1 and 3 to 2 and 4.
		tiles = g.Fuses = new Rotator[] { Rot(1, 4, g, "CheckFuseGameWin"), Rot(3, 4, g, "CheckFuseGameWin") };
		return g;
	}

	[Fact]
	public void FusePuzzle_FusesTurnedUpright()
	{
		OpenMa(() => Fuse());
		Taps(tiles[0]);
		AssertWon(typeof(FusePuzzle), false);
		Taps(tiles[1]);
		AssertWon(typeof(FusePuzzle), true);
		Reload();
		AssertWon(typeof(FusePuzzle), true);
	}

	Rotator[] hands;

	// each hand's button: pressed starts the turn, released ends it and turns once more
	HandRotator Hands()
	{
		HandRotator g = Game<HandRotator>();
		g.ActionOnWin.AddState.State = Won;
		// Twelve-step hands at 0, 5, 3 and 4; taps on buttons 1 and 0 leave them at 2, 5, 3 and 6.
		hands = g.Hands = new Rotator[] { Rot(0, 12, null, "", false), Rot(5, 12, null, "", false), Rot(3, 12, null, "", false), Rot(4, 12, null, "", false) };
		buttons = new EZSimpleHotSpot[3];
		for (int i = 0; i < 3; i++)
		{
			buttons[i] = Button("hand" + i, g, "RotateHand" + i + "Start");
			buttons[i].Type = POINTER_INFO.INPUT_EVENT.PRESS;
			// A second hot spot on the same sprite calls the End method, so one tap reaches both
			// the Start and the End method.
			EZSimpleHotSpot end = buttons[i].gameObject.AddComponent<EZSimpleHotSpot>();
			end.ActionsOnClick.reflectTo = g;
			end.ActionsOnClick.methodName = "RotateHand" + i + "End";
		}
		return g;
	}

	[Fact]
	public void HandRotator_EachPressTurnsItsHandTwoSteps()
	{
		OpenMa(() => Hands());
		Taps(buttons[1], buttons[0]);
		Assert.Equal(new[] { 2, 5, 3, 6 }, Array.ConvertAll(hands, t => t.currentStep));
		AssertWon(typeof(HandRotator), false);
		Taps(buttons[2]);
		AssertWon(typeof(HandRotator), true);
		Reload();
		AssertWon(typeof(HandRotator), true);
	}

	SceneInventoryHotSpot[] slots;
	EZSimpleHotSpot bell;

	DoorBellPuzzle DoorBell()
	{
		// The bar holds the crowbar and then the pipe; Drop always drags slot 1, so the crowbar
		// goes down first and the pipe second.
		inventory.ExistingInventory = new Inventory_Items_t[] { Inventory_Items_t.crowbar, Inventory_Items_t.pipe };
		DoorBellPuzzle g = Game<DoorBellPuzzle>();
		g.ActionOnWin.AddState.State = Won;
		slots = g.Slots = new SceneInventoryHotSpot[] { Piece("slot0").AddComponent<SceneInventoryHotSpot>(), Piece("slot1").AddComponent<SceneInventoryHotSpot>() };
		tiles = g.SlotRotators = new Rotator[] { Rot(0, 4, null, ""), Rot(0, 4, null, "") };
		g.Wins = new Inventory_Items_t[] { Inventory_Items_t.crowbar, Inventory_Items_t.pipe };
		// Tile 0 needs one tap and tile 1 two; only the bell runs the check.
		g.SlotRotation = new int[] { 1, 2 };
		bell = g.DoorBellButton = Button("bell", g, "CheckDoorBellGameWin");
		return g;
	}

	// the first item of the inventory bar dragged onto the object
	void Drop(Component on)
	{
		Vector3 to = on.transform.position;
		to.x -= inventory.GetXOffset();
		ui.Drag(GameObject.Find("Inventory/InvSlot1").transform.position, to);
		Engine.Frames(10);
	}

	[Fact]
	public void DoorBellPuzzle_ItemsInTheirSlotsTurnedRightThenTheBell()
	{
		OpenMa(() => DoorBell());
		Drop(slots[0]);
		Drop(slots[1]);
		Assert.Equal(Inventory_Items_t.crowbar, slots[0].InventoryItem);
		Assert.Equal(Inventory_Items_t.pipe, slots[1].InventoryItem);
		// The bell rings while tile 1 is one tap short, so no win.
		Taps(bell, tiles[0], tiles[1]);
		AssertWon(typeof(DoorBellPuzzle), false);
		Taps(tiles[1], bell);
		AssertWon(typeof(DoorBellPuzzle), true);
		Reload();
		AssertWon(typeof(DoorBellPuzzle), true);
	}

	const States_t HourSet = States_t.CH4L14_BOLT2REMOVED, MinuteSet = States_t.CH4L14_BOLT3REMOVED;
	ClockRotator[] clocks;
	EZSimpleHotSpot open;

	ClockRotator Clock(int at, States_t sets)
	{
		GameObject go = Piece("clock");
		ClockRotator c = go.AddComponent<ClockRotator>();
		c.SupportsSkip = false;
		c.duration = 0.2f;
		// The hand's action adds `sets` when it reaches this step; objGUID differs per hand by
		// that step.
		c.ActionAtStep = at;
		c.objGUID = "clock" + at;
		c.Action.AddState.State = sets;
		EZSimpleHotSpot h = go.AddComponent<EZSimpleHotSpot>();
		h.ActionsOnClick.reflectTo = c;
		h.ActionsOnClick.methodName = "Rotate";
		return c;
	}

	// the hands set the time, then the open button (which wants both) opens the safe
	SafeGame Safe()
	{
		SafeGame g = Game<SafeGame>();
		g.PreconditionState = Other;
		clocks = new ClockRotator[] { g.hr = Clock(2, HourSet), g.mn = Clock(3, MinuteSet) };
		open = g.openButton = Button("open", null, "");
		// The open button is enabled only with both the hour and the minute state.
		open.EnabledWhen.RequiredALL = Needs(HourSet, MinuteSet);
		open.ActionsOnClick.AddState.State = Won;
		return g;
	}

	[Fact]
	public void SafeGame_HandsAtTheTimeThenOpen()
	{
		OpenMa(() => Safe());
		// Three taps put the minute hand on its step 3, but they carry the hour hand past its step
		// 2, so open still lacks HourSet.
		Taps(clocks[0], clocks[0], clocks[0], clocks[1], clocks[1], clocks[1], open);
		Assert.False(chapter.HasState(HourSet));
		Assert.False(chapter.HasState(Won));
		// Fourteen taps in all on the hour hand: with the twelve steps a turn that 30 degrees a
		// step gives, that is step 2 again.
		Taps(clocks[0], clocks[0], clocks[0], clocks[0], clocks[0], clocks[0], clocks[0], clocks[0], clocks[0], clocks[0], clocks[0], open);
		Assert.True(chapter.HasState(HourSet) && chapter.HasState(MinuteSet));
		Assert.True(chapter.HasState(Won));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SafeGame_SkippedHandsStayAtTheTimeAfterAReload()
	{
		OpenMa(() => Safe());
		skip.Game.SendMessage("Skip");
		Reload();
		// Rounded to three places: 60 and 90 degrees are steps 2 and 3 at 30 degrees each.
		Assert.Equal(new[] { 60.0, 90.0 }, Array.ConvertAll(clocks, c => Math.Round(c.transform.localEulerAngles.z, 3)));
		Assert.Empty(Engine.errors);
	}

	MoveBezierPath[] chips;
	Rotator dial;

	// three chips on one track, each stopped by the one ahead; and the dial
	LockerGame Locker()
	{
		LockerGame g = Game<LockerGame>();
		g.ActionOnWin.AddState.State = Won;
		dial = g.Dial = Rot(6, 12, g, "OnMoveDial");
		// Three chips on one thirty-point ring of radius 200, at points 21, 18 and 6, with a
		// twelve-step dial at 6.
		chips = new MoveBezierPath[] { g.Triangle = Chip(30, 200, 21, g, "OnMoveTriangle"), g.Square = Chip(30, 200, 18, g, "OnMoveSquare"), g.Star = Chip(30, 200, 6, g, "OnMoveStar") };
		g.Square.MaxPt = 21;
		g.Star.MaxPt = 18;
		g.Triangle.MaxPt = 6;
		return g;
	}

	[Fact]
	public void LockerGame_ChipsRoundTheTrackAndTheDial()
	{
		OpenMa(() => Locker());
		Taps(chips[1]);
		Assert.Equal(18, chips[1].CurrentPt);
		Taps(chips[0], chips[1], chips[2]);
		// The square stayed at 18 while the triangle held 21; once the triangle moves from 21 to
		// 24, each chip goes three points on.
		Assert.Equal(new[] { 24, 21, 9 }, Array.ConvertAll(chips, c => c.CurrentPt));
		// The star stands on its point 9.
		Assert.Equal(chips[2].Pts[9].transform.position, chips[2].transform.position);
		AssertWon(typeof(LockerGame), false);
		Taps(dial);
		AssertWon(typeof(LockerGame), true);
		Reload();
		AssertWon(typeof(LockerGame), true);
	}

	CompassGame Compass()
	{
		CompassGame g = Game<CompassGame>();
		g.ActionOnWin.AddState.State = Won;
		// Rings of twelve points with radii 100, 160 and 220; one tap moves green from 6 and red
		// from 0, while white stays at 6.
		chips = new MoveBezierPath[] { g.GreenChip = Chip(12, 100, 6, g, "CompassGameCheckWin"), g.RedChip = Chip(12, 160, 0, g, "CompassGameCheckWin"), g.WhiteChip = Chip(12, 220, 6, g, "CompassGameCheckWin") };
		return g;
	}

	[Fact]
	public void CompassGame_ChipsRoundTheirRings()
	{
		OpenMa(() => Compass());
		Taps(chips[0]);
		AssertWon(typeof(CompassGame), false);
		Taps(chips[1]);
		AssertWon(typeof(CompassGame), true);
		Reload();
		AssertWon(typeof(CompassGame), true);
	}

	// the skip button, handed the game while its panel shows, sends it Skip: solved
	[Fact]
	public void Skip_SolvesEachGame()
	{
		// One scene is opened per builder, so every game starts fresh.
		Func<MonoBehaviour>[] games = { Ages, Agent, Mantle, Computer, Hatch, Lion, Floor, Fuse, Hands, DoorBell, Safe, Locker, Compass };
		foreach (Func<MonoBehaviour> build in games)
		{
			MonoBehaviour g = null;
			// The game is captured from inside the builder so it can be compared with skip.Game.
			OpenMa(() => g = build());
			Assert.Same(g.gameObject, skip.Game);
			skip.Game.SendMessage("Skip");
			Engine.Frames(60);
			AssertWon(g.GetType(), true);
		}
		// hands is the Hands build's from this loop; Skip left them at 2, 7, 3 and 6.
		Assert.Equal(new[] { 2, 7, 3, 6 }, Array.ConvertAll(hands, t => t.currentStep));
	}

	// the game is the chapter's and the skip button's only while its panel shows
	[Fact]
	public void MiniGame_FollowsItsPanel()
	{
		// The panel is built hidden at the root, so the game starts out of view.
		shown = false;
		AgesGame g = null;
		EZSimpleHotSpot zoom = null, close = null;
		OpenMa(() =>
		{
			g = Ages();
			// The game's parent is its focus panel, which zoom shows and close hides.
			ShowHide[] panel = { g.transform.parent.GetComponent<ShowHide>() };
			zoom = Sprite("zoom", levels[0].transform, new Vector3(500, 500, 0), 40).AddComponent<EZSimpleHotSpot>();
			zoom.ActionsOnClick.ShowObjects = panel;
			close = Button("close", null, "");
			close.ActionsOnClick.HideObjects = panel;
		});
		// While the panel is hidden, the skip button has no game.
		Assert.Null(skip.Game);
		Taps(zoom);
		Assert.Same(g.gameObject, skip.Game);
		Assert.Same(g.Game, chapter.m_CurrentMiniGame);
		Taps(close);
		Assert.Null(skip.Game);
		Assert.Null(chapter.m_CurrentMiniGame);
		Assert.Empty(Engine.errors);
	}
}
