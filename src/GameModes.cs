/*
 * Runs a level's play mode. In time mode it counts down LevelDuration seconds on a SpriteText,
 * flashes the timer as the end nears and shows TimeModeFail at zero. In hard mode it hides the
 * photo and hint panels. Remaining time is never stored: it is derived on demand from Time.time,
 * the level start, total paused seconds and the cheat adjustments, so the display, Minutes,
 * Seconds and the achievement checks all read the same value. Pauses must go through the Paused
 * property so that paused seconds are excluded, and the chapter methods unlock OpenFeint
 * achievements chosen by stored PlayerPrefs flags and the play mode.
 */
using UnityEngine;

public class GameModes : MonoBehaviour
{
    /// <summary>
    /// Countdown length in seconds for time mode; TimeRemaining subtracts the elapsed unpaused
    /// seconds from it.
    /// </summary>
    public int LevelDuration;
    public ShowHide TimeModeFail;
	public ShowHide MainMenu;
	public ShowHide Photos;
	public ShowHide Hint;
	public SpriteText Timer;
	
    /// <summary>
    /// Scene index captured at the end of Start; reloadLevel uses it to load the same scene again.
    /// </summary>
    public int LoadedLevel;
    /// <summary>
    /// Whole seconds of Time.time when Start ran; the int truncation makes the countdown move in
    /// one-second steps.
    /// </summary>
    int LevelStartTime;
    /// <summary>
    /// Set only in Start when the play mode is TimeMode, and never cleared; Update does no timer
    /// work without it.
    /// </summary>
    bool isTimedOn;
	bool isHardOn;
	public bool hintsUsed;
    public bool tutorialUsed;
	
	/// <summary>
	/// Name of a method sent to this GameObject with SendMessage in Start; the literal "empty"
	/// skips the call, and any other value must name a method some component here implements, since
	/// the default SendMessage option requires a receiver.
	/// </summary>
	public string checkForRewards;
    //if sent bonus time
    public int addToTime;
	/// <summary>
	/// Seconds taken off the countdown. The add methods zero it and the remove methods zero
	/// addToTime, so only one of the two is nonzero when they change only through those methods; if
	/// both are set, TimeRemaining uses addToTime alone.
	/// </summary>
	public int subFromTime;
	
	public ShowHide changeTimeButtons;
	/// <summary>
	/// Raised by addFlashCount; Update treats exactly 3 as the signal to stop the one-minute
	/// flashing.
	/// </summary>
	public int flashCount;
	
    // Use this for initialization
    void Start()
    {
        // Taken before the reward message and mode setup, so the countdown is measured from this
        // component's Start.
        LevelStartTime = (int)Time.time;
		if (checkForRewards != "empty")
		{
			// SendMessage runs synchronously, so the named reward method completes before the mode
			// setup below.
			gameObject.SendMessage(checkForRewards);
		}
		
        if (GameSave.GamePlayMode == PlayMode.TimeMode)
        {
            if (Timer != null)
            {
                // Writes the full duration once so the timer shows a value before the first
                // Update.
                Timer.Text = PrintTimer();
                Timer.gameObject.GetComponent<ShowHide>().Show(true, true);
            }
			
            // The change-time buttons appear only when the cheats_on int is exactly 1; GetInt
            // returns 0 for a missing key, so they stay hidden by default.
            if (PlayerPrefs.GetInt("cheats_on") == 1 && changeTimeButtons != null)
            {
                changeTimeButtons.Show(true, true);
            }
			
            isTimedOn = true;
        }
		
		if (GameSave.GamePlayMode == PlayMode.HardMode)
		{
			isHardOn = true;
			// Hard mode hides the photo and hint panels when they are assigned; unassigned
			// references are skipped.
			if(Photos != null)
			{
				Photos.Hide(true, true);
			}
			
			if(Hint != null)
			{
				Hint.Hide(true, true);
			}
		}

        LoadedLevel = Application.loadedLevel;
    }
	
