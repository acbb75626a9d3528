using System;
using UnityEngine;

// A chapter-4 scene as the game's chapter scenes hold it: GameSave, ChapterData with the shipped
// CSVs, the pause menu, the inventory icons the CSV names (with their InventoryItem), HeadsUpText, UIManager, the cameras
// (1 world unit = 1 screen pixel), the inventory bar, LevelMgr with its levels and the LevelFader.
// Registered as "chapter_04", so Reload() loads it again as the game would. Each object gets a
// stable objGUID, as a scene file keeps it.
public abstract class Chapter : Scene
{
	protected ChapterData chapter;
	internal GameSave save;
	protected InventoryController inventory;
	protected LevelFader fader;
	protected SpriteText hud;
	protected UIManager ui;
	protected GameObject[] levels;
	/// <summary>
	/// These must be Inventory_Items_t names; Enum.Parse below throws on any other.
	/// </summary>
	protected static readonly string[] Icons = { "crowbar", "pipe", "wrench", "match", "hose", "sandbag", "waterbottle", "idcard" };

	// content: what the test's part of the scene holds, built with the rest
	protected void Open(Action content = null, int levelCount = 3)
	{
		// Registered, not built: the builder runs on every load, so Reload rebuilds the whole
		// scene, content included.
		Engine.RegisterScene("chapter_04", () =>
		{
			save = (GameSave)Make("GameSave").AddComponent("GameSave");
			save.ChapterName = "chapter_04";
			chapter = Make("ChapterData").AddComponent<ChapterData>();
			chapter.ChapterStringsCSV = (TextAsset)Resources.Load("Chapter04", typeof(TextAsset));
			chapter.ChapterInventoryCSV = (TextAsset)Resources.Load("Chapter04_Inventory", typeof(TextAsset));
			Panel("focus_Menu", null, false);
			GameObject icons = Make("InventoryIcons");
			foreach (string icon in Icons) Icon(icon, icons.transform, (Inventory_Items_t)Enum.Parse(typeof(Inventory_Items_t), icon));
			GameObject text = Make("HeadsUpText");
			hud = text.AddComponent<SpriteText>();
			text.AddComponent<HeadsUpText>();
			ui = Make("UIManager").AddComponent<UIManager>();
			Camera("Main Camera");
			Camera("UICamera");
			BuildInventory();
			GameObject mgr = Make("LevelMgr");
			levels = new GameObject[levelCount];
			for (int i = 0; i < levelCount; i++) levels[i] = Panel("level" + i, mgr.transform, false).gameObject;
			// Covers the 1024x768 screen from its centre, at z -5, so when active Hit picks it
			// over anything at z 0 behind it.
			GameObject fade = Sprite("LevelFader", null, new Vector3(512, 384, -5), 1024);
			Guid(fade.AddComponent<ShowHide>(), "LevelFader");
			GroupFader gf = fade.AddComponent<GroupFader>();
			gf.Duration = 0.5f;
			gf.FadeInCompletionMethod = "LevelFader_FadeInCompletion";
			gf.FadeOutCompletionMethod = "LevelFader_FadeOutCompletion";
			fader = fade.AddComponent<LevelFader>();
			fader.levels = levels;
			if (content != null) content();
		});
		Reload();
	}

	protected void Reload()
	{
		Application.LoadLevel("chapter_04");
		// Twelve frames let the end-of-frame load run and the new scene settle before the test
		// looks.
		Engine.Frames(12);
	}

	void BuildInventory()
	{
		GameObject bar = Make("Inventory");
		bar.transform.position = new Vector3(512, 40, 0);
		for (int i = 1; i <= 7; i++)
		{
			GameObject slot = Make("InvSlot" + i, bar.transform);
			// Slots 1..7 sit at x -300..300 in steps of 100 about the bar at 512, so slot 1 is at
			// 212.
			slot.transform.localPosition = new Vector3(-300 + (i - 1) * 100, 0, 0);
			// 80-unit boxes leave 20-unit gaps between neighbouring slots.
			slot.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
			EZSimpleHotSpot hot = slot.AddComponent<EZSimpleHotSpot>();
			// Fires on press, so a drag can begin from a slot.
			hot.Type = POINTER_INFO.INPUT_EVENT.PRESS;
		}
		GameObject count = Make("ItemCountText", bar.transform);
		count.AddComponent<TextMesh>();
		count.AddComponent<Renderer>();
		GameObject go = Make("InventoryController");
		go.AddComponent<AudioSource>();
		inventory = go.AddComponent<InventoryController>();
		inventory.inventoryParticle = Make("InventoryParticle");
		inventory.inventoryParticle.AddComponent<ParticleEmitter>();
		inventory.LeftArrow = Panel("LeftArrow", bar.transform, false);
		inventory.RightArrow = Panel("RightArrow", bar.transform, false);
		Panel("menuStory", null, false);
		Panel("menuCamera", null, false);
		// A second pass, once the controller exists, wires slot i to BeginDragInv i.
		for (int i = 1; i <= 7; i++)
		{
			EZSimpleHotSpot hot = GameObject.Find("Inventory/InvSlot" + i).GetComponent<EZSimpleHotSpot>();
			hot.ActionsOnClick.reflectTo = inventory;
			hot.ActionsOnClick.methodName = "BeginDragInv" + i;
		}
	}

	// an inventory icon: drawn only while it flies or sits in the bar, no collider (taps reach what lies under it)
	protected static GameObject Icon(string name, Transform parent, Inventory_Items_t item)
	{
		GameObject go = Make(name, parent);
		// Parked off screen at x -500, and at z 5 behind sprites at z 0.
		go.transform.position = new Vector3(-500, 0, 5);
		go.AddComponent<Renderer>().meshSize = new Vector3(60, 60, 0);
		go.renderer.enabled = false;
		go.AddComponent<InventoryItem>().Item = item;
		return go;
	}

	static void Camera(string name)
	{
		GameObject go = Make(name);
		go.AddComponent<AudioSource>();
		// Centred on 1024x768 with orthographic size 384, half the height, so one unit is one
		// pixel.
		go.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, -10);
		go.AddComponent<Camera>().orthographicSize = Screen.height / 2;
	}

	// an object the player sees: a renderer of `size` pixels and a box collider as large
	protected static GameObject Sprite(string name, Transform parent, Vector3 position, float size)
	{
		GameObject go = Make(name, parent);
		go.transform.position = position;
		go.AddComponent<Renderer>().meshSize = new Vector3(size, size, 0);
		// Depth 1 only matters little, since Hit reads x and y alone.
		go.AddComponent<BoxCollider>().size = new Vector3(size, size, 1);
		return go;
	}

	protected static ShowHide Panel(string name, Transform parent, bool visible)
	{
		ShowHide sh = Make(name, parent).AddComponent<ShowHide>();
		sh.Visible = visible;
		return Guid(sh, name);
	}

	protected static ShowHide Guid(ShowHide sh, string id)
	{
		// The id comes from the name alone, so it stays the same across every Reload.
		sh.objGUID = "guid-" + id;
		return sh;
	}

	// a tap on the object, through UIManager as a finger gives it
	protected void Tap(GameObject go) { UIManager.instance.Tap(go.transform.position); Engine.Frame(); }
	protected string Shown { get { return HeadsUpText.instance.GetComponent<SpriteText>().Text; } }
}
