/*
 * Tests the grid and swap puzzles by building each one the way its scene holds it and then solving
 * it with taps or drags. Puzzle builds the game's panel, adds the game component to it and points
 * its ActionOnWin at the Done state. Each test first makes a wrong or refused move and asserts
 * NotWon. It then plays a fixed solution and asserts Won, which also reloads the scene and checks
 * that the win was kept. The last test builds every puzzle in one scene with hidden panels and
 * solves each one through Skip.
 */
using System;
using UnityEngine;
using Xunit;
using E = POINTER_INFO.INPUT_EVENT;

// The grid and swap mini-games: each built as its scene holds it, in its own panel (a ShowHide
// with MiniGameAware), played through UIManager taps/drags on its pieces or its buttons' messages.
public class GridSwapGames : Chapter
{
	/// <summary>
	/// Every puzzle's win action adds this state; Won and NotWon read it back from the chapter.
	/// </summary>
	const States_t Done = States_t.CH4L13_XITILEMOVED;
	/// <summary>
	/// Passed to Panel for each puzzle; the Skip test sets it false first, so all panels start
	/// hidden.
	/// </summary>
	bool shown = true;

	// the puzzle's object in its panel; its ActionOnWin adds Done
	T Puzzle<T>(string name) where T : MonoBehaviour
	{
		// The game type must have a public ActionOnWin field of type ActionOnHelper; if it does
		// not, GetField returns null and the next line throws.
		T g = Make(name, Panel(name + "Panel", null, shown).transform).AddComponent<T>();
		((ActionOnHelper)typeof(T).GetField("ActionOnWin").GetValue(g)).AddState.State = Done;
		return g;
	}

	/// <summary>
	/// Reads the public Game field through reflection, so each game type tested here must expose
	/// one.
	/// </summary>
	static MiniGame Mg(MonoBehaviour g) { return (MiniGame)g.GetType().GetField("Game").GetValue(g); }

	void Won<T>(T g) where T : MonoBehaviour
	{
		Assert.True(Mg(g).bWon);
		Assert.True(chapter.HasState(Done));
		Assert.Empty(Engine.errors);
		// After the reload, the new instance of T is found and its bWon must still be true, so the
		// win has to survive a reload.
		Reload();
		Assert.True(Mg((T)UnityEngine.Object.FindObjectOfType(typeof(T))).bWon);
	}

	void NotWon(MonoBehaviour g) { Assert.False(Mg(g).bWon); Assert.False(chapter.HasState(Done)); }

	/// <summary>
	/// Places an empty object at a world position under the parent; the puzzles use these as
	/// points, corners and slots.
	/// </summary>
	static GameObject P(string n, Component p, float x, float y)
	{
		GameObject o = Make(n, p.transform);
		o.transform.position = new Vector3(x, y, 0);
		return o;
	}

	static GameObject S(string n, Component p, float x, float y, float size = 60) { return Sprite(n, p.transform, new Vector3(x, y, 0), size); }
	static ShowHide Sh(string n, Component p) { return Make(n, p.transform).AddComponent<ShowHide>(); }
	void Tap(Component c) { Tap(c.gameObject); }

	BejewelledGame Bejewelled()
	{
		BejewelledGame g = Puzzle<BejewelledGame>("Bejewelled");
		// With the board scaled by 20, the template's 3×3 collider covers 60×60 world units.
		Transform board = P("board", g, 200, 650).transform;
		board.localScale = new Vector3(20, 20, 1);
		GameObject p = Make("piece", board);
		p.AddComponent<BoxCollider>().size = new Vector3(3, 3, 1);
		g.pieceTemplate = p.AddComponent<BejewelledPiece>();
		g.pieceTemplate.goOverlay = Make("dark", p.transform);
		(g.pieceTemplate.goJewel = Make("jewel", p.transform)).AddComponent<Renderer>();
		g.goLock = Make("lock", g.transform);
		g.goLever = S("lever", g, 900, 400);
		EZSimpleHotSpot h = g.goLever.AddComponent<EZSimpleHotSpot>();
		h.ActionsOnClick.reflectTo = g;
		h.ActionsOnClick.methodName = "LeverClicked";
		g.LeverDownPosition = new Vector3(900, 300, 0);
		return g;
	}