    /// <summary>
    /// Builds minutes:seconds with two-digit seconds but unpadded minutes; for example 125 seconds
    /// left gives Minutes 2 and Seconds 5, so the text is "2:05".
    /// </summary>
    string PrintTimer()
    {
        string strTimer = Minutes().ToString();
        strTimer += ":";
        int seconds = Seconds();
        if (seconds < 10) strTimer += "0";
        strTimer += seconds.ToString();
        return strTimer;
    }
	
    // Update is called once per frame
    void Update()
    {
		// Skipped while paused, which includes after time runs out, because that path sets
		// bPaused.
		if (isTimedOn && !Paused)
		{
            if (Timer != null)
            {
                Timer.Text = PrintTimer();
            }
			
            // At 60 seconds or less, tints the timer red and starts a fade loop unless flashCount
            // is exactly 3; the bFadeLoop check stops the fade from being restarted every frame.
            if (Timer != null && TimeRemaining() <= 60 && !Timer.gameObject.GetComponent<GroupFader>().bFadeLoop && flashCount != 3)
            {
                Timer.gameObject.renderer.material.SetColor("_Color", Color.red);
                Timer.gameObject.GetComponent<GroupFader>().bFadeLoop = true;
                Timer.gameObject.GetComponent<GroupFader>().FadeOut();
            }
			
            // Once three flashes are counted and more than 15 seconds remain, stops the loop and
            // shows the timer steadily; the block above cannot restart it while flashCount equals
            // 3.
            if (Timer != null && Timer.gameObject.GetComponent<GroupFader>().bFadeLoop && flashCount == 3 && TimeRemaining() > 15)
            {
                Timer.gameObject.GetComponent<GroupFader>().bFadeLoop = false;
                Timer.gameObject.GetComponent<ShowHide>().Show(true, true);
            }
			
            // At 15 seconds or less the fade loop restarts whatever flashCount is, so the last
            // seconds flash continuously.
            if (Timer != null && TimeRemaining() <= 15 && !Timer.gameObject.GetComponent<GroupFader>().bFadeLoop)
            {
                Timer.gameObject.GetComponent<GroupFader>().bFadeLoop = true;
                Timer.gameObject.GetComponent<GroupFader>().FadeOut();
            }
			
            // At zero or below, clears the text and shows the fail panel, then sets bPaused
            // directly instead of going through Paused, so no pause start is recorded; the flag
            // also keeps this block and the whole timer branch from running again.
            if (Timer != null && TimeRemaining() <= 0 && !bPaused)
            {
                Debug.Log("Times up!");
                Timer.Text = string.Empty;
                TimeModeFail.Show(true, true);
                bPaused = true;
            }
		}
    }
	
    /// <summary>
    /// Each call adds one to flashCount; the flashing logic in Update reacts only when the count
    /// equals 3.
    /// </summary>
    public void addFlashCount()
    {
        flashCount++;
    }
	
    /// <summary>
    /// Clears the player keys through GameSave, then reloads the scene by its index, so a new
    /// instance runs Start again and the countdown restarts from LevelDuration.
    /// </summary>
    public void reloadLevel()
    {
        GameSave.instance.ClearPlayerKeys();
        Application.LoadLevel(LoadedLevel);
    }
	
    public int Minutes()
    {
        // Integer division truncates toward zero; 125 seconds gives 2 here, and Seconds gives 125
        // % 60 = 5.
        return TimeRemaining() / 60;
    }
	
    public int Seconds()
    {
        return TimeRemaining() % 60;
    }
	
