/// <summary>
/// Runs a configured action when a state or inventory change meets a set of preconditions.
/// ActionOnStateChange registers itself with ChapterData at start. StateChanged and
/// InventoryChanged first ask ConditionHelper whether the changed state or item appears in any of
/// its four precondition lists. Only then do they evaluate all the lists, and on success they run
/// an ActionOnHelper either at once or after Delay seconds, which Update polls for. ConditionHelper
/// reads held states from ChapterData and held items from InventoryController. ActionOnHelper
/// applies its effects in a fixed order, from state changes through strings, messages, objects,
/// sound and level change to zoom.
/// </summary>
public class ActionOnStateChange : UnityEngine.MonoBehaviour
{
    // the amount of seconds to Delay running this Action from the time that the States_t is set
    public float Delay;

    // the Conditions that must be met to run the Action.
    public ConditionHelper Conds;

    /// <summary>
    /// Game time at which a delayed action is due, with 0 meaning nothing is pending. Only one
    /// pending run is kept, so calling RunAction again before it fires replaces the due time.
    /// </summary>
    private float runTime;
    public ActionOnHelper theAction;
    public CameraHints cameraObject;

    private void Start()
    {
        ChapterData.instance.RegisterStateListener(this);
        // Falls back to a CameraHints on the same GameObject, so state-driven hints work without
        // wiring this field.
        if (cameraObject == null)
        {
            cameraObject = gameObject.GetComponent<CameraHints>();
        }
    }
    private void Update()
    {
        // Fires on the first frame at or after the due time. RunActionNow resets runTime to 0,
        // which stops this from firing again on every later frame.
        if (runTime != 0 && runTime <=UnityEngine.Time.time)
        {
            RunActionNow();
        }
    }
    public void StateChanged(States_t state)
    {
        // Changes to states that no precondition list names are ignored, so unrelated changes skip
        // the full condition check.
        if (Conds.CaresAbout(state))
        {
            Precondition prec = null;
            if (Conds.CheckConditions(ref prec))
            {
                RunAction();
                // Only the state path notifies the camera hints, and InventoryChanged below does
                // not.
                if (cameraObject != null)
                {
                    cameraObject.ActionOnStateChangeCallback(state);
                }
            }

        }
    }
	public void InventoryChanged(Inventory_Items_t inventory)
	{
		if (Conds.CaresAbout(inventory))
		{
            Precondition prec = null;
            if (Conds.CheckConditions(ref prec))
			{
				RunAction();
			}
		}
	}

    /// <summary>
    /// A Delay of exactly 0 runs at once, and any other value schedules the run for Update.
    /// Example: Delay 1.5 at Time.time 10 gives runTime 11.5.
    /// </summary>
    public void RunAction()
    {
        if (Delay == 0)
        {
            RunActionNow();
        }
        else
        {
            runTime = UnityEngine.Time.time + Delay;
        }

    }
    public void RunActionNow()
    {
        // Cleared before the action runs, so Update will not run it a second time.
        runTime = 0;
        if (theAction != null)
        {
            theAction.RunAction();
        }
    }
}

/// <summary>
/// RequiredALL entries must all hold and RequiredANY needs at least one (an empty list passes). The
/// check fails if any NotANY entry holds, and fails only if every NotALL entry holds.
/// </summary>
[System.Serializable]
public class ConditionHelper
{
    public Precondition[] RequiredALL;

    public Precondition[] RequiredANY;
    public Precondition[] NotALL;
    public Precondition[] NotANY;

