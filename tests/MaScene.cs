using System;
using UnityEngine;
using Xunit;

// The scroll, toggle and rotator puzzles as their scenes hold them: the game in its shown focus panel in level 0, its
// pieces in a row (or on rings) inside the panel, hotspot buttons that send the game's messages,
// and the skip button the MiniGame hands the game to.
public abstract class MaScene : Chapter
{
	/// <summary>
	/// ActionOnWin adds Won, and AssertWon reads it.
	/// </summary>
	protected const States_t Won = States_t.CH4L13_XITILEMOVED, Other = States_t.CH4L14_BOLT1REMOVED;
	protected SkipButton skip;
	Transform panel;
	float x;

	protected void OpenMa(Action content)
	{
		Open(() =>
		{
			// Reset on each open so the first piece stands at x 120.
			x = 60;
			GameObject s = Sprite("SkipButton", null, new Vector3(980, 150, -2), 60);
			EZSimpleHotSpot hot = s.AddComponent<EZSimpleHotSpot>();
			skip = s.AddComponent<SkipButton>();
			skip.theHotSpot = hot;
			skip.SkipSlider = Make("SkipSlider", s.transform);
			// SkipReady starts hidden.
			skip.skipReady = Panel("SkipReady", s.transform, false);
			content();
		});
	}

	protected bool shown = true;

	protected T Game<T>() where T : MonoBehaviour
	{
		// a hidden panel stands at the root: a hidden one inside the (hidden at wake) level loses its
		// pieces' collider sizes to the level's memento
		panel = Panel("focus_" + typeof(T).Name, shown ? levels[0].transform : null, shown).transform;
		return Make(typeof(T).Name, panel).AddComponent<T>();
	}

	protected GameObject Piece(string name)
	{
		// Each piece stands 60 px right of the last one, at y 700.
		x += 60;
		return Sprite(name, panel, new Vector3(x, 700, -1), 50);
	}

	protected EZSimpleHotSpot Button(string name, MonoBehaviour to, string method)
	{
		EZSimpleHotSpot h = Piece(name).AddComponent<EZSimpleHotSpot>();
		h.ActionsOnClick.reflectTo = to;
		h.ActionsOnClick.methodName = method;
		return h;
	}

	protected ScrollList Scroller(int at, int steps)
	{
		ScrollList s = Make("scroll", panel).AddComponent<ScrollList>();
		s.ScrollPosition = at;
		s.NumSteps = steps;
		return s;
	}

	// a tile turned by a tap: NumSteps steps of a full turn, looping; tells `to` when it stops
	protected Rotator Rot(int at, int steps, MonoBehaviour to, string method, bool tapped = true)
	{
		GameObject go = Piece("tile");
		Rotator r = go.AddComponent<Rotator>();
		r.NumSteps = steps;
		r.currentStep = at;
		r.Loop = true;
		r.Final = new Vector3(0, 0, 360);
		r.duration = 0.2f;
		r.ActionsAfter.reflectTo = to;
		r.ActionsAfter.methodName = method;
		// Without the tap hot spot, only code turns the tile.
		if (tapped) go.AddComponent<EZSimpleHotSpot>().ActionsOnClick.RotateObjects = new Rotator[] { r };
		return r;
	}

	// a toggle with `images` pictures, tapped to show the next one; tells `to` on each change
	protected MultiStateToggle Toggle(int images, int at, MonoBehaviour to, string method)
	{
		GameObject go = Piece("toggle");
		MultiStateToggle t = go.AddComponent<MultiStateToggle>();
		t.ImageIndex0Based = at;
		t.theImageList = new GameObject[images];
		for (int i = 0; i < images; i++) t.theImageList[i] = Make("image" + i, panel);
		t.ActionOnToggle.reflectTo = to;
		t.ActionOnToggle.methodName = method;
		EZSimpleHotSpot h = go.AddComponent<EZSimpleHotSpot>();
		h.ActionsOnClick.reflectTo = t;
		h.ActionsOnClick.methodName = "ToggleNext";
		return t;
	}

	// four code wheels and the ten keys that fill them in turn; the last one calls `method`
	protected ListOfMultiStateToggles Keypad(MonoBehaviour to, string method)
	{
		ListOfMultiStateToggles list = Make("code", panel).AddComponent<ListOfMultiStateToggles>();
		list.Toggles = new MultiStateToggle[4];
		for (int i = 0; i < 4; i++)
		{
			// Ten pictures, starting at -1; each wheel keeps its picture under its own objGUID.
			list.Toggles[i] = Toggle(10, -1, null, "");
			list.Toggles[i].Persist = true;
			list.Toggles[i].objGUID = "wheel" + i;
		}
		list.ActionOnComplete.reflectTo = to;
		list.ActionOnComplete.methodName = method;
		// The keys start again at x 60, in a row 100 px below the pieces.
		x = 0;
		for (int k = 0; k < 10; k++)
		{
			EZSimpleHotSpot key = Piece("key" + k).AddComponent<EZSimpleHotSpot>();
			key.transform.position += new Vector3(0, -100, 0);
			key.ActionsOnClick.Toggle = list;
			key.ActionsOnClick.TogleIndex = k;
		}
		return list;
	}

	// a chip on a ring of `points` points round the middle, moved three points on by a tap
	protected MoveBezierPath Chip(int points, float radius, int at, MonoBehaviour to, string method)
	{
		GameObject go = Sprite("chip", panel, Vector3.zero, 20);
		MoveBezierPath m = go.AddComponent<MoveBezierPath>();
		m.Pts = new GameObject[points];
		for (int i = 0; i < points; i++)
		{
			// Points are evenly spaced round (512, 350); with 4 points and radius 100, pt1 is at
			// about (512, 450).
			double a = i * 2 * Math.PI / points;
			m.Pts[i] = Make("pt" + i, panel);
			m.Pts[i].transform.position = new Vector3(512 + radius * (float)Math.Cos(a), 350 + radius * (float)Math.Sin(a), -1);
		}
		m.CurrentPt = at;
		m.ActionOnMove.reflectTo = to;
		m.ActionOnMove.methodName = method;
		EZSimpleHotSpot h = go.AddComponent<EZSimpleHotSpot>();
		h.ActionsOnClick.reflectTo = m;
		h.ActionsOnClick.methodName = "BezierStep";
		return m;
	}

	protected static Precondition[] Needs(params States_t[] states)
	{
		// State-only preconditions; the inventory part is left empty.
		return Array.ConvertAll(states, st => new Precondition { Inventory = new InventoryPrecondition(), State = new StatePrecondition { State = st } });
	}

	protected void Taps(params Component[] pieces)
	{
		foreach (Component c in pieces) { Tap(c.gameObject); Engine.Frames(5); }
	}

	// won: the game's MiniGame says so and its ActionOnWin ran (it adds Won)
	protected void AssertWon(Type game, bool won)
	{
		Assert.Empty(Engine.errors);
		// Reads the public field Game by reflection; a type without it fails here.
		MiniGame g = (MiniGame)game.GetField("Game").GetValue(UnityEngine.Object.FindObjectOfType(game));
		Assert.Equal(won, g.bWon);
		Assert.Equal(won, ChapterData.instance.HasState(Won));
	}
}
