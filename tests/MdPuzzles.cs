/*
 * Builds the button and slider mini-games on the shared board and solves each with taps, trying a
 * wrong move before the win. Each builder adds its game to board, and each of them ends in a win
 * action that adds WON. In most of them, a button's click reaches its component and the
 * component's after-action calls the game's check method. Tests call Engine.Frames between taps
 * where a scroll or reset must finish first. The Skip theory invokes the builders by name through
 * reflection, so they must stay private instance methods named as in its data.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// The button and slider mini-games, solved with taps on their buttons.
public class MdPuzzles : Puzzles
{
	/// <summary>
	/// The winning face of each of the sixteen sliders, in rows of four; the Soduku test taps
	/// slider i Sudoku[i] times.
	/// </summary>
	static readonly int[] Sudoku = { 1, 2, 3, 0, 3, 0, 1, 2, 0, 1, 2, 3, 2, 3, 0, 1 };
	/// <summary>
	/// Sixteen letters: the first fifteen are the star's answer, and X, the last, is the bad
	/// letter. Sprite names are the letter plus its index, such as T0 and M3.
	/// </summary>
	const string Letters = "THOMASBLOODWELLX";

	// sliding buttons in rows of four: a tap scrolls one a face on; each frame of its scroll sends `check`
	DungeonDoorButtons[] Sliders(MonoBehaviour game, string check, int n)
	{
		DungeonDoorButtons[] b = new DungeonDoorButtons[n];
		for (int i = 0; i < n; i++)
		{
			// Four to a row, 110 apart: slider 5 is at (310, 490).
			GameObject go = Sprite("slider" + i, board, new Vector3(200 + 110 * (i % 4), 600 - 110 * (i / 4), 0), 100);
			b[i] = go.AddComponent<DungeonDoorButtons>();
			Send(b[i].ActionsAfter, game, check);
			Send(go.AddComponent<EZSimpleHotSpot>().ActionsOnClick, b[i], "ScrollUV");
		}
		return b;
	}

	void Dungeon()
	{
		DungeonDoorPuzzle g = board.gameObject.AddComponent<DungeonDoorPuzzle>();
		g.Buttons = Sliders(g, "CheckDoorPuzzleWin", 3);
		// Slider i wins on face i + 1, which the test reaches with i + 1 taps.
		g.WinSlots = new[] { 1, 2, 3 };
		g.WinAction.AddState.State = WON;
		Rotator door = Sprite("door", board, new Vector3(700, 300, 0), 50).AddComponent<Rotator>();
		door.NumSteps = 4;
		// The second win action turns the door one of its four steps; the test reads currentStep
		// 1.
		g.SecondWinAction.RotateObjects = new[] { door };
	}

	void Soduku()
	{
		SodukuPuzzle g = board.gameObject.AddComponent<SodukuPuzzle>();
		g.Buttons = Sliders(g, "CheckSodukuWin", 16);
		g.WinSlots = Sudoku;
		g.Glows = new ShowHide[4];
		g.SideGlows = new ShowHide[16];
		for (int i = 0; i < 16; i++) g.SideGlows[i] = Panel("side" + i, board, false);
		for (int i = 0; i < 4; i++) g.Glows[i] = Panel("glow" + i, board, false);
		g.WinAction.AddState.State = WON;
	}

	// seven symbols, pressed in the order ButtonOrder gives each; a pressed one hides, its sunk face shows
	void Entrance()
	{
		EntranceDoorPuzzle g = board.gameObject.AddComponent<EntranceDoorPuzzle>();
		g.ButtonOrder = new[] { 2, 1, 5, 0, 3, 4, 6 };
		g.DoorButtons = new EntranceDoorButtons[7];
		for (int i = 0; i < 7; i++)
		{
			GameObject go = Sprite("symbol" + i, board, new Vector3(150 + 100 * i, 400, 0), 80);
			EntranceDoorButtons b = g.DoorButtons[i] = go.AddComponent<EntranceDoorButtons>();
			b.Controller = g;
			b.DepressedButton = Panel("sunk" + i, board, false);
			// Pressing hides the symbol and shows its sunk face; after a wrong order the test
			// finds both undone.
			b.ActionsAfter.HideObjects = new[] { Shown(go) };
			b.ActionsAfter.ShowObjects = new[] { b.DepressedButton };
			Send(b.ActionsAfter, g, "CheckDoorWin");
			Send(go.AddComponent<EZSimpleHotSpot>().ActionsOnClick, b, "ButtonClick");
		}
		g.WinAction.AddState.State = WON;
	}

	// THOMAS BLOOD WELL on the star, and a letter that is not in it
	void Star()
	{
		StarPuzzleScript g = board.gameObject.AddComponent<StarPuzzleScript>();
		g.LettersGroup = Make("letters", board);
		ShowHide[] s = new ShowHide[Letters.Length];
		for (int i = 0; i < s.Length; i++)
		{
			GameObject go = Sprite(Letters[i] + "" + i, g.LettersGroup.transform, new Vector3(80 + 55 * i, 400, 0), 50);
			go.AddComponent<StarPuzzleElement>();
			s[i] = Shown(go);
		}
		// Single letters take their index in Letters: T0, H1, M3, A4, S5, B6, D10, W11, E12; the
		// three Os and the three Ls go into arrays in order.
		g.T = s[0]; g.H = s[1]; g.M = s[3]; g.A = s[4]; g.S = s[5]; g.B = s[6]; g.D = s[10]; g.W = s[11]; g.E = s[12];
		g.O = new[] { s[2], s[8], s[9] };
		g.L = new[] { s[7], s[13], s[14] };
		g.BadLetters = new[] { s[15] };
		g.ActionsOnWin.AddState.State = WON;
	}

	// seven rings of four gems, neighbours sharing gems (list places as the game's Rotate1..7 share them);
	// gem k has colour k % 10; the scene starts one turn of ring 4 away from the solution
	static readonly int[][] Start = { new[] { 0, 1, 2, 3 }, new[] { 4, 5, 6, 7 }, new[] { 8, 2, 9, 10 }, new[] { 3, 6, 11, 12 },
		new[] { 7, 13, 14, 15 }, new[] { 10, 11, 16, 17 }, new[] { 12, 14, 18, 19 } };
	/// <summary>
	/// Rings 3 and 5 keep their Start lists; in the others, gems from neighbouring rings take the
	/// shared places.
	/// </summary>
	static readonly int[][] Solution = { new[] { 0, 1, 2, 11 }, new[] { 4, 5, 3, 7 }, Start[2], new[] { 11, 3, 12, 6 },
		Start[4], new[] { 10, 12, 16, 17 }, new[] { 6, 14, 18, 19 } };

	void Final()
	{
		FinalPuzzleGame g = board.gameObject.AddComponent<FinalPuzzleGame>();
		g._BezPts = Make("bezier", board);
		// Twelve points on a circle of radius 30, 0.5 radians apart, as offsets under the bezier
		// object.
		for (int i = 0; i < 12; i++) Make("pt" + i, g._BezPts.transform).transform.localPosition = new Vector3(30 * (float)System.Math.Cos(i * 0.5f), 30 * (float)System.Math.Sin(i * 0.5f), 0);
		GameObject[] gems = new GameObject[20];
		// Gem k's type is k % 10, so gems 3 and 13 have the same colour.
		for (int k = 0; k < 20; k++) (gems[k] = Make("gem" + k, board)).AddComponent<FinalPuzzleElement>().Type = (FPEType)(k % 10);
		for (int r = 1; r <= 7; r++)
		{
			GameObject center = Sprite("ring" + r, board, new Vector3(100 + 110 * r, 400, 0), 60);
			Send(center.AddComponent<EZSimpleHotSpot>().ActionsOnClick, g, "Rotate" + r);
			GameObject[] list = new GameObject[4];
			FPEType[] win = new FPEType[4];
			for (int j = 0; j < 4; j++)
			{
				list[j] = gems[Start[r - 1][j]];
				// A ring's list holds its Start gems, and its win holds the colours of its
				// Solution gems: ring 1 wins with 0, 1, 2, 1.
				win[j] = (FPEType)(Solution[r - 1][j] % 10);
			}
			// The fields are set by name for rings 1 to 7; a missing field makes GetField return
			// null and SetValue throw.
			typeof(FinalPuzzleGame).GetField("_GemsGroup" + r).SetValue(g, center);
			typeof(FinalPuzzleGame).GetField("_Gems" + r).SetValue(g, list);
			typeof(FinalPuzzleGame).GetField("_WinG" + r).SetValue(g, win);
		}
		g.ActionOnWin.AddState.State = WON;
	}

	// taps a slider and lets its scroll finish
	void Slide(DungeonDoorButtons b, int taps)
	{
		for (int i = 0; i < taps; i++)
		{
			Tap(b);
			// Six frames let each scroll end before the next tap.
			Engine.Frames(6);
		}
	}

	[Fact]
	public void DungeonDoorPuzzle_WinsWithEverySliderOnItsFace_ATapDuringAScrollIsIgnored()
	{
		OpenPuzzle(Dungeon);
		DungeonDoorButtons[] b = board.GetComponent<DungeonDoorPuzzle>().Buttons;
		Tap(b[0]);
		Tap(b[0]);                // still scrolling: no second step
		Engine.Frames(6);
		Assert.Equal(1, b[0].slotValue);
		// One tap shows the texture shifted a quarter, so four faces fill it.
		Assert.Equal(new Vector2(0, 0.25f), b[0].renderer.materials[0].GetTextureOffset("_MainTex"));
		Slide(b[1], 2);
		Assert.False(Won());
		Slide(b[2], 3);
		Assert.Equal(1, Find<Rotator>().currentStep);   // the door turns once
		Saved();
	}

	[Fact]
	public void SodukuPuzzle_WinsWithEverySquareRight_ItsRegionsGlowAsTheyAreDone()
	{
		OpenPuzzle(Soduku);
		SodukuPuzzle g = board.GetComponent<SodukuPuzzle>();
		// Slider 15 is left on face 0, one tap short of its face 1, while the finished regions
		// already glow.
		for (int i = 0; i < 15; i++) Slide(g.Buttons[i], Sudoku[i]);
		Assert.True(g.Glows[0].Visible && g.Glows[1].Visible && g.Glows[2].Visible && g.SideGlows[14].Visible);
		Assert.False(g.Glows[3].Visible);
		Assert.False(Won());
		Slide(g.Buttons[15], 1);
		Assert.True(g.Glows[3].Visible);
		Saved();
	}

	[Fact]
	public void EntranceDoorPuzzle_WinsWithTheSymbolsInOrder_AWrongOrderResetsThem()
	{
		OpenPuzzle(Entrance);
		EntranceDoorPuzzle g = board.GetComponent<EntranceDoorPuzzle>();
		foreach (EntranceDoorButtons b in g.DoorButtons) Tap(b);   // left to right: wrong
		Assert.False(g.DoorButtons[6].GetComponent<ShowHide>().Visible);
		// The frames let the wrong order's reset finish before the checks.
		Engine.Frames(8);
		Assert.False(Won());
		Assert.Equal(0, g.currentIndex);
		Assert.True(g.DoorButtons[6].GetComponent<ShowHide>().Visible);
		Assert.False(g.DoorButtons[6].DepressedButton.Visible);
		// The k-th tap goes to the symbol whose ButtonOrder entry is k, so symbol 3 comes first.
		for (int k = 0; k < 7; k++) Tap(g.DoorButtons[System.Array.IndexOf(g.ButtonOrder, k)]);
		Saved();
	}

	[Fact]
	public void StarPuzzle_WinsWithTheLettersInOrder_ALetterOutOfOrderShowsThemAllAgain()
	{
		OpenPuzzle(Star);
		Tap(GameObject.Find("T0"));
		Tap(GameObject.Find("M3"));   // H and O skipped
		Engine.Frames(3);
		Assert.True(GameObject.Find("T0").GetComponent<ShowHide>().Visible);
		Assert.False(Won());
		// Letters 0 to 14 in order: all but the bad X.
		for (int i = 0; i < 15; i++) Tap(GameObject.Find(Letters[i] + "" + i));
		Saved();
	}

	[Fact]
	public void FinalPuzzle_WinsWhenTheRingsHoldTheirGems()
	{
		OpenPuzzle(Final);
		Tap(GameObject.Find("ring1"));   // a wrong turn
		Assert.False(Won());
		for (int i = 0; i < 3; i++) Tap(GameObject.Find("ring1"));   // turned round to where it was
		Engine.Frames(5);
		Assert.False(Won());
		// One turn of ring 4 reaches Solution, and its gems end up parented to the ring's centre.
		Tap(GameObject.Find("ring4"));
		foreach (GameObject gem in board.GetComponent<FinalPuzzleGame>()._Gems4) Assert.Same(GameObject.Find("ring4").transform, gem.transform.parent);
		Saved();
	}

	[Theory]
	[InlineData("Dungeon")]
	[InlineData("Soduku")]
	[InlineData("Entrance")]
	[InlineData("Star")]
	[InlineData("Final")]
	public void Skip_SolvesTheShownPuzzle(string game)
	{
		OpenPuzzle(() => GetType().GetMethod(game, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null));
		SkipIt();
		Saved();
	}
}