	[Fact]
	public void Bejewelled_SwapEachJewelHomeThenPullTheLever()
	{
		BejewelledGame g = null;
		Open(() => g = Bejewelled());
		BejewelledPiece[] p = new BejewelledPiece[36];
		// The game makes 36 pieces from the template and names them piece0 to piece35; they are
		// found by those names.
		for (int i = 0; i < 36; i++) p[i] = GameObject.Find("piece" + i).GetComponent<BejewelledPiece>();
		Tap(g.goLever);  // pulled unsolved: the lock goes and comes back
		Engine.Frames(20);
		NotWon(g);
		// The lever is back at its start height of 400 after the unsolved pull.
		Assert.Equal(400, g.goLever.transform.position.y);
		// Each pass taps the piece at index i and then the piece now holding jewel type i,
		// swapping them. For example, if p[2] holds type 5 and p[9] holds type 2, the two are
		// swapped and p[2] ends with type 2.
		for (int i = 0; i < 36; i++)
			if (p[i].JewelType != i)
			{
				Tap(p[i]);
				Tap(Array.Find(p, q => q.JewelType == i));
			}
		Tap(g.goLever);
		Engine.Frames(20);
		Won(g);
	}

	BooksGame Books()
	{
		BooksGame g = Puzzle<BooksGame>("Books");
		// The array holds 18 books, but the loop makes 19 sprites; the last one, at x = 60 + 48 ×
		// 18 = 924, is the gap.
		g.books = new BooksGamePiece[18];
		for (int i = 0; i < 19; i++)
		{
			BooksGamePiece p = S("book" + i, g, 60 + 48 * i, 500, 40).AddComponent<BooksGamePiece>();
			p.goOverlay = Make("dark", p.transform);
			if (i < 18) g.books[i] = p; else g.emptyBook = p;
		}
		return g;
	}

	[Fact]
	public void Books_MoveEachBookThroughTheGap()
	{
		BooksGame g = null;
		Open(() => g = Books());
		BooksGamePiece[] b = g.books;
		int slot = b[8].SlotNum;
		Tap(b[8]);
		Tap(b[3]);  // a book onto a book: nothing moves
		Assert.Equal(slot, b[8].SlotNum);
		// At most 40 rounds: if the gap is at slot e < 18, the book that belongs there (BookNum ==
		// e) is moved into it; if the gap is at slot 18, any misplaced book is moved into it,
		// which opens another slot.
		for (int n = 0; n < 40 && !g.Game.bWon; n++)
		{
			int e = g.emptyBook.SlotNum;
			Tap(Array.Find(b, x => e < 18 ? x.BookNum == e : x.SlotNum != x.BookNum));
			Tap(g.emptyBook);
		}
		// Book i must end at x = 60 + 48i, its own slot.
		for (int i = 0; i < 18; i++) Assert.Equal(60 + 48 * i, b[i].transform.position.x);
		Won(g);
	}

	Ch7RunesGame Runes7()
	{
		Ch7RunesGame g = Puzzle<Ch7RunesGame>("Ch7Runes");
		g.Win = new[] { 0, 1, 2, 3 };
		g.TileImages = new GameObject[4];
		g.HotSpots = new Ch7RunesHotSpot[4];
		for (int i = 0; i < 4; i++)
		{
			g.TileImages[i] = Make("rune" + i, g.transform);
			g.HotSpots[i] = S("spot" + i, g, 300 + 100 * i, 400).AddComponent<Ch7RunesHotSpot>();
			// The spots start holding tiles 2, 0, 1, 3, and the winning order is 0, 1, 2, 3.
			g.HotSpots[i].CurrentTile = new[] { 2, 0, 1, 3 }[i];
		}
		return g;
	}

	[Fact]
	public void Ch7Runes_SwapTilesIntoOrder()
	{
		Ch7RunesGame g = null;
		Open(() => g = Runes7());
		Ch7RunesHotSpot[] h = g.HotSpots;
		// Spot 0 tapped twice does nothing; 0 then 1 swaps them to 0, 2, 1, 3 (not won); 1 then 2
		// gives 0, 1, 2, 3.
		Tap(h[0]);
		Tap(h[0]);  // the same spot twice: nothing
		Tap(h[1]);
		NotWon(g);
		Tap(h[1]);
		Tap(h[2]);
		for (int i = 0; i < 4; i++) Assert.Equal(h[i].transform.position, g.TileImages[i].transform.position);
		Won(g);
	}

