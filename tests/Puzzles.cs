using System;
using System.Reflection;
using UnityEngine;
using Assert = Xunit.Assert;

// Set-up shared by the item-placing and button mini-game tests: the chapter scene whose inventory icons hold
// their InventoryItem as the scenes' icon objects do (with icons for other chapters' puzzle items),
// the skip button, a main camera that plays sounds, and the puzzle's panel under the first level.
public abstract class Puzzles : Chapter
{
	protected const States_t WON = States_t.CH4L14_GRATEPUZZLEWIN;
	const string Extra = "\nbluecandle,1,bluecandle,124,\nredcandle,1,redcandle,125,\nwhitelens,1,whitelens,200,\nfirefly,2,firefly,201,\nticket,1,ticket,203,";
	protected Transform board;
	GameObject skipButton;

	protected void OpenPuzzle(Action content, params Inventory_Items_t[] held) { OpenPuzzle(content, 3, held); }

	protected void OpenPuzzle(Action content, int levelCount, params Inventory_Items_t[] held)
	{
		Open(() =>
		{
			Transform icons = GameObject.Find("InventoryIcons").transform;
			foreach (string row in Extra.Substring(1).Split('\n'))
			{
				string[] f = row.Split(',');
				Icon(f[0], icons, (Inventory_Items_t)int.Parse(f[3]));
			}
			chapter.ChapterInventoryCSV = new TextAsset("Puzzles_Inventory", chapter.ChapterInventoryCSV.text.TrimEnd() + Extra);
			inventory.ExistingInventory = held;
			skipButton = Sprite("SkipButton", null, new Vector3(980, 700, 0), 40);
			SkipButton skip = skipButton.AddComponent<SkipButton>();
			skip.theHotSpot = skipButton.AddComponent<EZSimpleHotSpot>();
			skip.SkipSlider = Make("SkipSlider");
			skip.skipReady = Panel("SkipReady", null, false);
			board = Panel("puzzle", levels[0].transform, true).transform;
			content();
		}, levelCount);
	}

	// the player drags the item of inventory slot `slot` (1..7) onto `target`
	protected void Drop(int slot, Component target)
	{
		Vector3 to = target.transform.position - new Vector3(inventory.GetXOffset(), 0, 0);
		UIManager.instance.Drag(GameObject.Find("Inventory/InvSlot" + slot).transform.position, to);
		Engine.Frames(15);
	}

	// the player drags a piece of the puzzle so that it lands on `to` (the drag keeps the finger offset):
	// the first move a few pixels off the piece, then to the place, released there
	protected void Move(Component piece, Vector3 to)
	{
		Vector3 from = piece.transform.position;
		to -= new Vector3(inventory.GetXOffset(), 0, 0);
		UIManager.instance.Pointer(POINTER_INFO.INPUT_EVENT.PRESS, from);
		UIManager.instance.Pointer(POINTER_INFO.INPUT_EVENT.DRAG, from + new Vector3(5, 0, 0));
		UIManager.instance.Pointer(POINTER_INFO.INPUT_EVENT.DRAG, to);
		UIManager.instance.Pointer(POINTER_INFO.INPUT_EVENT.RELEASE_OFF, to);
		Engine.Frames(10);
	}

	protected void Tap(Component c) { Tap(c.gameObject); }

	// the puzzle on the panel, its MiniGame won and its win action run (it adds WON)
	protected bool Won()
	{
		foreach (MonoBehaviour m in board.gameObject.GetComponents<MonoBehaviour>())
		{
			FieldInfo f = m.GetType().GetField("Game");
			if (f != null && f.FieldType == typeof(MiniGame)) return ((MiniGame)f.GetValue(m)).bWon && Has(WON);
		}
		throw new InvalidOperationException("no mini-game on the panel");
	}

	// won without a script error, and still won after the scene loads again
	protected void Saved()
	{
		Assert.True(Won());
		Assert.Empty(Engine.errors);
		Reload();
		Assert.True(Won());
	}

	// the puzzle's panel shows: the skip button got it; its full press (cheats fill it at once) skips it
	protected void SkipIt()
	{
		Assert.Same(board.gameObject, skipButton.GetComponent<SkipButton>().Game);
		PlayerPrefs.SetInt("cheats_on", 1);
		Tap(skipButton);
		Engine.Frames(40);
	}

	// a button's or slot's action: send `method` to `to`, as the scene sets its ActionOnHelper
	protected static void Send(ActionOnHelper a, MonoBehaviour to, string method)
	{
		a.reflectTo = to;
		a.methodName = method;
	}

	protected static ShowHide Shown(GameObject go) { ShowHide sh = Guid(go.AddComponent<ShowHide>(), go.name); sh.Visible = true; return sh; }
	protected static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	protected static bool Has(States_t s) { return ChapterData.instance.HasState(s); }
}
