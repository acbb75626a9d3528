/*
 * Tests of the chapter-4 inventory bar and of scene items. Play opens a chapter with the given
 * starting ids and optional setup. Item, Spot and Shelf build level sprites carrying
 * ScreenToInventory, EZSimpleHotSpot or SceneInventoryHotSpot. Slot, Entry, Ids and Seen read
 * InventoryController.instance and named scene objects, while Drag and Point feed pointer input
 * through UIManager and then run frames. Many tests call Reload and repeat their checks, expecting
 * the inventory and picked-up scene items to stay as they were.
 */
using System;
using UnityEngine;
using Xunit;
using T = Inventory_Items_t;
using E = POINTER_INFO.INPUT_EVENT;

// The inventory of the chapter-4 scene, run by taps, drags and the scene's messages.
public class InventoryJobs : Chapter
{
	void Play(Action content, params T[] start)
	{
		Open(() =>
		{
			// Repeated ids stack: I2's nine starting ids, with pipe given twice, give eight
			// entries and a pipe count of 2.
			inventory.ExistingInventory = start;
			if (content != null) content();
		});
	}

	// a later chapter's rows: the blue candle and the firefly jar
	void Extra()
	{
		// Appends two rows to the chapter's inventory CSV by building a new TextAsset from the old
		// text.
		chapter.ChapterInventoryCSV = new TextAsset("Chapter04_Inventory", chapter.ChapterInventoryCSV.text + "bluecandle,1,BlueCandle,124,\nfirefly,1,FireflyClose_1,201,\n");
		// Enum.Parse throws unless each name matches an Inventory_Items_t member exactly.
		foreach (string n in new[] { "BlueCandle", "FireflyClose_1" }) Icon(n, null, (T)Enum.Parse(typeof(T), n));
	}

	GameObject Item(string name, T inv, Scene_Items_t si, float x, int level = 0)
	{
		// The level index picks the parent; I6 puts its crowbar in level 1.
		GameObject go = Sprite(name, levels[level].transform, new Vector3(x, 400, 0), 50);
		ScreenToInventory s = go.AddComponent<ScreenToInventory>();
		s.Inventory = inv;
		s.SceneItem = si;
		return go;
	}

	EZSimpleHotSpot Spot(string name, Scene_Items_t si, T wants, float x)
	{
		EZSimpleHotSpot h = Sprite(name, levels[0].transform, new Vector3(x, 400, 0), 100).AddComponent<EZSimpleHotSpot>();
		h.scene_item = si;
		h.WantsInventory = wants;
		return h;
	}

	/// <summary>
	/// Requires item at count or more together with state; say picks the message shown when the
	/// check fails, as in I3's "The gas line is not connected.".
	/// </summary>
	static Precondition Need(T item, int count, States_t state, StringAction_t say)
	{
		return new Precondition { Inventory = new InventoryPrecondition { Inventory = item, InventoryCount = count },
			State = new StatePrecondition { State = state, StringAction = say } };
	}

	static Vector3 Pos(string name) { return GameObject.Find(name).transform.position; }
	/// <summary>
	/// Slots are numbered from 1, so Entry(0) sits at Slot(1).
	/// </summary>
	static Vector3 Slot(int n) { return Pos("Inventory/InvSlot" + n); }
	static InvItem Entry(int i) { return InventoryController.instance.Inventory[i]; }
	static T[] Ids() { return InventoryController.instance.Inventory.ConvertAll(i => i.ID).ToArray(); }
	static bool Seen(string name) { return GameObject.Find(name).GetComponent<ShowHide>().Visible; }
	/// <summary>
	/// Sends a single pointer event, then advances one frame.
	/// </summary>
	static void Point(E e, Vector3 at) { UIManager.instance.Pointer(e, at); Engine.Frame(); }

	// a drag whose object (drawn 200 px left of the finger) ends over `at`
	static void Drag(Vector3 from, Vector3 at) { UIManager.instance.Drag(from, at + new Vector3(200, 0, 0)); Engine.Frames(10); }