	SliderGame Slider()
	{
		SliderGame g = Puzzle<SliderGame>("Slider");
		g.Chits = new SliderChit[9];
		g.Solution = new SliderChit[9];
		for (int i = 0; i < 8; i++)
		{
			// Slot s is at row s / 3, column s % 3, and x = 400 + 80 × column, y = 500 − 80 × row.
			// Chit 7 goes in slot 8, at (560, 340), and slot 6, at (400, 340), is left empty.
			int s = i < 6 ? i : i + 1;  // chits 6 and 7 one slot on: the gap is slot 6
			SliderChit c = S("chit" + i, g, 400 + 80 * (s % 3), 500 - 80 * (s / 3), 70).AddComponent<SliderChit>();
			c.Game = g;
			c.Position = new ChitPosition(s / 3, s % 3);
			g.Chits[s] = g.Solution[i] = c;
		}
		return g;
	}

	[Fact]
	public void Slider_SlideChitsIntoTheGap()
	{
		SliderGame g = null;
		Open(() => g = Slider());
		SliderChit[] c = g.Solution;
		Tap(c[0]);  // not beside the gap: stays
		// Chit 6 moves from slot 7 into the gap at slot 6; chit 7 then moves from slot 8 into slot
		// 7, at (480, 340), which puts every chit in its solution order.
		Tap(c[6]);
		Engine.Frames(3);
		NotWon(g);
		Tap(c[7]);
		Engine.Frames(3);
		Assert.Equal(new Vector3(400, 500, 0), c[0].transform.position);
		Assert.Equal(new Vector3(400, 340, 0), c[6].transform.position);
		Assert.Equal(new Vector3(480, 340, 0), c[7].transform.position);
		Won(g);
	}

	TileMoverGame Tiles()
	{
		TileMoverGame g = Puzzle<TileMoverGame>("TileMover");
		GameObject[] t = new GameObject[4];
		// All tiles start off screen at (-500, 700); the later cell taps hit them on the grid, so
		// the game must move them onto the board.
		for (int i = 0; i < 4; i++) (t[i] = S("tile" + i, g, -500, 700)).AddComponent<TileMoverHotSpot>();
		g.orangeTile = t[0];
		g.whiteTile = t[1];
		g.blueTile = t[2];
		g.blank = t[3];
		// These corners mark a 6×6 grid with an 80-unit pitch: 250 + 80 × 5 = 650 and 620 − 80 × 5
		// = 220, the same points that Cell(r, c) gives.
		g._00 = P("_00", g, 250, 620);
		g._05 = P("_05", g, 650, 620);
		g._50 = P("_50", g, 250, 220);
		g._55 = P("_55", g, 650, 220);
		return g;
	}

	static Vector3 Cell(int r, int c) { return new Vector3(250 + 80 * c, 620 - 80 * r, 0); }
	/// <summary>
	/// The two digit characters are the row and the column; for example, "05" taps (650, 620).
	/// </summary>
	void Cell(string rc) { ui.Tap(Cell(rc[0] - '0', rc[1] - '0')); Engine.Frame(); }

	[Fact]
	public void TileMover_StackTilesToTheCounts()
	{
		TileMoverGame g = null;
		Open(() => g = Tiles());
		Cell("01");
		Cell("00");  // (0,0) is three high now
		Cell("02");
		Cell("00");  // a fourth is refused: the tile stays picked up
		Assert.Equal(3, ui.Hit(Cell(0, 0)).GetComponent<TileMoverHotSpot>().Position.Layer);
		Cell("05");
		NotWon(g);
		string m = "42410142024200020301230010235023035004500403105011041310110105112511130105132513052514052005400514401502151455155514215522555255225201220222212201213121310132313231243224323332332434243433353335330135433444344401434454435444455445430145";
		// The move list is read two characters at a time, and each pair is one cell tap.
		for (int i = 0; i < m.Length; i += 2) Cell(m.Substring(i, 2));
		NotWon(g);   // each stack is as high as it should be, but (0,1) and (0,2) hold each other's colour
		foreach (string c in new[] { "01", "04", "02", "01", "04", "02" }) Cell(c);
		Won(g);
	}