    /// <summary>
    /// Example: LevelDuration 300, Start at 10 s, now 100 s, 20 s paused: elapsed = 100 - (10 + 20)
    /// = 70 and remaining = 230; with addToTime 10 the result is 240. The result can be negative
    /// once time runs out.
    /// </summary>
    public int TimeRemaining()
    {
        int Now = (int)Time.time;
        int elapsed = Now - (LevelStartTime + pauseTime);
        int remaining = LevelDuration - elapsed;
		
        // addToTime is checked first, so a nonzero addToTime makes any subFromTime value be
        // ignored.
        if (addToTime != 0)
        {
			
            return remaining + addToTime;
        }
		
        if (subFromTime != 0)
        {
            return remaining - subFromTime;
        }
		
        return remaining;
    }
	
	/// <summary>
	/// Adds 10 seconds and drops any pending subtraction, so removeTimeSmall followed by
	/// addTimeSmall nets +10, not 0.
	/// </summary>
	public void addTimeSmall()
	{
		subFromTime = 0;
		addToTime += 10;
	}
	
	/// <summary>
	/// Drops any pending addition and takes off 10 more seconds; two calls in a row subtract 20.
	/// </summary>
	public void removeTimeSmall()
	{
		addToTime = 0;
		subFromTime += 10;
	}
	
	/// <summary>
	/// The small and large steps share the same accumulators, so addTimeSmall followed by addTime
	/// gives +70.
	/// </summary>
	public void addTime()
	{
		subFromTime = 0;
		addToTime += 60;
	}
	
	/// <summary>
	/// Drops any pending addition and takes off 60 more seconds; two calls in a row subtract 120.
	/// </summary>
	public void removeTime()
	{
		addToTime = 0;
		subFromTime += 60;
	}
	
    /// <summary>
    /// True while paused or after time has run out; other code reads it through Paused.
    /// </summary>
    bool bPaused = false;
    /// <summary>
    /// Total whole seconds spent paused, excluded from elapsed time in TimeRemaining; each resume
    /// adds a non-negative amount, and only a new instance starts it again at 0.
    /// </summary>
    int pauseTime = 0;
    int pauseStartTime;
    public bool Paused
    {
        get { return bPaused; }
        // Setting the value the property already has does nothing: pausing twice keeps the first
        // start time, and unpausing while running adds nothing. Example: pause at 40 s and resume
        // at 55 s, and 15 is added to pauseTime.
        set
        {
            bool pausing = value;
			
            if (pausing && !bPaused)
            {
                pauseStartTime = (int)Time.time;
                bPaused = true;
            }
            else
			if (!pausing && bPaused)
            {
                pauseTime += (int)Time.time - pauseStartTime;
                bPaused = false;
            }
        }
    }
	
    /// <summary>
    /// Needs a scene object named InventoryController that carries that component; toggles the
    /// inventory display first, then pauses the countdown.
    /// </summary>
    public void PauseTimer()
    {
        GameObject obj = GameObject.Find("InventoryController");
        InventoryController ic = obj.GetComponent<InventoryController>();
        ic.ShowHideInventory();
        Paused = true;
    }
	
	/// <summary>
	/// Pauses the countdown without touching the inventory.
	/// </summary>
	public void RatingPauseTimer()
    {
        Paused = true;
    }
	
    public void UnpauseTimer()
    {
        Paused = false;
    }
	
