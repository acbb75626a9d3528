// The host: does what the Unity player does for this game. It registers a builder for the `title`
// scene (scenes are not written here), boots `quickLoader` and runs frames. Each typed line is the
// message of the title-screen button of that name, or, while the on-screen keyboard is open, the
// text typed into it. After each line it prints what the screen shows. PlayerPrefs live in
// prefs.txt in the working directory, as a device keeps them. Unity's log goes to stderr.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Program
{
	/// <summary>
	/// A relative path, so prefs.txt is read from and written to the current working directory. It
	/// is loaded once at start and rewritten after every input line.
	/// </summary>
	const string PrefsFile = "prefs.txt";
	/// <summary>
	/// BuildTitle sets this each time the title scene is built. Print reads the profile slots and
	/// the current player through it, and prints neither while it is null.
	/// </summary>
	internal static TitleController title;

	static void Main()
	{
		// Logs go to stderr, so stdout carries only what Print and the no-button notice write.
		Debug.output = Console.Error;
		// Prefs are loaded before any script exists, so values saved by an earlier run are already
		// there when quickLoader wakes and starts.
		PlayerPrefs.LoadFrom(PrefsFile);
		// The first registered name gets build index 0, so "title" is level 0, and any load of it
		// runs BuildTitle.
		Engine.RegisterScene("title", BuildTitle);
		// Build wakes quickLoader (Awake, OnEnable) when the lambda returns. Its Start waits for
		// the first frame.
		Engine.Build(() => new GameObject("quickLoader").AddComponent<quickLoader>());
		// A level load asked for during a frame takes place at that frame's end, so the first
		// report shows whatever scene is in place after these three frames.
		Engine.Frames(3);
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// This is cleared before each line, so Print shows only a message that this line's
			// frames set.
			EtceteraAndroid.shown = null;
			// While the keyboard is open, the raw line, spaces included, is the typed text.
			// Otherwise the trimmed line is taken as a button message.
			if (iPhoneKeyboard.visible) iPhoneKeyboard.Type(line);
			else if (!Press(line.Trim())) Console.WriteLine("(no button sends '" + line.Trim() + "')");
			// Five frames give Update work, deferred destroys and any requested level load time to
			// happen before the report.
			Engine.Frames(5);
			// Prefs are saved after every line, so the file holds the state behind the report that
			// follows, even if input then ends.
			PlayerPrefs.SaveTo(PrefsFile);
			Print();
		}
	}

	// The button's message goes to the object whose script has it.
	internal static bool Press(string message)
	{
		// Objects are scanned in creation order, and only the first one whose script has the
		// method gets the message. The lookup accepts only a method with no parameters, on the
		// script's class or a non-private one it inherits.
		foreach (GameObject go in Engine.Objects())
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				if (mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				{
					// SendMessage reaches every script on that object that has the method, not
					// only the one matched above.
					go.SendMessage(message);
					return true;
				}
		return false;
	}

	static void Print()
	{
		// Only "title" has a builder, so any other level name is marked as having an empty scene.
		Console.WriteLine("== level: " + Application.loadedLevelName + (Application.loadedLevelName == "title" ? "" : " (it has no scene here)"));
		if (title != null)
		{
			List<string> slots = new List<string>();
			// Numbering is 1-based and empty slots are skipped: with text A in slot 0 and B in
			// slot 2, the line reads "1. A  3. B".
			for (int i = 0; i < title.PlayerSlotList.Length; i++)
				if (title.PlayerSlotList[i].Text.Length > 0) slots.Add((i + 1) + ". " + title.PlayerSlotList[i].Text);
			Console.WriteLine("profiles: " + (slots.Count == 0 ? "none" : string.Join("  ", slots)));
			Console.WriteLine("current player: " + title.CurrentPlayer.Text);
		}
		List<string> shown = new List<string>();
		foreach (GameObject go in Engine.Objects())
		{
			ShowHide sh = go.GetComponent<ShowHide>();
			// Only objects that have a ShowHide whose Visible is true are listed, by object name.
			if (sh != null && sh.Visible) shown.Add(go.name);
		}
		Console.WriteLine("showing: " + string.Join(", ", shown));
		if (iPhoneKeyboard.visible) Console.WriteLine("keyboard: open, type a name");
		if (EtceteraAndroid.shown != null) Console.WriteLine(EtceteraAndroid.shown);
	}

	/// <summary>
	/// Each screen is its own object with a ShowHide. Its objGUID is "title/" plus the name, for
	/// example "title/Upsell", so two screens with the same name would share an id.
	/// </summary>
	static ShowHide Screen(string name, bool visible, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		ShowHide sh = go.AddComponent<ShowHide>();
		// BuildTitle runs inside Engine.Build, so this script's Awake is held until the whole
		// scene is made. These fields are therefore set before it wakes.
		sh.Visible = visible;
		sh.Persist = false;
		sh.objGUID = "title/" + name;
		return sh;
	}

	static SpriteTextlLocalized Strings(string name, string en, string fr, string de)
	{
		SpriteTextlLocalized s = new GameObject(name).AddComponent<SpriteTextlLocalized>();
		s.en = en;
		s.fr = fr;
		s.de = de;
		return s;
	}

	static VolumeReader Volume(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<AudioSource>();
		VolumeReader v = go.AddComponent<VolumeReader>();
		// The reader's name is also its object's name, for example "MusicVolume", and the
		// AudioSource sits on that same object.
		v.VolumeName = name;
		return v;
	}

	// The title scene: the objects the title screen's scripts look up or are handed.
	internal static void BuildTitle()
	{
		// The component is added by class name: Engine.FindType searches the loaded assemblies for
		// a Component type called GameSave. If there is none, an error is logged and nothing is
		// added.
		new GameObject("GameSave").AddComponent("GameSave");
		Screen("Upsell", false);
		Strings("Strings_Loader", "Loading...", "Chargement...", "Lädt...");
		Strings("Strings_GameTitle", "Nightmare Adventures", "Nightmare Adventures", "Nightmare Adventures");
		Strings("Strings_TellAFriend", "Try this game!", "Essaie ce jeu !", "Probier dieses Spiel!");

		GameObject scene = new GameObject("sceneController");
		// The controller is kept in the static field so Print can read the slots after this method
		// returns.
		title = scene.AddComponent<TitleController>();
		title.GameVersion = TitleController.Version.Android_Free;
		title.titleController = Screen("titleController", true).gameObject;
		ShowHide loading = Screen("loadingController", false);
		title.loadingController = loading.gameObject;
		LevelLoader loader = loading.gameObject.AddComponent<LevelLoader>();
		// These two are parented to loadingController, so a level load, which destroys only root
		// objects, takes them with it. Being made later, they wake before the LevelLoader.
		loader.TimedCheck = Screen("TimedCheck", false, loading.transform);
		loader.HardCheck = Screen("HardCheck", false, loading.transform);

		// Seven slots and seven highlights are paired by index and named slot00 to slot06 and
		// highlight00 to highlight06.
		title.PlayerSlotList = new SpriteText[7];
		title.playerHighlights = new ShowHide[7];
		for (int i = 0; i < 7; i++)
		{
			title.PlayerSlotList[i] = new GameObject("slot0" + i).AddComponent<SpriteText>();
			title.playerHighlights[i] = Screen("highlight0" + i, false);
		}
		title.CurrentPlayer = new GameObject("CurrentPlayer").AddComponent<SpriteText>();
		title.ProfileCreate = Strings("ProfileCreate", "Please create a profile", "Veuillez créer un profil", "Lege ein neues Profil an");
		title.playerSelectScreen = Screen("playerSelect", false);
		title.ratingButton = Screen("ratingButton", true);
		title.upgradeButton = Screen("upgradeButton", true);
		title.upgradeScreen = Screen("upgradeScreen", false);
		title.splashButtonA = Screen("splashButtonA", true);
		title.splashButtonB = Screen("splashButtonB", true);
		title.splashButtonC = Screen("splashButtonC", true);
		title.splashButtonD = Screen("splashButtonD", true);
		title.cheatX = Screen("cheatX", false);
		title.levelSelectButton = Screen("levelSelectButton", false);
		title.OpenFeintButton = Screen("OpenFeintButton", false);

		// The options menu gets its own object, and each of its two volume readers carries an
		// AudioSource.
		OptionsMenu options = new GameObject("optionsMenu").AddComponent<OptionsMenu>();
		options.MusicVolumeReader = Volume("MusicVolume");
		options.SoundVolumeReader = Volume("SoundVolume");
		options.MusicVolumeIndicator = new GameObject("MusicVolumeIndicator");
		options.SoundVolumeIndicator = new GameObject("SoundVolumeIndicator");
		options.HandidnessCheck = Screen("HandidnessCheck", false);
	}
}