	SunMoonGame SunMoon()
	{
		SunMoonGame g = Puzzle<SunMoonGame>("SunMoon");
		g.pieces = new SunMoonGamePiece[6];
		for (int i = 0; i < 6; i++)
		{
			g.pieces[i] = S("orb" + i, g, 250 + 100 * i, 400).AddComponent<SunMoonGamePiece>();
			(g.pieces[i].goOverlay = Make("dark", g.pieces[i].transform)).active = false;
		}
		g.moverDoorLeft = P("doorL", g, 100, 400).AddComponent<Mover>();
		g.moverDoorRight = P("doorR", g, 900, 400).AddComponent<Mover>();
		return g;
	}

	[Fact]
	public void SunMoon_DarkenEveryOtherOrb()
	{
		SunMoonGame g = null;
		Open(() => g = SunMoon());
		SunMoonGamePiece[] p = g.pieces;
		Tap(p[0]);
		Tap(p[1]);  // darkened with 0: a dark orb does nothing
		Assert.True(p[0].IsDarkened && p[1].IsDarkened && !p[2].IsDarkened);
		Tap(p[2]);
		NotWon(g);
		Tap(p[4]);
		// When the puzzle is won, both doors' Movers report that they have moved.
		Assert.True(g.moverDoorLeft.bMoved && g.moverDoorRight.bMoved);
		Won(g);
	}

	BirdCheckersGame Birds()
	{
		BirdCheckersGame g = Puzzle<BirdCheckersGame>("BirdCheckers");
		g.Pts = new GameObject[7];
		// Seven points, 100 units apart, from x 200 to 800.
		for (int i = 0; i < 7; i++) g.Pts[i] = P("pt" + i, g, 200 + 100 * i, 400);
		g.RedBird = Bird(g, BirdCheckersPiece.type.red);
		g.BlueBird = Bird(g, BirdCheckersPiece.type.blue);
		return g;
	}

	static GameObject Bird(BirdCheckersGame g, BirdCheckersPiece.type t)
	{
		// The birds start off screen; the game puts them on its points.
		BirdCheckersPiece b = S(t + "Bird", g, -500, 400).AddComponent<BirdCheckersPiece>();
		b.theGame = g;
		b.birdType = t;
		return b.gameObject;
	}

	[Fact]
	public void BirdCheckers_SwapRedsAndBlues()
	{
		BirdCheckersGame g = null;
		Open(() => g = Birds());
		foreach (int k in new[] { 2, 1, 0 }) Tap(g.Pts[k]);  // reds crowded right, none can move: all back
		// Nothing is hit at point 3, so that point is empty after the refused taps.
		Assert.Null(ui.Hit(g.Pts[3].transform.position));
		NotWon(g);
		foreach (int k in new[] { 2, 4, 5, 3, 1, 0, 2, 4, 6, 5, 3, 1, 2, 4, 3 }) Tap(g.Pts[k]);
		Won(g);
	}

	RuneGame Runes()
	{
		RuneGame g = Puzzle<RuneGame>("Rune");
		g.Pts = new GameObject[8];
		g.Buttons = new RuneGameButton[8];
		g.Elems = new RuneGameElement[4];
		for (int i = 0; i < 8; i++)
		{
			g.Pts[i] = P("pt" + i, g, 200 + 80 * i, 400);
			RuneGameButton b = g.Buttons[i] = S("btn" + i, g, 200 + 80 * i, 400).AddComponent<RuneGameButton>();
			b.Position = i;
			b.Red = Sh("red", b);
			b.Green = Sh("green", b);
			b.Disabled = Sh("off", b);
		}
		for (int i = 0; i < 4; i++)
		{
			// The coins start at positions 6, 4, 0 and 2; the first two are type 1.
			int at = new[] { 6, 4, 0, 2 }[i];
			RuneGameElement e = g.Elems[i] = P("coin" + i, g, 200 + 80 * at, 400).AddComponent<RuneGameElement>();
			e.Position = at;
			e.IsCoinType1 = i < 2;
		}
		return g;
	}

	[Fact]
	public void Rune_MoveCoinsByKnightSteps()
	{
		RuneGame g = null;
		Open(() => g = Runes());
		Tap(g.Buttons[6]);
		Tap(g.Buttons[5]);  // not a step from 6: stays
		Assert.Equal(6, g.Elems[0].Position);
		foreach (int k in new[] { 1, 4, 7, 0, 3, 2, 5 })
		{
			Tap(g.Buttons[k]);
			// Four frames let each coin finish its move before the next tap.
			Engine.Frames(4);
		}
		Assert.Equal(g.Pts[1].transform.position, g.Elems[0].transform.position);
		Won(g);
	}