    /// <summary>
    /// The gameversion int picks the achievement set: 4, 8 or 10 uses one set of IDs, 5, 7, 9 or 11
    /// another, and any other value unlocks nothing. Within a set, time mode with time left, hard
    /// mode, a hintused of 0 and a skipused of 0 each unlock a separate achievement, and a missing
    /// key reads as 0, so it counts as unused.
    /// </summary>
    public void chapter01Achievement()
    {
        Debug.Log("********************Running Chapter 01 Achievements********************");
        Debug.Log(PlayerPrefs.GetInt("gameversion"));
        if (PlayerPrefs.GetInt("gameversion") == 8 || PlayerPrefs.GetInt("gameversion") == 4 || PlayerPrefs.GetInt("gameversion") == 10)
        {
            if (PlayerPrefs.GetInt("hintused") == 0)
            {
                Debug.Log("********************Unlocking Hint Used Achievement********************");
                OpenFeint.UnlockAchievement(1199932);
                PlayerPrefs.SetInt("hintused", 0);
            }
            else Debug.Log("********************HintUsed Playerpref is " + PlayerPrefs.GetInt("hintused"));
            if (PlayerPrefs.GetInt("skipused") == 0)
            {
                Debug.Log("********************Unlocking Skip Used Achievement********************");
                OpenFeint.UnlockAchievement(1200092);
                PlayerPrefs.SetInt("skipused", 0);
            }
            else Debug.Log("********************SkipUsed Playerpref is " + PlayerPrefs.GetInt("skipused"));
            // TimeRemaining is read when this method runs, so the time-mode achievement is
            // unlocked only if the method runs while time remains.
            if (GameSave.GamePlayMode == PlayMode.TimeMode && TimeRemaining() > 0)
            {
                OpenFeint.UnlockAchievement(1200012);
            }
            if (GameSave.GamePlayMode == PlayMode.HardMode)
            {
                OpenFeint.UnlockAchievement(1200172);
            }
        }
        if (PlayerPrefs.GetInt("gameversion") == 5 || PlayerPrefs.GetInt("gameversion") == 7 || PlayerPrefs.GetInt("gameversion") == 9 || PlayerPrefs.GetInt("gameversion") == 11)
        {
            if (GameSave.GamePlayMode == PlayMode.TimeMode && TimeRemaining() > 0)
            {
                OpenFeint.UnlockAchievement(1200382);
            }
            if (GameSave.GamePlayMode == PlayMode.HardMode)
            {
                OpenFeint.UnlockAchievement(1200542);
            }
            if (PlayerPrefs.GetInt("hintused") == 0)
            {
                Debug.Log("Unlocking Hint Used Achievement");
                OpenFeint.UnlockAchievement(1200302);
                PlayerPrefs.SetInt("hintused", 0);
            }
            if (PlayerPrefs.GetInt("skipused") == 0)
            {
                Debug.Log("Unlocking Skip Used Achievement");
                OpenFeint.UnlockAchievement(1200462);
                PlayerPrefs.SetInt("skipused", 0);
            }
        }
    }

    /// <summary>
    /// Same structure as chapter01Achievement with this chapter's IDs and no logging; each check is
    /// independent, so their order does not change what unlocks.
    /// </summary>
    public void chapter02Achievement()
    {
        if (PlayerPrefs.GetInt("gameversion") == 8 || PlayerPrefs.GetInt("gameversion") == 4 || PlayerPrefs.GetInt("gameversion") == 10)
        {
            if (GameSave.GamePlayMode == PlayMode.TimeMode && TimeRemaining() > 0)
            {
                OpenFeint.UnlockAchievement(1200022);
            }
            if (GameSave.GamePlayMode == PlayMode.HardMode)
            {
                OpenFeint.UnlockAchievement(1200182);
            }
            if (PlayerPrefs.GetInt("hintused") == 0)
            {
                OpenFeint.UnlockAchievement(1199942);
                PlayerPrefs.SetInt("hintused", 0);
            }
            if (PlayerPrefs.GetInt("skipused") == 0)
            {
                OpenFeint.UnlockAchievement(1200102);
                PlayerPrefs.SetInt("skipused", 0);
            }
        }

        if (PlayerPrefs.GetInt("gameversion") == 5 || PlayerPrefs.GetInt("gameversion") == 7 || PlayerPrefs.GetInt("gameversion") == 9 || PlayerPrefs.GetInt("gameversion") == 11)
        {
            if (GameSave.GamePlayMode == PlayMode.TimeMode && TimeRemaining() > 0)
            {
                OpenFeint.UnlockAchievement(1200392);
            }
            if (GameSave.GamePlayMode == PlayMode.HardMode)
            {
                OpenFeint.UnlockAchievement(1200552);
            }
            if (PlayerPrefs.GetInt("hintused") == 0)
            {
                OpenFeint.UnlockAchievement(1200312);
                PlayerPrefs.SetInt("hintused", 0);
            }
            if (PlayerPrefs.GetInt("skipused") == 0)
            {
                OpenFeint.UnlockAchievement(1200472);
                PlayerPrefs.SetInt("skipused", 0);
            }
        }
    }