    /// <summary>
    /// True when the state appears in any of the four lists, whatever role that list has. It serves
    /// as a cheap filter before CheckConditions.
    /// </summary>
    public bool CaresAbout(States_t item)
    {
        for (int i = 0; i < RequiredALL.Length; i++)
        {
            if (RequiredALL[i].State.State == item)
            {
                return true;
            }
        }
        for (int i = 0; i < RequiredANY.Length; i++)
        {
            if (RequiredANY[i].State.State == item)
            {
                return true;
            }
        }
        for (int i = 0; i < NotALL.Length; i++)
        {
            if (NotALL[i].State.State == item)
            {
                return true;
            }
        }
        for (int i = 0; i < NotANY.Length; i++)
        {
            if (NotANY[i].State.State == item)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// The same filter for inventory items, matched on each precondition's Inventory field.
    /// </summary>
    public bool CaresAbout(Inventory_Items_t item)
    {
        for (int i = 0; i < RequiredALL.Length; i++)
        {
            if (RequiredALL[i].Inventory.Inventory == item)
            {
                return true;
            }
        }
        for (int i = 0; i < RequiredANY.Length; i++)
        {
            if (RequiredANY[i].Inventory.Inventory == item)
            {
                return true;
            }
        }
        for (int i = 0; i < NotALL.Length; i++)
        {
            if (NotALL[i].Inventory.Inventory == item)
            {
                return true;
            }
        }
        for (int i = 0; i < NotANY.Length; i++)
        {
            if (NotANY[i].Inventory.Inventory == item)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the required count from the first RequiredALL entry that names the item. Returns 0
    /// if no entry names it or the list is null.
    /// </summary>
    public int CountInventory(Inventory_Items_t item)
    {
        if (RequiredALL != null)
        {
            for (int i = 0; i < RequiredALL.Length; i++)
            {
                if (RequiredALL[i].Inventory.Inventory == item )
                {
                    return RequiredALL[i].Inventory.InventoryCount;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// A precondition can test an inventory item, a state, or both. A field set to NONE is skipped,
    /// so a precondition with both fields NONE holds.
    /// </summary>
    private bool CheckCondition(Precondition cond)
    {
        if (cond.Inventory.Inventory != Inventory_Items_t.NONE)
        {
            // A count of 0 or 1 only needs the item to be present, while larger counts also need
            // at least that many. Example: InventoryCount 3 with 2 held fails.
            if (! InventoryController.instance.HasInventoryItem(cond.Inventory.Inventory) || 
                ( cond.Inventory.InventoryCount > 1 && InventoryController.instance.GetInventoryItemCount(cond.Inventory.Inventory) < cond.Inventory.InventoryCount))
            {
                return false;
            }
        }
        if (cond.State.State != States_t.NONE)
        {
            if (! ChapterData.instance.HasState(cond.State.State))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Evaluates one list in all mode or any mode and reports an entry through failPrec. A null
    /// list passes.
    /// </summary>
    private bool CheckConditions(Precondition[] cond,bool bAll,ref Precondition failPrec)
    {
        if (cond == null)
        {
            return true;
        }
        if (bAll)
        {
            for (int i = 0; i < cond.Length; i++)
            {
                if (!CheckCondition(cond[i]))
                {
                    failPrec = cond[i];
                    return false;
                }
            }
            return true;
        }
        else
        {
            // In any mode failPrec is set to each entry as it is tried. When none holds, failPrec
            // is left at the last entry and the result is false. An empty list reaches the final
            // return and passes.
            for (int i = 0; i < cond.Length; i++)
            {
                failPrec = cond[i];
                if (CheckCondition(cond[i]))
                {
                    return true;
                }
            }
        }
        return cond.Length == 0;
    }
    /// <summary>
    /// RequiredALL and RequiredANY must both pass, and RequiredANY is evaluated only when
    /// RequiredALL passes. The forbidden lists are then checked only while the result is still true
    /// and only when they are non-empty.
    /// </summary>
    public bool CheckConditions( ref Precondition failingPrecondition)
    {
        bool returnVal = true;

        if (!(CheckConditions(RequiredALL, true, ref failingPrecondition) &&
            CheckConditions(RequiredANY, false, ref failingPrecondition) == returnVal))
        {
            returnVal = false;
        }
        if (returnVal && NotANY != null && NotANY.Length>0)
        {
            // Inverted, so the check fails if any NotANY entry holds.
            returnVal = !CheckConditions(NotANY, false, ref failingPrecondition);
        }
        if (returnVal && NotALL != null && NotALL.Length > 0)
        {
            // Inverted, so the check fails only when every NotALL entry holds. Example: with two
            // entries of which one holds, it still passes.
            returnVal = !CheckConditions(NotALL, true, ref failingPrecondition);
        }

        return returnVal;

    }

    /// <summary>
    /// Shows the message attached to a precondition, such as the one CheckConditions reports. An
    /// inventory StringAction takes precedence over a state one. Returns false when prec is null or
    /// neither part has a StringAction.
    /// </summary>
    public bool ShowString(Precondition prec, Scene_Items_t scene_item,Inventory_Items_t inv)
    {
        if (prec != null && prec.Inventory.StringAction != StringAction_t.NONE)
        {
            ChapterData.instance.ShowString(scene_item, prec.Inventory.StringAction,inv);
        }
        else if (prec != null && prec.State.StringAction != StringAction_t.NONE)
        {
            ChapterData.instance.ShowString(scene_item, prec.State.StringAction, inv);
        }
		else
		{
			return false;
		}
		return true;
    }
}


/// <summary>
/// A bundle of optional effects set up in the inspector; RunAction applies each one that is set.
/// </summary>
[System.Serializable]
public class ActionOnHelper
{

    public UnityEngine.AudioClip playSound;
    public UnityEngine.GameObject audioSource;
    public StatePrecondition AddState;
    public StatePrecondition RemoveState;

    // the method name to trigger
    public string methodName;
    // the object that contains the method
    public UnityEngine.MonoBehaviour reflectTo;

    public ShowHide[] ShowObjects;
    public ShowHide[] HideObjects;
    public Mover[] MoveObjects;
    public Rotator[] RotateObjects;
    public ShowString Show_String;
    public ListOfMultiStateToggles Toggle;
    public int TogleIndex;
    public ShowParticle[] showParticles;


    public ZoomState ZoomControl;

    public int GoToLevel = -1;  // -1 shouldn't pick a real level

    // this is a list of states that are the compliment to the action.
    // e.g. if the action has us 'examining' the boiler, the compliment would be to no longer be 'examining'. so we
    // record that to be reset when this is over so that the next time we get here we can perform the same action again.
    public void Revert()
    {
        // Undoes only AddState, and the state removed by RemoveState is not restored.
        if (AddState.State != States_t.NONE)
        {
            ChapterData.instance.RemoveState(AddState.State);
        }
    }
    public void RunAction()
    {
        // RemoveState is applied before AddState, so if both name the same state it ends up
        // present.
        if (RemoveState.State != States_t.NONE)
        {
            ChapterData.instance.RemoveState(RemoveState.State);
        }
        if (AddState.State != States_t.NONE)
        {
            ChapterData.instance.AddState(AddState.State);
        }


        if (Show_String != null && Show_String.scene_item != Scene_Items_t.NONE)
        {
            ChapterData.instance.ShowString(Show_String.scene_item, Show_String.StringAction, Inventory_Items_t.NONE);
        }
        if (reflectTo != null)
        {
            // An empty methodName only logs a message. Otherwise SendMessage calls the named
            // method on reflectTo's GameObject.
            if (methodName.Length == 0)
            {
                UnityEngine.Debug.Log("Please assign method name for reflectTo for " + reflectTo.gameObject.name);
            }
            else
            {
                reflectTo.SendMessage(methodName);
            }
        }

        if (ShowObjects != null)
        {
            foreach (var show in ShowObjects)
            {
                if (show != null)
                {
                    show.Show(true,true);
                }
            }
        }
        if (HideObjects != null)
        {
            foreach (var hide in HideObjects)
            {
                if (hide != null)
                {
                    hide.Hide(true, true);
                }
            }
        }
        if (MoveObjects != null)
        {
            foreach (var mov in MoveObjects)
            {
                if (mov != null)
                {
                    mov.Move();
                }
            }

        }

        if (playSound != null)
        {
            // Without an audioSource, the clip plays through the audio component of the main
            // camera.
            if (audioSource == null)
            {
                // play it globally
                UnityEngine.Camera.main.audio.PlayOneShot(playSound);
            }
            else
            {
                audioSource.audio.PlayOneShot(playSound);
            }
        }

        if (GoToLevel != -1)
        {
            UnityEngine.Debug.Log("Action:GoToLevel " + GoToLevel);
            // The fader is looked up each time by its root-level path, and a missing object or
            // script is only logged.
            UnityEngine.GameObject levelFader = UnityEngine.GameObject.Find("/LevelFader");
            if (levelFader != null)
            {
                LevelFader theFader = levelFader.GetComponent<LevelFader>();
                if (theFader != null)
                {
                    theFader.GoToLevel(GoToLevel);
                }
                else
                {
                    UnityEngine.Debug.Log("LevelFader object needs the LevelFader script");
                }
            }
            else
            {
                UnityEngine.Debug.Log("Can't find /LevelFader in scene");
            }
        }


        if (Toggle != null)
        {
            Toggle.Toggle(TogleIndex);
        }
        if (showParticles != null)
        {
            foreach (var particle in showParticles)
            {
                particle.Show(0);
            }
        }
        if (RotateObjects != null)
        {
            foreach (var rot in RotateObjects)
            {
                rot.Rotate();
            }

        }

        // Zoom is applied last, after all the other effects.
        ChangeZoomState();
    }
    public void ChangeZoomState()
    {
        // NONE leaves the camera alone, and any other value drives the CameraControls on the main
        // camera.
        if (ZoomControl != ZoomState.NONE)
        {
            CameraControls cameraControl = UnityEngine.Camera.main.GetComponent<CameraControls>();
            if (ZoomControl == ZoomState.Enable)
            {
                cameraControl.Enable();
            }
            else if(ZoomControl == ZoomState.Disable)
            {
                cameraControl.Disable();
            }
            else if(ZoomControl == ZoomState.Reset)
            {
                cameraControl.Reset();
            }
        }

    }
}