	[Fact]
	public void I1_PickUp()
	{
		Play(() =>
		{
			Item("scene_crowbar", T.crowbar, Scene_Items_t.scene_crowbar_scene13, 200);
			Item("scene_pipe1", T.pipe, Scene_Items_t.scene_pipe1_scene13, 400);
			Item("scene_pipe2", T.pipe, Scene_Items_t.scene_pipe2_scene13, 600);
		});
		Tap(GameObject.Find("scene_crowbar"));
		// The message shows at once, but the crowbar enters the inventory only after the following
		// frames.
		Assert.Equal("You picked up the crowbar.", Shown);
		Assert.Empty(inventory.Inventory);
		Engine.Frames(13);
		Tap(GameObject.Find("scene_pipe1"));
		Assert.Equal("You found a piece of pipe.", Shown);
		Tap(GameObject.Find("scene_pipe2"));
		Engine.Frames(13);
		// The second pipe stacks onto the first entry rather than adding a new one.
		Assert.Equal(new[] { T.crowbar, T.pipe }, Ids());
		Assert.Equal(2, Entry(1).Count);
		Assert.Equal(Slot(1), Entry(0).Swatch.transform.position);
		// The crowbar's swatch is scaled to 0.75, while the hose in the next test stays at 1.
		Assert.Equal(0.75f, Entry(0).Swatch.transform.localScale.x, 3);
		Reload();
		Assert.Equal(new[] { T.crowbar, T.pipe }, Ids());
		Assert.Equal(2, Entry(1).Count);
		// After Reload the picked-up pipe is still gone from the scene.
		Assert.Null(GameObject.Find("scene_pipe1"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void I1_TapTwiceAndUnscaled()
	{
		Play(() =>
		{
			Item("scene_pipe1", T.pipe, Scene_Items_t.scene_pipe1_scene13, 400);
			Item("scene_hose", T.hose, Scene_Items_t.scene_hose_scene14, 600);
		});
		Tap(GameObject.Find("scene_pipe1"));
		// A second tap on the same item adds nothing: the pipe count stays 1.
		Tap(GameObject.Find("scene_pipe1"));
		Tap(GameObject.Find("scene_hose"));
		Engine.Frames(14);
		Assert.Equal(1, Entry(0).Count);
		Assert.Equal(1f, Entry(1).Swatch.transform.localScale.x);
	}

	[Fact]
	public void I2_Bar()
	{
		Play(null, T.crowbar, T.pipe, T.pipe, T.wrench, T.match, T.hose, T.sandbag, T.waterbottle, T.idcard);
		Assert.Equal(8, inventory.Inventory.Count);
		// The bar shows seven entries, so the eighth starts hidden.
		Assert.False(Entry(7).Swatch.renderer.enabled);
		Assert.True(Seen("RightArrow") && !Seen("LeftArrow"));
		// ScrollLeft at the start is expected to do nothing, since a single ScrollRight afterwards
		// shifts the bar by exactly one slot.
		inventory.SendMessage("ScrollLeft");
		inventory.SendMessage("ScrollRight");
		Assert.False(Entry(0).Swatch.renderer.enabled);
		Assert.Equal(Slot(7), Entry(7).Swatch.transform.position);
		Assert.True(Seen("LeftArrow") && !Seen("RightArrow"));
		inventory.SendMessage("ScrollLeft");
		Assert.True(Entry(0).Swatch.renderer.enabled);
		Assert.Equal(Slot(1), Entry(0).Swatch.transform.position);
		// Toggling shows both menus and moves the bar from y 40 to 43.5 over 5 frames; a second
		// toggle undoes this.
		inventory.SendMessage("ShowHideInventory");
		Engine.Frames(5);
		Assert.True(Seen("menuStory") && Seen("menuCamera"));
		Assert.Equal(43.5f, Pos("Inventory").y, 3);
		inventory.SendMessage("ShowHideInventory");
		Engine.Frames(5);
		Assert.False(Seen("menuStory") || Seen("menuCamera"));
		Assert.Equal(40f, Pos("Inventory").y, 3);
		Reload();
		Assert.Equal(8, Ids().Length);
		Assert.Equal(2, InventoryController.instance.GetInventoryItemCount(T.pipe));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void I3_Use()
	{
		Play(() => Spot("irondoor", Scene_Items_t.irondoor_scene13, T.crowbar, 600).InvDropAction.AddState.State = States_t.CH4L13_DOORPUZZLESOLVED,
			T.crowbar, T.wrench);
		Drag(Slot(2), Pos("irondoor"));
		// A wrong item gives the door's refusal, and the wrench returns to slot 2 at scale 0.75.
		Assert.Equal("The wrench does not fit anything on this door.", Shown);
		Assert.Equal(Slot(2), Entry(1).Swatch.transform.position);
		Assert.Equal(0.75f, Entry(1).Swatch.transform.localScale.x, 3);
		// A drop on empty space also sends the swatch back.
		Drag(Slot(2), new Vector3(300, 650, 0));
		Assert.Equal(Slot(2), Entry(1).Swatch.transform.position);
		Drag(Slot(1), Pos("irondoor"));
		Assert.Equal("With a loud creak, the crowbar forces the door open.", Shown);
		Assert.True(chapter.HasState(States_t.CH4L13_DOORPUZZLESOLVED));
		// The crowbar is used up, and the wrench moves up to slot 1.
		Assert.Equal(new[] { T.wrench }, Ids());
		Assert.Equal(Slot(1), Entry(0).Swatch.transform.position);
		Assert.Empty(Engine.errors);
	}

	// the hot spot wants two pieces, and only once the gas is on; the rest stays, saved
	[Fact]
	public void I3_NeededCountWhenReady()
	{
		// Both preconditions must hold: two pipes, and the gas state, whose cond1 message appears
		// when it is missing.
		Play(() => Spot("generator", Scene_Items_t.generator_scene13, T.pipe, 600).WantsInventoryWhen.RequiredALL = new[] {
				Need(T.pipe, 2, States_t.NONE, StringAction_t.NONE), Need(T.NONE, 0, States_t.CH4L14_GASENABLED, StringAction_t.cond1) },
			T.pipe, T.pipe, T.pipe);
		Drag(Slot(1), Pos("generator"));
		Assert.Equal("The gas line is not connected.", Shown);
		// A refused drop keeps all 3 pipes.
		Assert.Equal(3, Entry(0).Count);
		chapter.AddState(States_t.CH4L14_GASENABLED);
		Drag(Slot(1), Pos("generator"));
		// A successful drop takes 2 of the 3 pipes, and the one left survives Reload.
		Assert.Equal(1, Entry(0).Count);
		Assert.Equal(0.75f, Entry(0).Swatch.transform.localScale.x, 3);
		Reload();
		Assert.Equal(1, Entry(0).Count);
	}

	SceneInventoryHotSpot Shelf(string name, float x, ScreenInventoryProxy show)
	{
		SceneInventoryHotSpot h = Sprite(name, levels[0].transform, new Vector3(x, 400, 0), 100).AddComponent<SceneInventoryHotSpot>();
		h.siType = SceneInventoryHotSpot.TYPE.TapBackAndDragger;
		// Drag input lets the shelf both take a dropped item and hand it back on a tap.
		h.Type = E.DRAG;
		h.Displays = new[] { show };
		return h;
	}

	[Fact]
	public void I4_SceneSlots()
	{
		SceneInventoryHotSpot a = null, b = null;
		Play(() =>
		{
			ScreenInventoryProxy p = new ScreenInventoryProxy { SceneGameObject = Make("crowbar_display", levels[0].transform), Inventory = T.crowbar };
			p.SceneGameObject.AddComponent<Renderer>();
			a = Shelf("shelfA", 400, p);
			b = Shelf("shelfB", 700, p);
			// Shelf B accepts only the crowbar, so the test expects the wrench to be refused
			// there.
			b.ItemsList = new[] { T.crowbar };
		}, T.crowbar, T.wrench);
		Drag(Slot(1), Pos("shelfA"));
		Assert.Equal(T.crowbar, a.CurrentItem);
		Assert.NotNull(a.DisplayObject);
		Assert.Equal(new[] { T.wrench }, Ids());
		// Tapping the shelf returns the crowbar to the end of the inventory and removes its
		// display.
		Tap(a.gameObject);
		Engine.Frames(14);
		Assert.Null(a.DisplayObject);
		Assert.Equal(new[] { T.wrench, T.crowbar }, Ids());
		Drag(Slot(1), Pos("shelfB"));
		Assert.Equal(T.NONE, b.CurrentItem);
		Assert.Equal(2, Ids().Length);
		Drag(Slot(2), Pos("shelfA"));
		Vector3 from = Pos("shelfA"), to = Pos("shelfB") + new Vector3(200, 0, 0);
		// A manual drag from shelf A to shelf B (a press, four 10 px moves, a move over B with the
		// 200 px offset, then a release) moves the crowbar between shelves without it entering the
		// inventory.
		Point(E.PRESS, from);
		for (int i = 1; i <= 4; i++) Point(E.DRAG, from + new Vector3(10 * i, 0, 0));
		Point(E.DRAG, to);
		Point(E.RELEASE_OFF, to);
		Assert.Equal(T.NONE, a.CurrentItem);
		Assert.Equal(T.crowbar, b.CurrentItem);
		// Once disabled, shelf B ignores the tap and keeps the crowbar.
		b.Disable();
		Tap(b.gameObject);
		Engine.Frames(14);
		Assert.Equal(T.crowbar, b.CurrentItem);
		Assert.Equal(new[] { T.wrench }, Ids());
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Records the DraggingParams that the Dragger passes to OnDropped.
	/// </summary>
	class Heard : MonoBehaviour { internal DraggingParams got; void OnDropped(DraggingParams p) { got = p; } }

	[Fact]
	public void I5_Dragger()
	{
		Heard heard = null;
		Open(() =>
		{
			GameObject valve = Sprite("valve", levels[0].transform, new Vector3(300, 400, 0), 60);
			Dragger d = valve.AddComponent<Dragger>();
			EZSimpleHotSpot grab = valve.AddComponent<EZSimpleHotSpot>();
			grab.Type = E.PRESS;
			grab.ActionsOnClick.reflectTo = d;
			grab.ActionsOnClick.methodName = "StartDrag";
			GameObject pipe = Sprite("pipeend", levels[0].transform, new Vector3(700, 400, 0), 100);
			SnappingHotSpot snap = pipe.AddComponent<SnappingHotSpot>();
			snap.SnapTo = Make("snappoint", pipe.transform);
			snap.SnapTo.transform.position = new Vector3(720, 410, -1);
			snap.ActionOnDrop.AddState.State = States_t.CH4L13_VALVEACTIVATED;
			GameObject bucket = Sprite("bucket", levels[0].transform, new Vector3(500, 600, 0), 100);
			bucket.GetComponent<BoxCollider>().center = new Vector3(0, 80, 0);   // its box stands above it, round the handle
			d.HotSpots = new[] { pipe, bucket };
			d.NotifyObj = Make("notified");
			heard = d.NotifyObj.AddComponent<Heard>();
			d.MethodName = "OnDropped";
		});
		// A drop on no hotspot sends the valve back to its start.
		Drag(Pos("valve"), new Vector3(300, 700, 0));
		Assert.Equal(new Vector3(300, 400, 0), Pos("valve"));
		// Bucket y 600 plus 100 gives 700, inside the box raised to centre 680; the notify object
		// hears the bucket, and the valve stays where it was dropped.
		Drag(Pos("valve"), Pos("bucket") + new Vector3(0, 100, 0));
		Assert.Equal("bucket", heard.got.droppedOn.name);
		Assert.Equal(new Vector2(500, 700), (Vector2)Pos("valve"));
		// The snapping hotspot moves the valve to its snap point and adds the valve state.
		Drag(Pos("valve"), Pos("pipeend"));
		Assert.Equal(new Vector3(720, 410, -1), Pos("valve"));
		Assert.True(chapter.HasState(States_t.CH4L13_VALVEACTIVATED));
		// After snapping, a further drag leaves the valve at the snap point.
		Drag(Pos("valve"), Pos("bucket"));
		Assert.Equal(new Vector3(720, 410, -1), Pos("valve"));
		Assert.Empty(Engine.errors);
	}

	// the door uses the crowbar without keeping it (bConsumeInv); the remover takes it, and the scene's other one, after its wait
	[Fact]
	public void I6_RemoveAfterWait()
	{
		Play(() =>
		{
			Item("scene_crowbar", T.crowbar, Scene_Items_t.scene_crowbar_scene13, 200, 1);
			RemoveItemFromInventory r = Make("remover").AddComponent<RemoveItemFromInventory>();
			r.InventoryItem = T.crowbar;
			r.waitTime = 2;
			EZSimpleHotSpot door = Spot("irondoor", Scene_Items_t.irondoor_scene13, T.crowbar, 600);
			door.bConsumeInv = true;
			door.InvDropAction.reflectTo = r;
			door.InvDropAction.methodName = "onRemoveInventory";
		}, T.crowbar);
		Drag(Slot(1), Pos("irondoor"));
		// Right after the drop the crowbar is still in slot 1; after 12 frames it is gone, and
		// after Reload the level-1 crowbar is gone from the scene as well.
		Assert.Equal(Slot(1), Entry(0).Swatch.transform.position);
		Engine.Frames(12);
		Assert.Empty(Ids());
		Reload();
		Assert.Empty(Ids());
		Assert.Null(GameObject.Find("scene_crowbar"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void I6_BlueCandleCheck()
	{
		Play(() =>
		{
			Extra();
			BlueCandleCheck c = Make("candlecheck").AddComponent<BlueCandleCheck>();
			c.neededState.RequiredALL = new[] { Need(T.NONE, 0, States_t.CH4L16_BURNERON, StringAction_t.NONE) };
			c.blueCandleINV = T.BlueCandle;
			c.invObj = GameObject.Find("BlueCandle");
			c.sceneCandle = Sprite("scene_candle", levels[0].transform, new Vector3(300, 300, 0), 40);
		});
		// Without the burner state there is no candle in the inventory; after the state is added
		// and the scene reloaded, the candle is in the inventory and the scene candle is gone.
		Assert.Empty(Ids());
		Assert.NotNull(GameObject.Find("scene_candle"));
		chapter.AddState(States_t.CH4L16_BURNERON);
		Reload();
		Assert.Equal(new[] { T.BlueCandle }, Ids());
		Assert.Null(GameObject.Find("scene_candle"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void I6_FireFlyIntoJar()
	{
		Play(() =>
		{
			Extra();
			EZSimpleHotSpot jar = Spot("jar", Scene_Items_t.NONE, T.NONE, 700);
			// The jar's tap calls CollectFireFlyInJar on a FireFly2 added to the firefly item; the
			// test expects the firefly in the inventory, still there after Reload, and gone from
			// the scene.
			jar.ActionsOnClick.reflectTo = Item("firefly", T.FireflyClose_1, Scene_Items_t.NONE, 300).AddComponent<FireFly2>();
			jar.ActionsOnClick.methodName = "CollectFireFlyInJar";
		});
		Tap(GameObject.Find("jar"));
		Engine.Frames(14);
		Assert.Equal(new[] { T.FireflyClose_1 }, Ids());
		Reload();
		Assert.Equal(new[] { T.FireflyClose_1 }, Ids());
		Assert.Null(GameObject.Find("firefly"));
		Assert.Empty(Engine.errors);
	}
}