    /// <summary>
    /// Same pattern as chapter02Achievement with this chapter's achievement IDs.
    /// </summary>
    public void chapter03Achievement()
    {
        if (PlayerPrefs.GetInt("gameversion") == 8 || PlayerPrefs.GetInt("gameversion") == 4 || PlayerPrefs.GetInt("gameversion") == 10)
        {
            if (GameSave.GamePlayMode == PlayMode.TimeMode && TimeRemaining() > 0)
            {
                OpenFeint.UnlockAchievement(1200032);
            }
            if (GameSave.GamePlayMode == PlayMode.HardMode)
            {
                OpenFeint.UnlockAchievement(1200192);
            }
            if (PlayerPrefs.GetInt("hintused") == 0)
            {
                OpenFeint.UnlockAchievement(1199952);
                PlayerPrefs.SetInt("hintused", 0);
            }
            if (PlayerPrefs.GetInt("skipused") == 0)
            {
                OpenFeint.UnlockAchievement(1200112);
                PlayerPrefs.SetInt("skipused", 0);
            }
        }

        if (PlayerPrefs.GetInt("gameversion") == 5 || PlayerPrefs.GetInt("gameversion") == 7 || PlayerPrefs.GetInt("gameversion") == 9 || PlayerPrefs.GetInt("gameversion") == 11)
        {
            if (GameSave.GamePlayMode == PlayMode.TimeMode && TimeRemaining() > 0)
            {
                OpenFeint.UnlockAchievement(1200402);
            }
            if (GameSave.GamePlayMode == PlayMode.HardMode)
            {
                OpenFeint.UnlockAchievement(1200562);
            }
            if (PlayerPrefs.GetInt("hintused") == 0)
            {
                OpenFeint.UnlockAchievement(1200322);
                PlayerPrefs.SetInt("hintused", 0);
            }
            if (PlayerPrefs.GetInt("skipused") == 0)
            {
                OpenFeint.UnlockAchievement(1200482);
                PlayerPrefs.SetInt("skipused", 0);
            }
        }
    }

    /// <summary>
    /// Same pattern as chapter02Achievement with this chapter's achievement IDs.
    /// </summary>
    public void chapter04Achievement()
    {
        if (PlayerPrefs.GetInt("gameversion") == 8 || PlayerPrefs.GetInt("gameversion") == 4 || PlayerPrefs.GetInt("gameversion") == 10)
        {
            if (GameSave.GamePlayMode == PlayMode.TimeMode && TimeRemaining() > 0)
            {
                OpenFeint.UnlockAchievement(1200042);
            }
            if (GameSave.GamePlayMode == PlayMode.HardMode)
            {
                OpenFeint.UnlockAchievement(1200202);
            }
            if (PlayerPrefs.GetInt("hintused") == 0)
            {
                OpenFeint.UnlockAchievement(1199962);
                PlayerPrefs.SetInt("hintused", 0);
            }
            if (PlayerPrefs.GetInt("skipused") == 0)
            {
                OpenFeint.UnlockAchievement(1200122);
                PlayerPrefs.SetInt("skipused", 0);
            }
        }

        if (PlayerPrefs.GetInt("gameversion") == 5 || PlayerPrefs.GetInt("gameversion") == 7 || PlayerPrefs.GetInt("gameversion") == 9 || PlayerPrefs.GetInt("gameversion") == 11)
        {
            if (GameSave.GamePlayMode == PlayMode.TimeMode && TimeRemaining() > 0)
            {
                OpenFeint.UnlockAchievement(1200412);
            }
            if (GameSave.GamePlayMode == PlayMode.HardMode)
            {
                OpenFeint.UnlockAchievement(1200572);
            }
            if (PlayerPrefs.GetInt("hintused") == 0)
            {
                OpenFeint.UnlockAchievement(1200332);
                PlayerPrefs.SetInt("hintused", 0);
            }
            if (PlayerPrefs.GetInt("skipused") == 0)
            {
                OpenFeint.UnlockAchievement(1200492);
                PlayerPrefs.SetInt("skipused", 0);
            }
        }
    }