	MrCreeps Creeps()
	{
		MrCreeps g = Puzzle<MrCreeps>("MrCreeps");
		g.PentaPoints = new GameObject[5];
		g.Slots = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			g.PentaPoints[i] = P("pt" + i, g, 250 + 120 * i, 400);
			EZSimpleHotSpot h = S("slot" + i, g, 250 + 120 * i, 400).AddComponent<EZSimpleHotSpot>();
			h.ActionsOnClick.reflectTo = g;
			// The click methods are numbered from 1, so slot0 calls ClickSlot1.
			h.ActionsOnClick.methodName = "ClickSlot" + (i + 1);
			// Only the first four slots hold a creep; slot 4, at x = 250 + 120 × 4 = 730, starts
			// empty.
			if (i < 4) g.Slots[i] = P("creep" + i, g, 250 + 120 * i, 400);
		}
		// Index 4 expects creep0, so after the win creep0 stands at x 730, as the last assertion
		// checks.
		g.WinningSlots = new[] { g.Slots[1], g.Slots[2], g.Slots[3], null, g.Slots[0] };
		return g;
	}

	[Fact]
	public void MrCreeps_MoveCreepsIntoTheOpenSlot()
	{
		MrCreeps g = null;
		Open(() => g = Creeps());
		Tap(GameObject.Find("slot0"));
		Tap(GameObject.Find("slot2"));  // while creeps move: ignored
		NotWon(g);
		Engine.Frames(5);
		Tap(GameObject.Find("slot2"));
		Engine.Frames(5);
		Won(g);
		Assert.Equal(730, GameObject.Find("creep0").transform.position.x);  // its slot, saved
	}

	AsylumDoorPuzzle Asylum()
	{
		AsylumDoorPuzzle g = Puzzle<AsylumDoorPuzzle>("AsylumDoor");
		g.Pieces = new AsylumDoorPuzzlePiece[20];
		g.RedObs = new ShowHide[20];
		g.BlueObjs = new ShowHide[20];
		g.Overlay = new ShowHide[20];
		for (int i = 0; i < 20; i++)
		{
			// Twenty signs in a 5×4 grid, 120 units apart.
			AsylumDoorPuzzlePiece p = g.Pieces[i] = S("sign" + i, g, 200 + 120 * (i % 5), 600 - 120 * (i / 5), 80).AddComponent<AsylumDoorPuzzlePiece>();
			// The position in winMoves, mod 5, gives the sign's place in its chain; a sign missing
			// from winMoves gets −1 % 5 = −1, which counts as a moon.
			int j = Array.IndexOf(g.winMoves, i) % 5;  // each chain of five: two moons, two eyes, a skull
			p.PuzzleType = j < 2 ? AsylumDoorPuzzlePiece.PieceType.moon : j < 4 ? AsylumDoorPuzzlePiece.PieceType.eye : AsylumDoorPuzzlePiece.PieceType.skull;
			g.RedObs[i] = Sh("red", p);
			g.BlueObjs[i] = Sh("blue", p);
			g.Overlay[i] = Sh("green", p);
		}
		g.WinLights = new[] { Sh("light0", g), Sh("light1", g), Sh("light2", g), Sh("light3", g) };
		return g;
	}

	[Fact]
	public void AsylumDoor_FourChainsOfFiveSigns()
	{
		AsylumDoorPuzzle g = null;
		Open(() => g = Asylum());
		AsylumDoorPuzzlePiece[] p = g.Pieces;
		Tap(p[6]);
		Engine.Frames(6);
		Tap(p[16]);  // not lit blue by the chain: all signs back to normal
		Assert.Equal(AsylumDoorPuzzlePiece.State.normal, p[6].PuzzleState);
		Assert.False(g.BlueObjs[0].Visible);
		foreach (int k in new[] { 3, 2, 1, 0, 6, 8, 4, 5, 9, 13, 16, 17, 18, 19, 12, 15, 14, 10, 11, 7 })
		{
			Tap(p[k]);
			Engine.Frames(8);
		}
		Assert.True(Array.TrueForAll(g.WinLights, l => l.Visible));
		Won(g);
	}

	/// <summary>
	/// The angle runs clockwise from the top in 30° steps around (512, 400); for example, i = 3
	/// gives (512 + r, 400). Spots 12 to 14 are on the outer ring at angles 0, 4 and 8.
	/// </summary>
	static Vector3 Ring(int i, float r) { double a = i * Math.PI / 6; return new Vector3(512 + r * (float)Math.Sin(a), 400 + r * (float)Math.Cos(a), 0); }
	static Vector3 Spot(int k) { return k < 12 ? Ring(k, 220) : Ring((k - 12) * 4, 320); }

	FountainPuzzle Fountain()
	{
		FountainPuzzle g = Puzzle<FountainPuzzle>("Fountain");
		g.RotationCenter = P("center", g, 512, 400);
		g.PuzzlePiecesUnordered = new FountainPuzzlePiece[12];
		int m = 0, s = 0;
		for (int i = 0; i < 12; i++)
		{
			FountainPuzzlePiece p = g.PuzzlePiecesUnordered[i] = Sprite("fp" + i, g.transform, Ring(i, 220), 60).AddComponent<FountainPuzzlePiece>();
			char c = "MTMTTMSTMTMT"[i];  // a moon and a star swapped at 4 and 5
			// Moons and stars are numbered in the order they appear, starting from moon1 and
			// star1.
			p.ID = c == 'S' ? puzzle_piece_type.sun : c == 'M' ? puzzle_piece_type.moon1 + m++ : puzzle_piece_type.star1 + s++;
			p.Puzzle = g;
			p.position = i;
			p.Type = E.DRAG;
		}
		g.ExtraSlots = new GameObject[7];
		// Extra slots 0 to 2 sit on the outer ring at spots 12, 13 and 14; slots 3 to 6 sit on the
		// inner ring at angles 0, 4, 8 and 0 again (i % 3 × 4).
		for (int i = 0; i < 7; i++) g.ExtraSlots[i] = Sprite("slot" + i, g.transform, i < 3 ? Spot(12 + i) : Ring(i % 3 * 4, 220), 0);
		return g;
	}

	// drag the piece at spot a a little toward spot b
	void Drag(int a, int b)
	{
		Vector3 f = Spot(a), d = Spot(b) - f;
		// Only a 20-unit drag is made, so the game has to take the direction from the drag, not
		// from where it ends.
		ui.Drag(f, f + d * (20 / d.magnitude));
		Engine.Frames(4);
	}

	[Fact]
	public void Fountain_DragPiecesAroundTheRing()
	{
		FountainPuzzle g = null;
		Open(() => g = Fountain());
		Drag(6, 7);  // the ring is full: the sun cannot move
		Assert.Equal(6, g.PuzzlePiecesUnordered[6].position);
		// The list holds pairs of from and to spots: 14 drags, with NotWon checked just before the
		// last one (i = 26).
		int[] m = { 0, 12, 1, 0, 2, 1, 3, 2, 4, 3, 5, 4, 4, 13, 3, 4, 4, 5, 13, 4, 2, 3, 1, 2, 0, 1, 12, 0 };
		for (int i = 0; i < m.Length; i += 2)
		{
			if (i == 26) NotWon(g);
			Drag(m[i], m[i + 1]);
		}
		Won(g);
	}

	[Fact]
	public void Fountain_ADragNotWestwardAtEightGoesToTheNearerSlot()
	{
		FountainPuzzle g = null;
		Open(() => g = Fountain());
		// Spot 4 goes out to spot 13, and spots 5, 6 and 7 each move back by one, which leaves
		// spot 7 free.
		foreach (int k in new[] { 4, 5, 6, 7 }) Drag(k, k == 4 ? 13 : k - 1);   // the ring's spot 7 is free
		ui.Drag(Spot(8), Spot(8) + new Vector3(10, -20, 0));   // down and to the right: toward 7, away from the eight o'clock slot
		Engine.Frames(4);
		Assert.Equal(7, g.PuzzlePiecesUnordered[8].position);
	}

	GridTrackElement Track(GridTrackGame g, float x, bool h)
	{
		GridTrackElement e = S(h ? "h" : "v", g, x, 384, 40).AddComponent<GridTrackElement>();
		e.Game = g;
		e.Horizontal = h;
		return e;
	}

	GridTrackGame Track()
	{
		GridTrackGame g = Puzzle<GridTrackGame>("GridTrack");
		g.Bounds = Sprite("bounds", g.transform, new Vector3(512, 384, 5), 400);
		g.GameElements = new[] { Track(g, 400, true), Track(g, 500, false) };
		// The horizontal piece wins at (600, 384) and the vertical one at (500, 484).
		g.WinPositions = new[] { P("winH", g, 600, 384), P("winV", g, 500, 484) };
		return g;
	}

	void Slide(Component c, float x, float y)
	{
		Vector3 f = c.transform.position, to = new Vector3(x, y, 0);
		ui.Pointer(E.PRESS, f);
		// A first 2-unit drag in the target's direction, then 100 drags at the target, give the
		// piece time to follow before the release.
		ui.Pointer(E.DRAG, f + (to - f) * (2 / (to - f).magnitude));
		for (int i = 0; i < 100; i++) ui.Pointer(E.DRAG, to);
		ui.Pointer(E.RELEASE, to);
		Engine.Frame();
	}

	[Fact]
	public void GridTrack_SlidePiecesAlongTheirTracks()
	{
		GridTrackGame g = null;
		Open(() => g = Track());
		GridTrackElement h = g.GameElements[0], v = g.GameElements[1];
		Slide(h, 600, 384);  // the vertical piece is in the way: stops against it
		// 460 is 500 minus the half-widths of the two 40-unit sprites; the expected stop is 0.05
		// short of that, compared to three decimals.
		Assert.Equal(459.95f, h.transform.position.x, 3);
		NotWon(g);
		Slide(v, 500, 484);
		Slide(h, 600, 384);
		Assert.Equal(new Vector3(600, 384, 0), h.transform.position);
		Won(g);
	}

	LockerboxGame Lockbox()
	{
		LockerboxGame g = Puzzle<LockerboxGame>("Lockerbox");
		g.Elems = new LockboxElement[31];
		for (int i = 0; i < 31; i++)
		{
			// Thirty-one knobs, eight to a row and 100 units apart, all visible at the start.
			GameObject o = S("knob" + i, g, 150 + 100 * (i % 8), 650 - 100 * (i / 8), 80);
			o.AddComponent<ShowHide>().Visible = true;
			(g.Elems[i] = o.AddComponent<LockboxElement>()).Position = i;
		}
		return g;
	}

	[Fact]
	public void Lockerbox_PressKnobsInTheirOrder()
	{
		LockerboxGame g = null;
		Open(() => g = Lockbox());
		LockboxElement[] e = g.Elems;
		Tap(e[18]);
		Tap(e[5]);  // 17 follows 18: all spring back
		Engine.Frames(3);
		Assert.False(e[18].IsDown());
		foreach (int k in new[] { 18, 17, 13, 14, 1, 7, 10, 24, 20, 0, 3, 9, 5, 6, 26, 27, 21, 19, 12, 16, 29, 23, 25, 11, 8, 28, 30, 4, 2, 22, 15 })
		{
			// Every knob in the solving order must still be visible when its turn comes.
			Assert.True(e[k].GetComponent<ShowHide>().Visible);
			Tap(e[k]);
		}
		Won(g);
	}

	[Fact]
	public void Skip_SolvesEachWhileItsPanelShows()
	{
		MonoBehaviour[] games = null;
		SkipButton skip = null;
		// Set before the scene is built, so each puzzle's panel starts hidden.
		shown = false;
		Open(() =>
		{
			skip = Make("SkipButton").AddComponent<SkipButton>();
			skip.theHotSpot = skip.gameObject.AddComponent<EZSimpleHotSpot>();
			skip.SkipSlider = Make("fill", skip.transform);
			skip.skipReady = Sh("ready", skip);
			games = new MonoBehaviour[] { Bejewelled(), Books(), Runes7(), Slider(), Tiles(), SunMoon(), Birds(), Runes(), Creeps(), Asylum(), Fountain(), Track(), Lockbox() };
		});
		foreach (MonoBehaviour g in games)
		{
			ShowHide panel = g.transform.parent.GetComponent<ShowHide>();
			// skip.Game stays null while no panel is shown and becomes the shown puzzle's object
			// once its panel shows.
			Assert.Null(skip.Game);
			panel.Show();
			Assert.Same(g.gameObject, skip.Game);
			skip.Game.SendMessage("Skip");  // as SkipButton.TapOverride sends it
			Engine.Frames(60, 0.5f);
			Assert.True(Mg(g).bWon, g.name);
			// The panel is hidden again, so skip.Game is expected to be null before the next
			// puzzle.
			panel.Hide();
		}
		Assert.Empty(Engine.errors);
	}
}
