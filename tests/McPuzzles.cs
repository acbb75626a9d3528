/*
 * Builds each item-placing mini-game on the shared board, then plays it by dropping held items,
 * tapping or dragging pieces, and checks the result. Each builder adds one game component to board
 * and sets the action that adds WON on a win. Most builders also route their pieces' drop or click
 * actions to the game's check method through Send. A test opens the puzzle with a builder and the
 * items to hold, then fetches the game back from board with Game<T> and acts on it. The Skip
 * theory invokes builders by name through reflection, so its InlineData strings must match these
 * private instance methods.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using I = Inventory_Items_t;

// The item-placing mini-games, solved with items dragged from the inventory bar.
public class McPuzzles : Puzzles
{
	/// <summary>
	/// Adds a 100-wide hot spot at height 400 on the board that takes the listed items. A caller's
	/// array passed to the params parameter is stored as is, so Wall's and Altar's slots share the
	/// game's own wins array.
	/// </summary>
	SceneInventoryHotSpot Slot(string name, float x, params I[] wants)
	{
		SceneInventoryHotSpot s = Sprite(name, board, new Vector3(x, 400, 0), 100).AddComponent<SceneInventoryHotSpot>();
		s.ItemsList = wants;
		return s;
	}

	void Wall()
	{
		WallGameTester g = board.gameObject.AddComponent<WallGameTester>();
		// Both slots list both items; the match is in neither list, and the test drops it to see a
		// slot refuse an item.
		g.Wins = new[] { I.crowbar, I.wrench };
		g.HotSpots = new[] { Slot("w0", 300, g.Wins), Slot("w1", 500, g.Wins) };
		// Each slot's drop calls TestWallGameWin, so the game checks for a win after every drop.
		foreach (SceneInventoryHotSpot s in g.HotSpots) Send(s.InvDropAction, g, "TestWallGameWin");
		// Every builder's win ends in WON, the state the tests check.
		g.ActionOnWin.AddState.State = WON;
	}

	void Altar()
	{
		AlterGameScript g = board.gameObject.AddComponent<AlterGameScript>();
		g.wins = new[] { I.crowbar, I.wrench };
		g.objGUID = "guid-altar";
		g.alters = new[] { Slot("a0", 300, g.wins), Slot("a1", 500, g.wins) };
		foreach (SceneInventoryHotSpot s in g.alters) Send(s.InvDropAction, g, "CheckAlterGameWin");
		g.ActionOnWin.AddState.State = WON;
	}

	void Frog()
	{
		FrogGrave g = board.gameObject.AddComponent<FrogGrave>();
		// Only the left holder is passed to Shown; the right one is left as Slot made it.
		g.LeftFFJarHolder = Slot("left", 300, I.FireflyClose_1);
		Shown(g.LeftFFJarHolder.gameObject);
		g.RightFFJarHolder = Slot("right", 500, I.FireflyClose_1);
		g.jars = new[] { I.FireflyClose_1 };
		Send(g.LeftFFJarHolder.InvDropAction, g, "CheckFrogGraveWin");
		Send(g.RightFFJarHolder.InvDropAction, g, "CheckFrogGraveWin");
		g.ActionOnWin.AddState.State = WON;
	}

	// 14 holes: three pipes cover them all; the fourth place (holes 4, 5) overlaps two of them
	void Pipes()
	{
		PipePuzzleGame g = board.gameObject.AddComponent<PipePuzzleGame>();
		g.PuzzleHotSpotGroup = board.gameObject;
		// Pipes 0, 1 and 2 take holes 0 through 13 once each. Pipe 3 takes holes 4 and 5, which
		// pipes 0 and 1 also take, so it clashes with either.
		int[][] holes = { new[] { 0, 1, 2, 3, 4 }, new[] { 5, 6, 7, 8, 9 }, new[] { 10, 11, 12, 13 }, new[] { 4, 5 } };
		PipePuzzleElement[] e = new PipePuzzleElement[4];
		for (int i = 0; i < 4; i++)
		{
			e[i] = Sprite("pipe" + i, board, new Vector3(250 + 150 * i, 400, 0), 100).AddComponent<PipePuzzleElement>();
			e[i].ItemsList = new[] { I.pipe };
			e[i].HolesCovered = holes[i];
		}
		// Only the first three places win, and Pipes lists one pipe per winning place: three, as
		// many as the tests hold.
		g.Wins = new[] { e[0], e[1], e[2] };
		g.Pipes = new[] { I.pipe, I.pipe, I.pipe };
		// The cover starts hidden; BoltedPipes makes it visible.
		g.pipesCover = Panel("cover", board, false);
		g.ActionOnWin.AddState.State = WON;
	}

	// the same behind a cover held by a bolt: Skip first takes the bolt off with the wrench
	void BoltedPipes()
	{
		// Builds the plain game, then fetches it back from board, so it needs Pipes to have added
		// exactly one PipePuzzleGame.
		Pipes();
		PipePuzzleGame g = board.GetComponent<PipePuzzleGame>();
		g.pipesCover.Visible = true;
		g.bolts = new[] { Sprite("bolt", board, new Vector3(700, 250, 0), 40).AddComponent<EZSimpleHotSpot>() };
		g.bolts[0].WantsInventory = I.wrench;
		// Dropping the wrench on the bolt adds BOLT1REMOVED; the Skip theory expects that state
		// for this builder alone.
		g.bolts[0].InvDropAction.AddState.State = States_t.CH4L14_BOLT1REMOVED;
	}

	// the blue candle in the holder, the wheel turned to its third place
	void Candle()
	{
		CandlePuzzle g = board.gameObject.AddComponent<CandlePuzzle>();
		GameObject wheel = Sprite("wheel", board, new Vector3(600, 400, 0), 100);
		g.mainRotator = wheel.AddComponent<Rotator>();
		// Four steps of a full turn, a quarter each; the test reaches correctPosition 2 with two
		// taps.
		g.mainRotator.NumSteps = 4;
		g.mainRotator.Final = new Vector3(0, 0, 360);
		Send(wheel.AddComponent<EZSimpleHotSpot>().ActionsOnClick, g, "RotateItem");
		// The holder takes either candle; the two proxies below pair each candle item with the lit
		// object shown for it.
		g.emptyCandle = Slot("holder", 300, I.BlueCandle, I.RedCandle);
		ScreenInventoryProxy blue = new ScreenInventoryProxy(), red = new ScreenInventoryProxy();
		blue.Inventory = I.BlueCandle; blue.SceneGameObject = Make("blueLit", board);
		red.Inventory = I.RedCandle; red.SceneGameObject = Make("redLit", board);
		g.emptyCandle.Displays = new[] { blue, red };
		Send(g.emptyCandle.InvDropAction, g, "checkCandleColour");
		g.correctCandle = I.BlueCandle;
		g.correctPosition = 2;
		// Completion adds WON; the test reads it with Has and sees it taken away when the wheel
		// turns on.
		g.WinState = WON;
		g.ActionOnComplete.AddState.State = WON;
	}

	// the ticket given at the booth shows the tickets; each is dragged onto its place
	void Tickets()
	{
		TicketGame g = board.gameObject.AddComponent<TicketGame>();
		// The tickets start hidden, and only the booth's drop action shows them.
		g.TicketGroup = Panel("tickets", board, false);
		EZSimpleHotSpot booth = Sprite("booth", board, new Vector3(700, 200, 0), 100).AddComponent<EZSimpleHotSpot>();
		booth.WantsInventory = I.game_ticket_h;
		booth.InvDropAction.ShowObjects = new[] { g.TicketGroup };
		g.Tickets = new Dragger[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject spot = Sprite("place" + i, g.TicketGroup.transform, new Vector3(500, 300 + 150 * i, 0), 60);
			// Each place snaps to its own object.
			spot.AddComponent<SnappingHotSpot>().SnapTo = spot;
			GameObject t = Sprite("ticket" + i, g.TicketGroup.transform, new Vector3(200, 300 + 150 * i, -1), 50);
			Dragger d = g.Tickets[i] = t.AddComponent<Dragger>();
			d.HotSpots = new[] { spot };
			d.FixedZ = true;
			Send(d.ActionOnDrop, g, "CheckTicketGame");
			EZSimpleHotSpot h = t.AddComponent<EZSimpleHotSpot>();
			// The ticket's hot spot fires on PRESS, so StartDrag runs as the pointer goes down.
			h.Type = POINTER_INFO.INPUT_EVENT.PRESS;
			Send(h.ActionsOnClick, d, "StartDrag");
		}
		g.ActionOnWin.AddState.State = WON;
	}

	// a 2x2 grid of 50-pixel cells and two 1x2 pieces
	void Numbers()
	{
		NumbersGame g = board.gameObject.AddComponent<NumbersGame>();
		NumbersGameHotSpot v = g.theView = Sprite("grid", board, new Vector3(600, 400, 0), 100).AddComponent<NumbersGameHotSpot>();
		v.theGame = g;
		// A 2x2 grid of 50-unit cells centred at (600, 400): the rows' centres are at y 425 and
		// 375.
		v.NumRows = v.NumColumns = 2;
		g.GameTiles = new NumbersGamePiece[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject p = Sprite("piece" + i, board, new Vector3(250, 250 + 150 * i, -1), 50);
			// The collider is widened to 100 by 50 so it covers the piece's two cells.
			p.GetComponent<BoxCollider>().size = new Vector3(100, 50, 1);
			NumbersGamePiece np = g.GameTiles[i] = p.AddComponent<NumbersGamePiece>();
			np.Type = POINTER_INFO.INPUT_EVENT.DRAG;
			np.theGame = g;
			np.Occupies = new[] { new ChitPosition(0, 0), new ChitPosition(0, 1) };
			// Piece 0 wins at (0, 0) and piece 1 at (1, 0); the test puts them in the top and
			// bottom rows.
			np.Win = new ChitPosition(i, 0);
			Dragger d = p.AddComponent<Dragger>();
			d.HotSpots = new[] { v.gameObject };
			// On drop the dragger reports to the grid object by the method name OnDraggerDrop.
			d.NotifyObj = v.gameObject;
			d.MethodName = "OnDraggerDrop";
			d.FixedZ = true;
		}
		g.ActionOnWin.AddState.State = WON;
	}

	// the white lens on its place shows the coloured rings and turns them; taps turn each ring a step
	void Door()
	{
		DoorPuzzle g = board.gameObject.AddComponent<DoorPuzzle>();
		g.GrayRings = Panel("gray", board, true);
		g.ColorRings = Panel("rings", board, false);
		EZSimpleHotSpot lens = Sprite("lens", board, new Vector3(700, 250, 0), 80).AddComponent<EZSimpleHotSpot>();
		lens.WantsInventory = I.WhiteLens;
		lens.InvDropAction.ShowObjects = new[] { g.ColorRings };
		lens.InvDropAction.HideObjects = new[] { g.GrayRings };
		Send(lens.InvDropAction, g, "StartGame");
		Rotator[] r = new Rotator[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject ring = Sprite("ring" + i, g.ColorRings.transform, new Vector3(250 + 150 * i, 500, 0), 80);
			r[i] = ring.AddComponent<Rotator>();
			// Rings 0, 1 and 2 get 4, 8 and 12 steps of a turn.
			r[i].NumSteps = 4 * (i + 1);
			r[i].Final = new Vector3(0, 0, i == 0 ? 718 : 360);   // the top ring rests 2 degrees short of upright
			if (i == 0) ring.transform.localEulerAngles = new Vector3(0, 0, -2);
			r[i].Loop = true;
			Send(r[i].ActionsAfter, g, "CheckGame");
			ring.AddComponent<EZSimpleHotSpot>().ActionsOnClick.RotateObjects = new[] { r[i] };
		}
		g.Ring1 = r[0]; g.Ring2 = r[1]; g.Ring3 = r[2];
		// Each colour object is set on the DoorPuzzle field of the same name; if no such field
		// exists, GetField gives null and SetValue throws.
		foreach (string c in new[] { "White", "Red", "Yellow", "Blue", "Purple", "Green", "Orange", "Black" })
			typeof(DoorPuzzle).GetField(c).SetValue(g, Make(c, board));
		g.LightLED = new GameObject[4];
		// The four LEDs get distinct positions, so the test can tell which colour went to which
		// LED by position alone.
		for (int i = 0; i < 4; i++) (g.LightLED[i] = Make("led" + i, board)).transform.position = new Vector3(200 + 100 * i, 650, 0);
		g.ActionOnWin.AddState.State = WON;
	}

	void Hidden()
	{
		HiddenObjectDemo g = board.gameObject.AddComponent<HiddenObjectDemo>();
		g.demoTimeOut = 3;
		for (int i = 0; i < 3; i++)
		{
			GameObject o = Sprite("hidden" + i, board, new Vector3(200 + 200 * i, 300, 0), 60);
			EZSimpleHotSpot h = o.AddComponent<EZSimpleHotSpot>();
			Send(h.ActionsOnClick, g, "demoCounter");
			// A found object hides itself, so a second tap on it reaches nothing.
			h.ActionsOnClick.HideObjects = new[] { Shown(o) };
		}
		g.ActionOnWin.AddState.State = WON;
	}

	T Game<T>() where T : Component { return board.GetComponent<T>(); }

	[Fact]
	public void WallGameTester_WinsWithEachItemInItsSlot()
	{
		// The crowbar, wrench and match are held in that order; Drop's first argument counts held
		// items from 1, so 3 is the match.
		OpenPuzzle(Wall, I.crowbar, I.wrench, I.match);
		WallGameTester g = Game<WallGameTester>();
		Drop(3, g.HotSpots[0]);   // the match: the slot refuses it
		Assert.Equal(I.NONE, g.HotSpots[0].InventoryItem);
		Assert.True(inventory.HasInventoryItem(I.match));
		// The crowbar goes into slot 0; with it gone, item 1 is then the wrench for slot 1.
		Drop(1, g.HotSpots[0]);
		Assert.False(Won());
		Drop(1, g.HotSpots[1]);
		Saved();
	}

	[Fact]
	public void AlterGame_WinsWithItemsInOrder_AnItemDroppedOnAFullAltarSendsItsItemBack()
	{
		OpenPuzzle(Altar, I.crowbar, I.wrench);
		AlterGameScript g = Game<AlterGameScript>();
		Drop(2, g.alters[0]);     // the wrench on the first altar: not the order
		Assert.False(Won());
		// Item 1 is the crowbar, still first; the wrench it displaces comes back to the bar.
		Drop(1, g.alters[0]);     // the crowbar takes its place; the wrench goes back
		Assert.Equal(I.crowbar, g.alters[0].InventoryItem);
		Assert.True(inventory.HasInventoryItem(I.wrench));
		Assert.False(Won());
		// The returned wrench is the only held item, so item 1 is the wrench.
		Drop(1, g.alters[1]);
		// After the win the altar slots report TYPE.None, and the first slot still does on the
		// game fetched after Saved.
		Assert.Equal(SceneInventoryHotSpot.TYPE.None, g.alters[1].siType);
		Saved();
		Assert.Equal(SceneInventoryHotSpot.TYPE.None, Game<AlterGameScript>().alters[0].siType);
	}

	[Fact]
	public void CheckAlterState_GoesToTheAltarPuzzleOnlyWithItsState()
	{
		OpenPuzzle(() =>
		{
			CheckAlterState c = board.gameObject.AddComponent<CheckAlterState>();
			c.AlterState = States_t.CH4L15_VENTON;
			c.LevelController = fader;
			Send(Sprite("altarDoor", board, new Vector3(700, 500, 0), 80).AddComponent<EZSimpleHotSpot>().ActionsOnClick, c, "CheckAlter");
		}, 12);
		Tap(GameObject.Find("altarDoor"));
		Engine.Frames(12);
		Assert.Equal((int)Levels.Levels_t.LEVEL_AGE_ALTER, fader.currentLevel);
		// Back to level 0 so the second tap starts from the same level as the first.
		fader.GoToLevel(0);
		Engine.Frames(12);
		// With the vent state added, the same tap goes to the puzzle level instead.
		ChapterData.instance.AddState(States_t.CH4L15_VENTON);
		Tap(GameObject.Find("altarDoor"));
		Engine.Frames(12);
		Assert.Equal((int)Levels.Levels_t.LEVEL_AGE_ALTER_PUZZLE, fader.currentLevel);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void FrogGrave_WinsWithBothJarsPlaced()
	{
		OpenPuzzle(Frog, I.FireflyClose_1, I.FireflyClose_1);
		// Set to 1 before the drops so the check after the win can see the game write 0.
		GameSave.SetChapterInt("run_fireflies", 1);
		FrogGrave g = Game<FrogGrave>();
		Drop(1, g.LeftFFJarHolder);
		Assert.False(Won());
		Drop(1, g.RightFFJarHolder);
		Assert.Equal(0, GameSave.GetChapterInt("run_fireflies", 1));
		Assert.Equal(SceneInventoryHotSpot.TYPE.None, g.LeftFFJarHolder.siType);
		Saved();
	}

	[Fact]
	public void PipePuzzle_WinsWhenAllHolesAreCovered_APipeOverACoveredHoleIsRefused()
	{
		OpenPuzzle(Pipes, I.pipe, I.pipe, I.pipe);
		PipePuzzleElement[] e = board.GetComponentsInChildren<PipePuzzleElement>();
		Drop(1, e[0]);
		Drop(1, e[3]);            // holes 4, 5: hole 4 is covered already
		Assert.Equal(I.NONE, e[3].InventoryItem);
		// Three pipes, one placed on place 0 and one refused: two held.
		Assert.Equal(2, inventory.GetInventoryItemCount(I.pipe));
		Drop(1, e[1]);
		Assert.False(Won());
		Drop(1, e[2]);
		// After the win the overlapping place is disabled.
		Assert.True(e[3].Disabled);
		Saved();
	}

	[Fact]
	public void CandlePuzzle_CompletesWithTheRightCandleAndPlace_TurningOnUndoesIt()
	{
		OpenPuzzle(Candle, I.BlueCandle, I.RedCandle);
		CandlePuzzle g = Find<CandlePuzzle>();
		Drop(2, g.emptyCandle);   // the red candle
		// Two quarter turns bring the wheel to place 2 while the red candle stands in the holder,
		// so the place alone does not win.
		Tap(g.mainRotator);
		Tap(g.mainRotator);
		Assert.False(Has(WON));
		Drop(1, g.emptyCandle);   // the blue one replaces it
		Assert.True(Has(WON));
		Assert.True(inventory.HasInventoryItem(I.RedCandle));
		// One more turn leaves place 2, and WON goes again.
		Tap(g.mainRotator);
		Assert.False(Has(WON));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TicketGame_WinsWithEveryTicketOnItsPlace_AMissedDropGoesBack()
	{
		OpenPuzzle(Tickets, I.game_ticket_h);
		TicketGame g = Game<TicketGame>();
		Drop(1, GameObject.Find("booth").transform);
		Assert.True(g.TicketGroup.Visible);
		Vector3 start = g.Tickets[0].transform.position;
		Move(g.Tickets[0], new Vector3(350, 600, 0));   // off any place
		// A drop away from any place sends the ticket back to its start, still unlocked.
		Assert.Equal(start, g.Tickets[0].transform.position);
		Assert.False(g.Tickets[0].Locked);
		Move(g.Tickets[0], g.Tickets[0].HotSpots[0].transform.position);
		Assert.False(Won());
		Move(g.Tickets[1], g.Tickets[1].HotSpots[0].transform.position);
		// A ticket dropped on its place is locked.
		Assert.True(g.Tickets[1].Locked);
		Saved();
	}

	[Fact]
	public void NumbersGame_WinsWithAllPiecesPlaced_APieceOverAnotherIsNotPlaced()
	{
		OpenPuzzle(Numbers);
		NumbersGamePiece[] p = Game<NumbersGame>().GameTiles;
		// y 425 is the top row's centre, where piece 0 wins.
		Move(p[0], new Vector3(600, 425, 0));   // the top row
		// Piece 1 on the same row would overlap piece 0, so it is not placed.
		Move(p[1], new Vector3(600, 425, 0));
		Assert.False(Won());
		Move(p[1], new Vector3(600, 375, 0));   // the bottom row
		// With FixedZ the piece keeps z -1 and sits at the bottom row's centre.
		Assert.Equal(new Vector3(600, 375, -1), p[1].transform.position);
		Saved();
	}

	[Fact]
	public void DoorPuzzle_WinsWithTheRingsTurnedHome_ShowingTheDoorsColours()
	{
		OpenPuzzle(Door, I.WhiteLens);
		DoorPuzzle g = Game<DoorPuzzle>();
		Drop(1, GameObject.Find("lens").transform);
		Assert.True(g.ColorRings.Visible);
		Engine.Frames(35);        // the rings spin to random places
		foreach (Rotator r in new[] { g.Ring1, g.Ring2, g.Ring3 })
		{
			Assert.False(Won());
			// The modulo counts any whole number of turns as home, so a ring passing through step
			// 0 stops there.
			do Tap(r); while (r.currentStep % r.NumSteps != 0);
		}
		string[] colours = { "Green", "Yellow", "Blue", "Purple" };
		// The colour objects are found by the suffix Unity gives instantiated copies; each LED
		// must share its position with the copy of its colour.
		for (int i = 0; i < 4; i++) Assert.Equal(g.LightLED[i].transform.position, GameObject.Find(colours[i] + "(Clone)").transform.position);
		Saved();
	}

	[Fact]
	public void HiddenObjectDemo_WinsWhenAllObjectsAreFound()
	{
		OpenPuzzle(Hidden);
		Tap(GameObject.Find("hidden0"));
		Tap(GameObject.Find("hidden0"));   // found already: hidden, nothing there to tap
		Tap(GameObject.Find("hidden1"));
		Assert.False(Won());
		Tap(GameObject.Find("hidden2"));
		Saved();
	}

	[Theory]
	[InlineData("Wall", new[] { I.crowbar, I.wrench })]
	[InlineData("Altar", new[] { I.crowbar, I.wrench })]
	[InlineData("Frog", new[] { I.FireflyClose_1 })]
	[InlineData("Pipes", new[] { I.pipe })]
	[InlineData("BoltedPipes", new[] { I.pipe, I.wrench })]
	[InlineData("Tickets", new[] { I.game_ticket_h })]
	[InlineData("Numbers", new I[0])]
	[InlineData("Door", new[] { I.WhiteLens })]
	[InlineData("Hidden", new I[0])]
	public void Skip_SolvesTheShownPuzzle_UsingUpItsItems(string game, I[] held)
	{
		// Each builder is looked up as a private instance method and invoked on this test object;
		// held is every item that puzzle uses.
		OpenPuzzle(() => GetType().GetMethod(game, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null), held);
		SkipIt();
		// Skip must leave the bar empty, having used every held item.
		Assert.Empty(inventory.Inventory);
		Assert.Equal(game == "BoltedPipes", Has(States_t.CH4L14_BOLT1REMOVED));
		Saved();
	}
}