    /// <summary>
    /// Same pattern as chapter02Achievement with this chapter's achievement IDs.
    /// </summary>
    public void chapter05Achievement()
    {
        if (PlayerPrefs.GetInt("gameversion") == 8 || PlayerPrefs.GetInt("gameversion") == 4 || PlayerPrefs.GetInt("gameversion") == 10)
        {
            if (GameSave.GamePlayMode == PlayMode.TimeMode && TimeRemaining() > 0)
            {
                OpenFeint.UnlockAchievement(1200052);
            }
            if (GameSave.GamePlayMode == PlayMode.HardMode)
            {
                OpenFeint.UnlockAchievement(1200212);
            }
            if (PlayerPrefs.GetInt("hintused") == 0)
            {
                OpenFeint.UnlockAchievement(1199972);
                PlayerPrefs.SetInt("hintused", 0);
            }
            if (PlayerPrefs.GetInt("skipused") == 0)
            {
                OpenFeint.UnlockAchievement(1200132);
                PlayerPrefs.SetInt("skipused", 0);
            }
        }

        if (PlayerPrefs.GetInt("gameversion") == 5 || PlayerPrefs.GetInt("gameversion") == 7 || PlayerPrefs.GetInt("gameversion") == 9 || PlayerPrefs.GetInt("gameversion") == 11)
        {
            if (GameSave.GamePlayMode == PlayMode.TimeMode && TimeRemaining() > 0)
            {
                OpenFeint.UnlockAchievement(1200422);
            }
            if (GameSave.GamePlayMode == PlayMode.HardMode)
            {
                OpenFeint.UnlockAchievement(1200582);
            }
            if (PlayerPrefs.GetInt("hintused") == 0)
            {
                OpenFeint.UnlockAchievement(1200342);
                PlayerPrefs.SetInt("hintused", 0);
            }
            if (PlayerPrefs.GetInt("skipused") == 0)
            {
                OpenFeint.UnlockAchievement(1200502);
                PlayerPrefs.SetInt("skipused", 0);
            }
        }
    }

    /// <summary>
    /// Same pattern as chapter02Achievement with this chapter's achievement IDs.
    /// </summary>
    public void chapter06Achievement()
    {
        if (PlayerPrefs.GetInt("gameversion") == 8 || PlayerPrefs.GetInt("gameversion") == 4 || PlayerPrefs.GetInt("gameversion") == 10)
        {
            if (GameSave.GamePlayMode == PlayMode.TimeMode && TimeRemaining() > 0)
            {
                OpenFeint.UnlockAchievement(1200062);
            }
            if (GameSave.GamePlayMode == PlayMode.HardMode)
            {
                OpenFeint.UnlockAchievement(1200222);
            }
            if (PlayerPrefs.GetInt("hintused") == 0)
            {
                OpenFeint.UnlockAchievement(1199982);
                PlayerPrefs.SetInt("hintused", 0);
            }
            if (PlayerPrefs.GetInt("skipused") == 0)
            {
                OpenFeint.UnlockAchievement(1200142);
                PlayerPrefs.SetInt("skipused", 0);
            }
        }

        if (PlayerPrefs.GetInt("gameversion") == 5 || PlayerPrefs.GetInt("gameversion") == 7 || PlayerPrefs.GetInt("gameversion") == 9 || PlayerPrefs.GetInt("gameversion") == 11)
        {
            if (GameSave.GamePlayMode == PlayMode.TimeMode && TimeRemaining() > 0)
            {
                OpenFeint.UnlockAchievement(1200432);
            }
            if (GameSave.GamePlayMode == PlayMode.HardMode)
            {
                OpenFeint.UnlockAchievement(1200592);
            }
            if (PlayerPrefs.GetInt("hintused") == 0)
            {
                OpenFeint.UnlockAchievement(1200352);
                PlayerPrefs.SetInt("hintused", 0);
            }
            if (PlayerPrefs.GetInt("skipused") == 0)
            {
                OpenFeint.UnlockAchievement(1200512);
                PlayerPrefs.SetInt("skipused", 0);
            }
        }
    }

