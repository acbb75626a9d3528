/*
 * Loads one chapter's text and item data from CSV text assets and serves it to gameplay code,
 * which mostly shows it through HeadsUpText. Start fills four stores in order: scene object
 * strings from the chapter CSV, global strings from a localized resource, inventory definitions,
 * and saved states from GameSave. The Show methods look up a scene item's entry and display the
 * matching look, hint, pickup, conditional or item-drop text. AddState and RemoveState change the
 * shared state list, save it, and notify the registered listeners and the current minigame. The
 * inventory, global-string and state readers also guard against or re-run loading when called
 * later.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ChapterData : MonoBehaviour {
	public TextAsset ChapterStringsCSV;
	public TextAsset ChapterInventoryCSV;
	public TextAsset GlobalStringsCSV;

	
	//singleton
	private static ChapterData s_Instance;

	// This defines a static instance property that attempts to find the manager object in the scene and
	// returns it to the caller.
	public static ChapterData instance
	{
		get
		{
			// The object found by FindObjectOfType is cached on the first successful lookup.
			// Outside the editor a missing object just returns null without any log.
			if (s_Instance == null) {
				s_Instance = FindObjectOfType (typeof(ChapterData)) as ChapterData;
				if (s_Instance == null && Application.isEditor) {
					Debug.LogError ("Could not locate a UIManager object. You have to have exactly one UIManager in the scene.");
				}
			}
			return s_Instance;
		}
	}

	public MiniGame m_CurrentMiniGame;

	/// <summary>
	/// Holds one SceneObjectStrings per data row of the chapter CSV, in file order. The Show
	/// methods scan it linearly and act on every entry whose scene_item matches.
	/// </summary>
	public ArrayList m_SceneObjectStrings = new ArrayList();
	public ArrayList m_StateChangeListeners = new ArrayList();
	/// <summary>
	/// Keyed by the GlobalStrings_t value parsed from column 0 of the extra-strings CSV, so each
	/// global string name may appear only once in that file.
	/// </summary>
	public Dictionary<GlobalStrings_t, SceneObjectStrings> m_xtraStrings = new Dictionary<GlobalStrings_t, SceneObjectStrings>();
	/// <summary>
	/// Filled once by ReadInventoryCSV. Its Count doubles as the "already read" flag for that
	/// method and for FindInventoryItem.
	/// </summary>
	public List<InventoryItemDef> m_InvDef = new List<InventoryItemDef>();
	/// <summary>
	/// Set only at the end of ReadExtraStrings. The notify methods also test it, so the current
	/// minigame is updated only after the strings have loaded.
	/// </summary>
	bool bReadXtraStrings;

	// Information panel that pops up when escape key is pressed
	private ShowHide PauseMenu;

	public bool DebugCSVStrings = true;
	/// <summary>
	/// Spreadsheet-style column labels used only when DebugCSVStrings is on. Index i labels CSV
	/// column i, so there are 41 labels, covering columns 0 to 40.
	/// </summary>
	string[] ColumnDebug = {"A","B","C","D","E","F","G","H","I","J","K","L","M","N","O","P","Q","R","S","T","U","V","W","X","Y","Z","AA",
						"BB","CC","DD","EE","FF","GG","HH","II","JJ","KK","LL","MM","NN","OO"
	};
	
	// Use this for initialization
	void Start () {
		// The chapter CSV must be read before anything calls the Show methods, because they only
		// search m_SceneObjectStrings.
		ReadCSV();
		ReadExtraStrings();
		ReadInventoryCSV();
		ReadStates();

		// For displaying menu when pausing
		GameObject g = GameObject.Find("focus_Menu");
		PauseMenu= (ShowHide)g.GetComponent(typeof(ShowHide));
	}
	
	// For displaying menu when pausing
	void Update() {
		// GetKey stays true on every frame while escape is held, so Show is called once per frame
		// for as long as the key is down.
		if(Input.GetKey("escape")) {
			Debug.Log ("Hi escaoe key!");
			PauseMenu.Show(true, true);
		}

	}
	public List<States_t> m_states = new List<States_t>();
	bool bStatesRead;
	void ReadStates()
	{
		// The flag is set even when GameSave.instance is missing, so saved states are never read
		// later in that case.
		if ( ! bStatesRead)
		{
			if(GameSave.instance != null) 
			{
				int[] statesRead = GameSave.instance.ReadStates();
				if(statesRead != null)
				{
					// Saved states are stored as integers and cast back to the enum in the saved
					// order, without checking for duplicates.
					for(int i = 0; i < statesRead.Length; i ++)
					{
						States_t state = (States_t)statesRead[i];
						m_states.Add(state);
					}
				}
			}
			bStatesRead = true;
		}
	}

	public void SetCurrentMiniGame(MiniGame mg)
	{
		Debug.Log ("SetCurrent Minigame");
		m_CurrentMiniGame = mg;
	}

	public void RegisterStateListener(ActionOnStateChange theListener)
	{
		m_StateChangeListeners.Add(theListener);
	}

	void ReadInventoryCSV()
	{
		// The list is only rebuilt when empty, so calling this again after Start does nothing.
		if (m_InvDef.Count != 0) {
			return;
		}

		StringReader reader = new StringReader(ChapterInventoryCSV.text);
		string line = string.Empty;
		int lineNum = 0;

		while((line = reader.ReadLine()) != null) {
			if (lineNum != 0) {
				ArrayList items = CSVParser.ParseLine(line);
				
				if (items.Count >= 4) {
					//Actual numbers
					Inventory_Items_t id = (Inventory_Items_t)Convert.ToInt32((string)items[3]);
					// Rows whose id maps to NONE are dropped entirely.
					if (id != Inventory_Items_t.NONE) 
					{
						InventoryItemDef inv = new InventoryItemDef();
						inv.item = id;

						string sField = (string)items[1];
						inv.count = Convert.ToInt32(sField);
						sField = (string)items[2];
						inv.gameObject = GameObject.Find(sField);

						// Don't have to add - defaults to true...
						if(items.Count > 4) 
						{
							sField = (string)items[4];
							if(sField.Length>0) {
								// Any nonzero number clears nothing and sets scaled to true; only
								// "0" sets it to false. An empty cell leaves the default
								// untouched.
								inv.scaled = (Convert.ToInt32((string)items[4]) == 0) ? false : true;
							}
						}
						m_InvDef.Add(inv);
						if (inv.gameObject == null) {
							Debug.Log ("Inventory CSV: Can't Find game object for " + inv.item + " /input name: '" + sField + "'");
						}
					}
				}
			}
			lineNum++;	
		}
	}

	/// <summary>
	/// If the list is empty, it is loaded first. The search then returns the first definition whose
	/// item equals id, or null if none does.
	/// </summary>
	public InventoryItemDef FindInventoryItem(int id) {
		if (m_InvDef.Count == 0) {
			ReadInventoryCSV();
		}

		foreach (InventoryItemDef invdef in m_InvDef) {
			if ((int)invdef.item == id) {
				return  invdef;
			}
		}

		Debug.Log ("Can't find item " + id);
		return null;
	}

	void ReadExtraStrings()
	{
		if(bReadXtraStrings) return;

		// The German and French variants are loaded from Resources by a fixed name. The chosen
		// asset must exist, because its text is read straight away.
		if(Utils.IsGerman()) {
			GlobalStringsCSV = (TextAsset)Resources.Load("de_ExtraStrings", typeof(TextAsset));
		} else if(Utils.IsFrench()) {
			GlobalStringsCSV = (TextAsset)Resources.Load("fr_ExtraStrings", typeof(TextAsset));
		} else {
			GlobalStringsCSV = (TextAsset)Resources.Load("ExtraStrings", typeof(TextAsset));
		}

		StringReader reader = new StringReader(GlobalStringsCSV.text);
		string line = string.Empty;
		ArrayList header = null;
		while((line = reader.ReadLine()) != null) {
			// The first line is kept as the header but is not used otherwise.
			if (header == null) {
				header = CSVParser.ParseLine(line); 
			} else {
				ArrayList items = CSVParser.ParseLine(line); 
				if (items.Count >= 2) {
					SceneObjectStrings obj = new SceneObjectStrings();
					obj.objectName = (string)items[0];
					// Column 0 must be the exact name of a GlobalStrings_t member, or Enum.Parse
					// throws.
					GlobalStrings_t global = (GlobalStrings_t)(int)Enum.Parse(typeof(GlobalStrings_t), obj.objectName);
					obj.AddHint((string)items[1]);
					if(items.Count > 2) {
						obj.AddHint((string)items[2]);
					}
					if(items.Count > 3) {
						obj.AddHint((string)items[3]);
					}
					if(items.Count > 4) {
						obj.AddHint((string)items[4]);
					}
					// Empty conditional cells are skipped here, so later cells move down. For
					// example, cond cells "", "Open" give cond[0] = "Open". This differs from
					// ReadCSV, which keeps empty cells in place.
					for(int i = 5; i < items.Count; i ++) 
					{
						string cond = (string)items[i];
						if(cond.Length>0) 
						{
							obj.AddConditional(cond);
						}
					}
					//then update state map
					m_xtraStrings.Add(global, obj); //add to the array
				}
			}
		}
		bReadXtraStrings = true;
	}

	void ReadCSV()
	{
		//We are going to search for the columns of Clickonce,look, lookonceagain, scene_item, inventory_item
		//cond0..cond5
		ArrayList headerList = new ArrayList();

		// Builds one header entry per name in the two All* enums. The parsed int value is reused
		// as the matching Inventory_Items_t or Scene_Items_t. Every entry starts at pos -1,
		// meaning it has no column yet.
		string[] names = Enum.GetNames(typeof(AllInventory_Items_t));
		foreach (string name in names) {
			Inventory_Items_t inv = (Inventory_Items_t)(int)Enum.Parse (typeof(AllInventory_Items_t), name);

			Scene_Items_t scene = Scene_Items_t.NONE; //zero
			CSVHeaderItem hdr = new CSVHeaderItem(name, inv, scene, -1);
			headerList.Add(hdr);
		}

		string[] scene_names = Enum.GetNames(typeof(AllScene_Items_t));
		foreach (string name in scene_names) {
			Scene_Items_t scene = (Scene_Items_t)(int)Enum.Parse (typeof(AllScene_Items_t), name);
			
			Inventory_Items_t inv = Inventory_Items_t.NONE; //zero
			CSVHeaderItem hdr = new CSVHeaderItem(name, inv, scene, -1);
			headerList.Add(hdr);
		}



		int linNum= 0;
		TextAsset localTextAsset = GetLocalizedTextAsset();
		StringReader reader = new StringReader(localTextAsset.text);
		string line= string.Empty;
		ArrayList headerStrings = null;
		int findCol = -1;
		int lookCol = -1;
		int lookAgainCol = -1;
		int pickupCol = -1;
		int Cond0Col = -1;

		while((line = reader.ReadLine()) != null) {
			if (headerStrings == null) {
				headerStrings = CSVParser.ParseLine(line); 
				int pos = 0;
				foreach(string str in headerStrings)
				{
					//See if there is an scene or inventory enum object that matches with this name
					foreach(CSVHeaderItem hdr in headerList)
					{
						// Header names match enum names case-insensitively. If a name appears in
						// several columns, the last one wins.
						if(  string.Compare(hdr.sName, str, true) == 0) //compare ignoring case
						{
							hdr.pos = pos;   
						}
					}

					if(string.Compare("find", str, true) == 0)
						findCol = pos;
					else if(string.Compare("look", str, true) == 0)
						lookCol = pos;
					else if(string.Compare("lookagain", str, true) == 0)
						lookAgainCol = pos;
					else if(string.Compare("pickup", str, true) == 0)
						pickupCol = pos;
					else if(string.Compare("cond0", str, true) == 0)
						Cond0Col = pos;
					pos ++;
				}
				if(findCol == -1)
					Debug.Log ("CSV No 'find' header?");
				if(lookCol == -1)
					Debug.Log ("CSV No 'look' header?");
				if(lookAgainCol == -1)
					Debug.Log ("CSV No 'lookagain' header?");
				if(pickupCol == -1)
					Debug.Log ("CSV No 'pickup' header?");
				linNum ++;
			} else  {
				// Lines of length 0 or 1 are treated as blank and skipped.
				if(line.Length > 1)  // whitespace will probably count as 1...
				{
					ArrayList items = CSVParser.ParseLine(line); 
					
					//replace the "X" with text for debugging;
					for(int i = 0; i < items.Count; i ++) 
					{
						// Cells holding "X" or "0" are placeholders. With DebugCSVStrings on, a
						// cell at column 2 of the first data row becomes "C2". The line counter is
						// 2 there, because the header row increments it twice. Past column 40 the
						// cell keeps its text and only gains the number, as in "X2".
						if((string)items[i]=="X" || (string)items[i]=="0") 
						{
							if(DebugCSVStrings)
							{
								if(ColumnDebug.Length > i)
								{
									items[i]=ColumnDebug[i];
								}
								items[i]= (string)(items[i]) + linNum.ToString();
								
							}  else {
								items[i]=string.Empty;
							}
						}
					}
					if(items.Count > 2) 
					{
						
						SceneObjectStrings obj = new SceneObjectStrings();
						obj.objectName = (string)items[0];
						if(items.Count > lookCol)
							obj.clickOnce = (string)items[lookCol];
						
						if(items.Count > lookAgainCol)
							obj.clickTwice = (string)items[lookAgainCol];

						// now the hints.
						for(int i = findCol; i < lookCol; i ++) {
							if(items.Count > i) {
								obj.AddHint((string)items[i]);
							}
						}
						
						//now the pickup;
						if(items.Count > pickupCol) 
						{
							obj.pickup = (string)items[pickupCol];
						}
						
						//now the conditionals. 
						if(Cond0Col !=  -1) 
						{
							// Every column from cond0 to the end of the row becomes a conditional,
							// empty ones included. This keeps cond[n] aligned with column cond0+n.
							for(int j = Cond0Col; j < items.Count; j ++) 
							{
								obj.AddConditional((string)items[j]);
							}
						}
						//now the item drop.
						foreach(CSVHeaderItem hdr in headerList)
						{
							// The row's first cell names its own enum item. A match copies that
							// item's inventory and scene values into the entry, and ShowString
							// later searches by the scene value.
							if(string.Compare(obj.objectName, hdr.sName, true) == 0)
							{
								obj.inventory_item = hdr.InvItem;
								obj.scene_item = hdr.SceneItem;

							}
							// Each enum name that appeared as a header column adds this row's cell
							// in that column as drop text, keyed by the header's inventory item.
							if(items.Count > hdr.pos && hdr.pos != -1)
							{
								obj.m_dropStrings.Add(hdr.InvItem, (string)items[hdr.pos]);
							}
						}
						m_SceneObjectStrings.Add(obj);
						
					}
				}
			}
			linNum ++;
		}
	}

	private TextAsset GetLocalizedTextAsset()
	{
		TextAsset localTextAsset = null;

		if(Utils.IsGerman()) {
			// The localized asset name is the Inspector asset's name with a "de_" or "fr_" prefix.
			string sLocal = "de_" + ChapterStringsCSV.name;
			Debug.Log("loading string resrc " + sLocal);
			localTextAsset = (TextAsset)Resources.Load(sLocal, typeof(TextAsset));
		} else if(Utils.IsFrench()) {
			string sLocal = "fr_" + ChapterStringsCSV.name;
			Debug.Log("loading string resrc " + sLocal);
			localTextAsset = (TextAsset)Resources.Load(sLocal, typeof(TextAsset));
		}
		
		// Failsafe in case language TextAsset not found.
		if(localTextAsset == null)
		{
			// If the localized resource is missing, the Inspector asset is used instead.
			localTextAsset = ChapterStringsCSV;
		}
		
		return localTextAsset;
		
	}

	public void  ShowPickupString(Scene_Items_t item)
	{
		foreach (SceneObjectStrings info in m_SceneObjectStrings) {
			if(info.scene_item == item && info.pickup != null && info.pickup.Length > 0)
			{
				HeadsUpText.instance.ShowText(info.pickup);
			}
		}
	}

	public void  ShowLookString(Scene_Items_t item)
	{
		foreach (SceneObjectStrings info in m_SceneObjectStrings) {
			if(info.scene_item == item)
			{
				// The first look shows clickOnce and every later look shows clickTwice. lookCount
				// increases even when the text was empty and nothing was shown.
				if(info.lookCount == 0 && info.clickOnce != null && info.clickOnce.Length > 0)
				{
					HeadsUpText.instance.ShowText(info.clickOnce);
				}
				if(info.lookCount >= 1 && info.clickTwice != null && info.clickTwice.Length > 0)
				{
					HeadsUpText.instance.ShowText(info.clickTwice);
				}
				info.lookCount ++;
			}
		}

	}

	public void  ShowHintString(Scene_Items_t item, int idx)
	{
		Debug.Log ("ShowHintString:" + item);
		foreach (SceneObjectStrings info in m_SceneObjectStrings) {
			if(info.scene_item == item)
			{
				// An index beyond the stored hints, or an empty hint, shows nothing.
				if(info.Hints!=null && info.Hints.Count > idx && (info.Hints[idx]).Length > 0)
				{
					Debug.Log ("ShowHint String" + idx);
					HeadsUpText.instance.ShowText(info.Hints[idx]);
				}
			}
		}
	}

	public void  ShowConditionalString(Scene_Items_t item, int index)
	{
		Debug.Log ("ShowConditionalString:" + item);
		foreach (SceneObjectStrings info in m_SceneObjectStrings) {
			if(info.scene_item == item)
			{
				if(info.cond !=null && info.cond.Count > index) 
				{
					string s = (string)info.cond[index];
					if (s != null && s.Length > 0)
						HeadsUpText.instance.ShowText(s); 
				}
			}
		}
	}

	public void  ShowInvDropString(Scene_Items_t item, Inventory_Items_t inv)
	{
		Debug.Log("Show Inventory Drop String:" + item + " " + inv);
		foreach (SceneObjectStrings info in m_SceneObjectStrings) {
			string str;
			if(info.scene_item == item)
			{
				// Only entries that have a drop string for this exact inventory item show text.
				if(info.m_dropStrings.TryGetValue(inv, out str))
				{
					Debug.Log ("Show Inventory Drop String:" + item + " " + inv + " " + str);
					if(str != null && str.Length > 0)
					{
						HeadsUpText.instance.ShowText(str); 
					}
				}
			}
		}
	}
	public void ShowString(Scene_Items_t item, StringAction_t action, Inventory_Items_t inv)
	{
		// Actions that are not listed here show nothing. Hint maps to index 0 and hint1 to hint3
		// map to 1 to 3; cond0 to cond6 map to 0 to 6.
		switch(action) {
		case StringAction_t.pickup:
			ShowPickupString(item);
			break;
		case StringAction_t.look:
			ShowLookString(item);
			break;
		case StringAction_t.hint:
			ShowHintString(item, 0);
			break;
		case StringAction_t.InvDrop:
			ShowInvDropString(item, inv);
			break;
		case StringAction_t.cond0:
			ShowConditionalString(item, 0);
			break;
		case StringAction_t.cond1:
			ShowConditionalString(item, 1);
			break;
		case StringAction_t.cond2:
			ShowConditionalString(item, 2);
			break;
		case StringAction_t.cond3:
			ShowConditionalString(item, 3);
			break;
		case StringAction_t.cond4:
			ShowConditionalString(item, 4);
			break;
		case StringAction_t.cond5:
			ShowConditionalString(item, 5);
			break;
		case StringAction_t.cond6:
			ShowConditionalString(item, 6);
			break;
		case StringAction_t.hint1:
			ShowHintString(item, 1);
			break;
		case StringAction_t.hint2:
			ShowHintString(item, 2);
			break;
		case StringAction_t.hint3:
			ShowHintString(item, 3);
			break;
		}
	}

	public string GetGlobalString(GlobalStrings_t item, StringAction_t action)
	{
		// Loads the global strings lazily, in case this is called before Start.
		if( ! bReadXtraStrings ) {
			ReadExtraStrings();
		}
		SceneObjectStrings xtra;
		// An unknown item, an unhandled action or an index beyond the stored hints or conditionals
		// returns an empty string.
		string sString = string.Empty;
		if(m_xtraStrings.TryGetValue(item, out xtra))
		{
			switch(action) {
			case StringAction_t.look:
				sString = xtra.clickOnce;
				break;
			case StringAction_t.hint:
				if(xtra.Hints.Count > 0)
				{
					sString = xtra.Hints[0];
				}
				break;
			case StringAction_t.hint1:
				if(xtra.Hints.Count > 1)
				{
					sString = xtra.Hints[1];
				}
				break;
			case StringAction_t.hint2:
				if(xtra.Hints.Count > 2)
				{
					sString = xtra.Hints[2];
				}
				break;
			case StringAction_t.hint3:
				if(xtra.Hints.Count > 3)
				{
					sString = xtra.Hints[3];
				}
				break;
			case StringAction_t.cond0:
				if(xtra.cond.Count > 0)
				{
					sString = (string)xtra.cond[0];
				}
				break;
			case StringAction_t.cond1:
				if(xtra.cond.Count > 1)
				{
					sString = (string)xtra.cond[1];
				}
				break;
			case StringAction_t.cond2:
				if(xtra.cond.Count >2)
				{
					sString = (string)xtra.cond[2];
				}
				break;
			case StringAction_t.cond3:
				if(xtra.cond.Count > 3)
				{
					sString = (string)xtra.cond[3];
				}
				break;
			case StringAction_t.cond4:
				if(xtra.cond.Count > 4)
				{
					sString = (string)xtra.cond[4];
				}
				break;
			case StringAction_t.cond5:
				if(xtra.cond.Count >5)
				{
					sString = (string)xtra.cond[5];
				}
				break;
			case StringAction_t.cond6:
				if(xtra.cond.Count > 6)
				{
					sString = (string)xtra.cond[6];
				}
				break;
			}
		}
		return sString;
	}
	public void ShowGlobalString(GlobalStrings_t item, StringAction_t action)
	{
		string sString = GetGlobalString(item, action);
		if(sString.Length > 0)
		{
			HeadsUpText.instance.ShowText(sString);
		}
	}

	/// <summary>
	/// Returns the count from the first matching definition. If the item has no definition, it
	/// defaults to 1. This does not trigger loading, so before Start it always returns 1.
	/// </summary>
	public int RequiredItems(Inventory_Items_t invItem)
	{
		foreach (InventoryItemDef inventItem in m_InvDef) {
			if((int)invItem == (int)inventItem.item)
				return inventItem.count;
		}
		return 1;
	}

	public bool HasState(States_t inState)
	{
		// ReadStates runs first, so saved states count even if this is called before Start.
		ReadStates();
		foreach (States_t st in m_states) {
			if(inState == st) {
				return true;
			}
		}
		return false;
	}

	public void AddState(States_t inState)
	{
		ReadStates();
		// A state that is already present is ignored, and no notification is sent for it.
		foreach (States_t st in m_states) {
			if(inState == st) {
				return;
			}
		}
		m_states.Add(inState);
		NotifyStateChanged(inState);
	}
	public void NotifyStateChanged(States_t inState)
	{
		// The whole state list is saved before listeners run, so the saved copy already includes
		// the change.
		if(GameSave.instance != null) 
		{
			GameSave.instance.WriteStates(m_states);
		}
		// Listeners are called in the order they registered.
		foreach (ActionOnStateChange action in m_StateChangeListeners)
		{
			action.StateChanged(inState);
		}
		if (bReadXtraStrings && m_CurrentMiniGame != null) {
			Debug.Log ("ChapterData.UpdateMiniGame");
			m_CurrentMiniGame.UpdateMiniGame ();
		}
	}
	public void NotifyInventoryChanged(Inventory_Items_t item)
	{
		if(GameSave.instance != null) 
		{
			GameSave.instance.SaveInventory(InventoryController.instance.Inventory);
		}
		foreach (ActionOnStateChange action in m_StateChangeListeners)
		{
			action.InventoryChanged(item);
		}

		if (bReadXtraStrings && m_CurrentMiniGame != null) {
			m_CurrentMiniGame.UpdateMiniGame ();
		}

	}
	public void RemoveState(States_t inState)
	{
		ReadStates();
		int index = 0;
		foreach (States_t st in m_states) {
			if(inState == st) {
				// Only the first match is removed. Returning right after RemoveAt keeps the
				// foreach from continuing over a list that was changed during the loop, which
				// would throw.
				m_states.RemoveAt(index);
				NotifyStateChanged(inState);
				return;
			}
			index ++;
		}
	}
}

/// <summary>
/// Serializable lets this inventory-and-state pair show as a field in the Unity Inspector.
/// </summary>
[Serializable]
public class Precondition
{
	public InventoryPrecondition Inventory;
	public StatePrecondition State;
}
