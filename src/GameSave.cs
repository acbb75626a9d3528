/*
 * Stores per-player game progress in Unity PlayerPrefs under keys built from the current player's
 * GUID, a play-mode prefix and a game count, with the chapter name added for chapter data. The
 * singleton instance holds the player list in memory. CheckReadPlayerList loads it on first
 * access, and WritePlayerInfo writes it back as two parallel string arrays through GameDataSaver.
 * In time mode, keys written through the SaveKeyForPlayer-calling methods are also recorded in
 * SavedKeys. These are flushed into an indexed active-keys list on mode change or destroy, so
 * ClearPlayerKeys can delete them later. The static settings go through PlayerKey, so they differ
 * by player, mode and game count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

class GameSave : MonoBehaviour
{
 /// <summary>
 /// Part of PrefKey and the value WriteCurrentChapter stores; left empty, it adds nothing to
 /// chapter keys.
 /// </summary>
 public  string ChapterName = string.Empty;

   /// <summary>
   /// When true, the first player-list load writes ChapterName as the current chapter.
   /// </summary>
   public bool SaveChapterOnLoad;

   /// <summary>
   /// Kept in the same order as the persisted "Players" and "PlayerGUIDs" arrays; ReadPlayers pairs
   /// them by index.
   /// </summary>
   private List<PlayerData> Players = new List<PlayerData>();
   /// <summary>
   /// Keys written during time mode that have not yet been appended to the persisted active-keys
   /// list.
   /// </summary>
   private List<string>  SavedKeys = new List<string>();

   // save current it will be read on play
   public  string CurrentPlayerGUID;

	public  string CurrentPlayerName = "_Default";

	// singleton access function
	private static GameSave s_Instance;
	/// <summary>
	/// Caches the first GameSave found in the scene. If none exists this returns null, and every
	/// static property that dereferences it throws.
	/// </summary>
	public static GameSave instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(GameSave)) as GameSave;
			}

			return s_Instance;
		}
	}

	// determines wether the checker shows hints
	public static bool FreemiumEnabled
	{
		get
		{
			 // Defaults to 1 (on) when the key was never written.
			 int enabled = PlayerPrefs.GetInt(PlayerKey+"freemium_on", 1);
			 return (enabled == 0)? false: true;
		}
		set
		{
			if(value)
				PlayerPrefs.SetInt(PlayerKey+"freemium_on", 1);
			else
				PlayerPrefs.SetInt(PlayerKey+"freemium_on", 0);
		}
	}

    // adjust playmode
	 public static PlayMode GamePlayMode
	{
		get
		{
			// Stored under a fixed key, not PlayerKey, so every player shares one play mode.
			int mode = PlayerPrefs.GetInt("GamePlayMode", 0);
			return (PlayMode)mode;
		}
		set
		{
			// Order matters: pending keys are flushed while cachedPlayMode and PlayerModePrefix
			// still describe the old mode, then the prefix and game count are recomputed. Entering
			// TimeMode then deletes every key recorded for the player's timed namespace.
			instance.PersistCachedKeys();
			PlayerPrefs.SetInt("GamePlayMode", (int)value);
            instance.UpdatePlayerPrefix();
            if(value == PlayMode.TimeMode) {
                instance.ClearPlayerKeys();
            }
        }
	}

	// true for rightHanded mode
	// move all hand items to right hand.
	public static bool Handidness
	{
		get
		{
			 // Defaults to 0, so left-handed unless set.
			 int enabled = PlayerPrefs.GetInt(PlayerKey+"righthanded_on", 0);
			 return (enabled == 0)? false: true;
		}
		set
		{
			if(value)
				PlayerPrefs.SetInt(PlayerKey+"righthanded_on", 1);
			else
				PlayerPrefs.SetInt(PlayerKey+"righthanded_on", 0);
		}
	}

	// true if tutorials are enabled
	public static bool TutorialsEnabled
	{
		get
		{
			 int enabled = PlayerPrefs.GetInt(PlayerKey+"tutorial_on", 1);
			 return (enabled == 0)? false: true;
		}
		set
		{
			if(value)
				PlayerPrefs.SetInt(PlayerKey+"tutorial_on", 1);
			else
				PlayerPrefs.SetInt(PlayerKey+"tutorial_on", 0);
		}
	}

 	// true if Hints are enabled
	public static bool HintsEnabled
	{
		get
		{
			 int enabled = PlayerPrefs.GetInt(PlayerKey+"hints_on", 1);
			 return (enabled == 0)? false: true;
		}
		set
		{
			if(value)
				PlayerPrefs.SetInt(PlayerKey+"hints_on", 1);
			else
				PlayerPrefs.SetInt(PlayerKey+"hints_on", 0);
		}
	}

	public static int PlayerScore
	{
		get
		{
			// Because the key includes PlayerKey, a new game count or mode starts the score at 0.
			return PlayerPrefs.GetInt(PlayerKey+"score", 0);
		}
		set
		{
			PlayerPrefs.SetInt(PlayerKey+"score", value);
		}
	}

	public static
	string PlayerURL
	{
		get
		{
			// Without a default argument, a missing key reads as an empty string.
			return PlayerPrefs.GetString(PlayerKey+"playerURL");
		}
		set
		{
			PlayerPrefs.SetString(PlayerKey+"playerURL", value);
		}
	}

	/// <summary>
	/// ReadPlayers clears the list before refilling it, so reading again here after
	/// CheckReadPlayerList does not duplicate players.
	/// </summary>
	void Start ()
	{
        Debug.Log("******GameSave Starting *****");
        CheckReadPlayerList();

		CurrentPlayerGUID = PlayerPrefs.GetString("CurrentPlayerGUID", "_Default");
		ReadPlayers();

		if(SaveChapterOnLoad)
					WriteCurrentChapter();
	}

    /// <summary>
    /// Snapshot of GamePlayMode taken by UpdatePlayerPrefix; SaveKeyForPlayer and PersistCachedKeys
    /// test this copy rather than prefs.
    /// </summary>
    public PlayMode cachedPlayMode;
    /// <summary>
    /// Cached "&lt;GUID&gt;&lt;prefix&gt;beat_count", default 1; refreshed whenever the prefix or
    /// current player may have changed.
    /// </summary>
    private int gameCount = 1;
    public string PlayerModePrefix = string.Empty;

    /// <summary>
    /// The prefix must be set before the game count is read, because the count's key contains it.
    /// For example, with GUID "g", HardMode and a stored beat_count of 3, PlayerKey becomes
    /// "ghard3".
    /// </summary>
    private void UpdatePlayerPrefix() {
        cachedPlayMode = GamePlayMode;
        if (cachedPlayMode == PlayMode.HardMode) {
            PlayerModePrefix = "hard";
        }
        else if (cachedPlayMode == PlayMode.TimeMode) {
            PlayerModePrefix = "timed";
        }
        else {
            PlayerModePrefix = string.Empty;
        }
        //update the game count
        gameCount = GetPlayerGameCountFromPref();
    }
    private bool bReadPlayerList;
	/// <summary>
	/// Runs the load once per instance, even if Start has not run yet, because every public entry
	/// point calls it. The flag is set before WriteCurrentChapter, so that method's nested
	/// PlayerKey access does not re-enter the load.
	/// </summary>
	private void CheckReadPlayerList()
	{
		if(!bReadPlayerList)
		{
			CurrentPlayerGUID = PlayerPrefs.GetString("CurrentPlayerGUID", "_Default");
			ReadPlayers();
            UpdatePlayerPrefix();
			bReadPlayerList = true;

			if(SaveChapterOnLoad)
					WriteCurrentChapter();

		}
	}

	// start a new game for current player
	public void NewGameForPlayer()
	{
		// Gives the current player a fresh GUID, so keys prefixed with the old GUID are no longer
		// reached. If the current GUID is not in the list (for example "_Default"), nothing
		// changes.
		instance.CheckReadPlayerList();
		
		foreach (PlayerData player in Players)
		{
			if(player.playerGUID == CurrentPlayerGUID)
			{				
				CurrentPlayerGUID = Guid.NewGuid().ToString();
				player.playerGUID = CurrentPlayerGUID;
				CurrentPlayerName = player.playerName;
				WritePlayerInfo();
				break;
			}
		}
	}

	// whenever a new scene is loaded and the game object with
	// GameSave attaschd to it has variable SaveChapterOnLoad = true then the current chapter will be set to be the scene name
	public void WriteCurrentChapter()
	{
		// Stored under PlayerKey without the chapter name, so there is one current chapter per
		// player, mode and game count.
		PlayerPrefs.SetString(PlayerKey+"CurrentChapter", ChapterName);
	}

	public string GetCurrentChapter()
	{
		return PlayerPrefs.GetString(PlayerKey+"CurrentChapter", string.Empty);
	}

	/// <summary>
	/// Names are not checked for duplicates; each player is identified only by a new random GUID.
	/// The list is persisted even when the current player is unchanged.
	/// </summary>
	public void AddPlayer(string playerName, bool makeCurrentPlayer)
	{
		instance.CheckReadPlayerList();
		
		PlayerData newPlayer = new PlayerData(playerName, Guid.NewGuid().ToString());

		Players.Add(newPlayer);
		if(makeCurrentPlayer)
		{
			CurrentPlayerGUID = newPlayer.playerGUID;
			CurrentPlayerName = newPlayer.playerName;
		} 
		
		WritePlayerInfo();
	}

	/// <summary>
	/// An unknown GUID is ignored and nothing is written. The mode prefix is unchanged, while
	/// WritePlayerInfo refreshes gameCount for the new GUID.
	/// </summary>
	public void SetCurrentPlayer(string playerGUID)
	{
		instance.CheckReadPlayerList();
		
		foreach (PlayerData player in Players)
		{
			if(player.playerGUID == playerGUID)
			{				
				CurrentPlayerGUID = player.playerGUID;
				CurrentPlayerName = player.playerName;
				WritePlayerInfo();
				break;
			}
		}
	}

	/// <summary>
	/// Edits to the returned list reach prefs only when a later call runs WritePlayerInfo.
	/// </summary>
	public List<PlayerData> GetPlayers()
	{	
		return Players; // not a copy, a reference
	}
	
	public void RemovePlayer(string playerGUID)
	{
		// If no player matches, the loop ends with playerIndex equal to Count and nothing is
		// removed, but the list is still rewritten.
		int playerIndex=0;
		for(playerIndex=0; playerIndex<Players.Count; playerIndex++)
		{
			if(Players[playerIndex].playerGUID == playerGUID)
				break;
		}
		
		if(playerIndex < Players.Count)
		{
			// Removing the current player falls back to "_Default". Keys stored under the removed
			// GUID stay in prefs.
			if(CurrentPlayerGUID == playerGUID)
			{
				CurrentPlayerGUID = "_Default";
				CurrentPlayerName = "_Default";
			}
			
			Players.RemoveAt(playerIndex);
		}
		WritePlayerInfo();
	}
	
	/// <summary>
	/// Always writes CurrentPlayerGUID. For an empty list the array keys are deleted, so
	/// ReadPlayers' HasKey test fails and the in-memory list is left untouched.
	/// </summary>
	private void WritePlayerInfo()
	{
		string [] nameList = new string[Players.Count];
		string [] GUIDList = new string[Players.Count];
		
		PlayerPrefs.SetString("CurrentPlayerGUID", CurrentPlayerGUID);
		// Re-read because the current GUID may have just changed.
		gameCount = GetPlayerGameCountFromPref();
		
		if(Players.Count > 0)
		{			
			for(int i=0; i<Players.Count; i++)
			{
				nameList[i] = Players[i].playerName;
				GUIDList[i] = Players[i].playerGUID;
			}
			
			GameDataSaver.WriteStringArray("Players", nameList);
			GameDataSaver.WriteStringArray("PlayerGUIDs", GUIDList);
		}
		else
		{
			PlayerPrefs.DeleteKey("Players");
			PlayerPrefs.DeleteKey("PlayerGUIDs");
		}
	}
	
	private void ReadPlayers()
	{
		// Both keys must exist. Pairs are read up to the shorter array, so 3 names and 2 GUIDs
		// give 2 players. CurrentPlayerName keeps its earlier value if no GUID matches.
		if (PlayerPrefs.HasKey("Players") && PlayerPrefs.HasKey("PlayerGUIDs"))
		{
			string [] nameList = GameDataSaver.ReadStringArray("Players");
			string [] GUIDList = GameDataSaver.ReadStringArray("PlayerGUIDs");
			
			Players.Clear();
			PlayerData newPlayer;
			
			for(int i=0; i<nameList.Length && i<GUIDList.Length; i++)
			{
				newPlayer = new PlayerData(nameList[i], GUIDList[i]);
				Players.Add(newPlayer);
				if(newPlayer.playerGUID == CurrentPlayerGUID)
				{
					CurrentPlayerName = newPlayer.playerName;
				}
			}
		}
	}
	
	

	public string PlayerName
	{
		get
		{
			instance.CheckReadPlayerList();
			return CurrentPlayerName;
		}
	}
	
	public string PlayerGUID
	{
		get
		{
			instance.CheckReadPlayerList();
			return CurrentPlayerGUID;
		}
	}
	
	
	
	public void WriteShowHideState(string objId, bool bShowState)
	{
		SaveKeyForPlayer(PrefKey + objId + "SH");
		// Convert.ToInt32 maps true to 1 and false to 0.
		PlayerPrefs.SetInt(PrefKey+objId+"SH", Convert.ToInt32(bShowState));
	}
	
	// returns the state of the object if it exists in prefs, 
	// defaults to true even when object state is not found
	
	public bool ReadShowHideState(string objId, out bool bValue)
	{
		// -1 marks a value never written, as distinct from a stored 0.
		int prefVal = PlayerPrefs.GetInt(PrefKey+objId+"SH", -1);
		if(prefVal == -1)
		{
			bValue = true;
			return false;
		}
		
		bValue = (prefVal == 0) ? false : true;
	
		return true;
	}
	
	public void WriteLevel(int levelIndex)
	{
		PlayerPrefs.SetInt(PrefKey+"LEVEL", levelIndex);
		SaveKeyForPlayer(PrefKey+"LEVEL");
	}
	public int ReadLevel(int defaultLevel)
	{
		// Returns defaultLevel when no level was stored for this chapter namespace.
		return PlayerPrefs.GetInt(PrefKey+"LEVEL", defaultLevel);
		
	}
	
	public void WriteMovedState(string objId, bool bMoved)
	{
		PlayerPrefs.SetInt(PrefKey+objId+"MV", Convert.ToInt32(bMoved));
		SaveKeyForPlayer(PrefKey+objId+"MV");
	}
	public bool ReadMovedState(string objId, out bool bMoved)
	{
		// Same -1 sentinel scheme as ReadShowHideState; a missing value reports moved as true but
		// returns false.
		int moveVal = PlayerPrefs.GetInt(PrefKey+objId+"MV", -1);
		
		if(moveVal == -1)
		{
			bMoved = true;
			return false;
		}
		bMoved = (moveVal == 0)? false: true;
		
		return true;
	}
		
	
	public void SaveInventory(List<InvItem> Inventory)
	{
		// Null or empty stores empty strings rather than deleting the keys.
		if(Inventory == null || Inventory.Count == 0)
		{
			PlayerPrefs.SetString(PrefKey+"Inv", string.Empty);
			PlayerPrefs.SetString(PrefKey+"InvCount", string.Empty);
		}
		else
		{
			// Parallel arrays: index i holds item i's ID cast to int and its count.
			int [] IDs = new int[Inventory.Count];
			int [] Counts = new int[Inventory.Count];
			int count = 0;
			foreach(InvItem item in Inventory)
			{
				IDs[count] =  (int)item.ID;
				Counts[count] =  item.Count;
				count ++;
			}
			GameDataSaver.WriteIntArray(PrefKey+"Inv", IDs);
			GameDataSaver.WriteIntArray(PrefKey+"InvCount", Counts);
		}
		SaveKeyForPlayer(PrefKey+"Inv");
		SaveKeyForPlayer(PrefKey+"InvCount");
	}
	
	public void ReadInventory(out int [] InvIds, out int [] InvCounts)
	{
		InvIds = null;
		InvCounts = null;
		
		// The two arrays correspond by index as written by SaveInventory.
		InvIds =  GameDataSaver.ReadIntArray(PrefKey+"Inv");
		InvCounts = GameDataSaver.ReadIntArray(PrefKey+"InvCount");
	}
	
	public int [] ReadStates()
	{
        Debug.Log("ReadStates:PrefKey" + PrefKey);
		return GameDataSaver.ReadIntArray(PrefKey+"States");
		
	}
	
	public void WriteStates(List<States_t> states)
	{
		// Each States_t value is stored as its int value, in list order.
		int [] stateArray = new int[states.Count];
		int count = 0;
		foreach(States_t curState in states)
		{
			stateArray[count] = (int)curState; 
			count ++;
		}
        Debug.Log("WriteStates:PrefKey" + PrefKey);
        GameDataSaver.WriteIntArray(PrefKey+"States", stateArray);
		SaveKeyForPlayer(PrefKey+"States");
	}
	
	
	public bool ReadVector3(string objId, ref Vector3 v)
	{
		// GetString returns an empty string for a missing key, so v is left unchanged and false is
		// returned.
		string sVector = PlayerPrefs.GetString(PrefKey+objId+"V3");
 		
		if(sVector != null && sVector.Length > 0)
		{
			v = GameDataSaver.ParseVector3(sVector);
            Debug.Log("VectorRead: " + v);
            return true;
		}
		return false;
	}
	public void WriteVector3(string objId, Vector3 v)
	{
		GameDataSaver.WriteVector3(PrefKey+objId+"V3", v);
		SaveKeyForPlayer(PrefKey+objId+"V3");
        Debug.Log("VectorWrite: " + v);
	}

	/// <summary>
	/// Static wrappers scope any key to the current chapter namespace. For example, GUID "g",
	/// chapter "ch1", prefix "hard", count 2 and key "coins" give "gch1hard2coins".
	/// </summary>
	public static int GetChapterInt(string key, int val)
	{
		return PlayerPrefs.GetInt(instance.PrefKey+key, val);
	}
	public static void SetChapterInt(string key, int val)
	{
		instance.SaveKeyForPlayer(instance.PrefKey+key);
		PlayerPrefs.SetInt(instance.PrefKey+key, val);
	}

	public static string GetChapterString(string key, string val)
	{
		return PlayerPrefs.GetString(instance.PrefKey + key, val);
	}
	public static void SetChapterString(string key, string val)
	{
		instance.SaveKeyForPlayer(instance.PrefKey + key);
		PlayerPrefs.SetString(instance.PrefKey + key, val);
	}

    /// <summary>
    /// Recorded only in time mode, checked against cachedPlayMode; repeated writes of the same key
    /// add repeated entries.
    /// </summary>
    public void SaveKeyForPlayer(string key) {
        // forTimeMode only
        if (cachedPlayMode == PlayMode.TimeMode) {
            SavedKeys.Add(key);
        } 
    }

    /// <summary>
    /// Flushes pending time-mode keys so they remain listed for a later ClearPlayerKeys.
    /// </summary>
    public void OnDestroy() {
        Debug.Log("OnDestroy");
        PersistCachedKeys();
    }
    /// <summary>
    /// Appends after the stored count. For example, a stored count of 2 plus 3 cached keys writes
    /// entries "active_keys2" to "active_keys4" under PlayerKey and stores 5.
    /// </summary>
    public void PersistCachedKeys() {
        if (cachedPlayMode != PlayMode.TimeMode)        {
            return;
        }
        if (SavedKeys.Count == 0) {
            return;
        }
        Debug.Log("PersistCachedKeys " + SavedKeys.Count);
        int i = PlayerPrefs.GetInt(PlayerKey+NumActiveKeysStr, 0);
        foreach (string key in SavedKeys) {
            PlayerPrefs.SetString(PlayerKey+ActiveKeysStr + i.ToString(), key);
            ++i;
        }
        PlayerPrefs.SetInt(PlayerKey+NumActiveKeysStr, i);
        SavedKeys.Clear();
    }
    private const string ActiveKeysStr = "active_keys";
    private const string NumActiveKeysStr = "num_active_keys";

    /// <summary>
    /// Deletes both the unflushed cached keys and every persisted entry's target key, removes the
    /// entries themselves, then resets the count to 0.
    /// </summary>
    public void ClearPlayerKeys() {
        // prefs len
        int iLen = PlayerPrefs.GetInt(PlayerKey + NumActiveKeysStr, 0);
        Debug.Log("ClearPlayerKeys number of keys" + iLen + "memory keys" + SavedKeys.Count);
        //delete currently cached keys
        for (int i = 0; i < SavedKeys.Count; ++i) {
            if (SavedKeys[i].Length > 0)
                PlayerPrefs.DeleteKey(SavedKeys[i]);
        }
        SavedKeys.Clear();
       
        // delete all keys saved in Prefs
        for (int i = 0; i < iLen; ++i) {
            string keyName = PlayerPrefs.GetString(PlayerKey + ActiveKeysStr + i.ToString());                            
            // A missing entry reads as an empty string and is skipped.
            if (keyName.Length > 0)
                PlayerPrefs.DeleteKey(keyName);

            PlayerPrefs.DeleteKey(PlayerKey + ActiveKeysStr + i.ToString());
        }

        PlayerPrefs.SetInt(PlayerKey +NumActiveKeysStr, 0);
    }
    private int GetPlayerGameCountFromPref() {
        // Uses the fields directly rather than the PlayerGUID property, so calling it during the
        // initial load does not recurse.
        return PlayerPrefs.GetInt(CurrentPlayerGUID + PlayerModePrefix + "beat_count", 1);
    }
    #region PROPERTIES

    //forttimed mode
    public int PlayerGameCount {
        // Returns the cached value; it is not re-read from prefs here.
        get {
            CheckReadPlayerList();
            return gameCount;
        }
        set {
            // Changing the count moves PlayerKey and PrefKey to a fresh namespace, so later reads
            // start from defaults.
            PlayerPrefs.SetInt((instance.PlayerGUID + instance.PlayerModePrefix + "beat_count"), value);            
            gameCount = value;
        }
    }
 
    // player key prefix for keys which are played continuesly across
    // new games for taht player: GUID, mode prefix and game count
    public static string PlayerKey
    {
        get
		{
			instance.CheckReadPlayerList();			
            // Concatenated without separators, for example "g" + "timed" + 1 gives "gtimed1".
            return instance.PlayerGUID + instance.PlayerModePrefix + instance.PlayerGameCount.ToString();
		}
    }

    // each player will get its prefix as its GUID
    // then the chapter name
    // gameplay prefix : "hard" for hard mode, "timed" for time mode ; nothing for normal
    // game count as int
    private string PrefKey
	{
		get
		{            
            CheckReadPlayerList();				
            // Same parts as PlayerKey, with ChapterName inserted after the GUID.
            return PlayerGUID + ChapterName + PlayerModePrefix + PlayerGameCount.ToString();				
		}				
	}
	
	#endregion
	
}