    /// <summary>
    /// Same pattern, except that time mode and hard mode each unlock two achievements per branch,
    /// and a hint or skip flag of 0 also unlocks a further achievement when hintNeverUsed or
    /// skipneverused is 0 as well.
    /// </summary>
    public void chapter07Achievement()
    {
        if (PlayerPrefs.GetInt("gameversion") == 8 || PlayerPrefs.GetInt("gameversion") == 4 || PlayerPrefs.GetInt("gameversion") == 10)
        {
            if (GameSave.GamePlayMode == PlayMode.TimeMode && TimeRemaining() > 0)
            {
                OpenFeint.UnlockAchievement(1200072);
                OpenFeint.UnlockAchievement(1200252);
            }
            if (GameSave.GamePlayMode == PlayMode.HardMode)
            {
                OpenFeint.UnlockAchievement(1200232);
                OpenFeint.UnlockAchievement(1200252);
            }
            if (PlayerPrefs.GetInt("hintused") == 0)
            {
                OpenFeint.UnlockAchievement(1199992);
                PlayerPrefs.SetInt("hintused", 0);
                if (PlayerPrefs.GetInt("hintNeverUsed") == 0)
                {
                    OpenFeint.UnlockAchievement(1200002);
                }
            }
            if (PlayerPrefs.GetInt("skipused") == 0)
            {
                OpenFeint.UnlockAchievement(1200152);
                PlayerPrefs.SetInt("skipused", 0);
                if (PlayerPrefs.GetInt("skipneverused") == 0)
                {
                    OpenFeint.UnlockAchievement(1200162);
                }
            }
        }

        if (PlayerPrefs.GetInt("gameversion") == 5 || PlayerPrefs.GetInt("gameversion") == 7 || PlayerPrefs.GetInt("gameversion") == 9 || PlayerPrefs.GetInt("gameversion") == 11)
        {
            if (GameSave.GamePlayMode == PlayMode.TimeMode && TimeRemaining() > 0)
            {
                OpenFeint.UnlockAchievement(1200442);
                OpenFeint.UnlockAchievement(1200452);
            }
            if (GameSave.GamePlayMode == PlayMode.HardMode)
            {
                OpenFeint.UnlockAchievement(1200602);
                OpenFeint.UnlockAchievement(1200612);
            }
            if (PlayerPrefs.GetInt("hintused") == 0)
            {
                OpenFeint.UnlockAchievement(1200362);
                // In this branch the method stores 1 under ch07NoHints rather than writing
                // hintused.
                PlayerPrefs.SetInt("ch07NoHints", 1);
                if (PlayerPrefs.GetInt("hintNeverUsed") == 0)
                {
                    OpenFeint.UnlockAchievement(1200372);
                }
            }
            if (PlayerPrefs.GetInt("skipused") == 0)
            {
                OpenFeint.UnlockAchievement(1200522);
                PlayerPrefs.SetInt("skipused", 0);
                if (PlayerPrefs.GetInt("skipneverused") == 0)
                {
                    OpenFeint.UnlockAchievement(1200532);
                }
            }
        }
    }
}
