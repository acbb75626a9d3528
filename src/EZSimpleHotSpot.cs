/*
 * A clickable scene object that implements IUIObject. OnInput passes each pointer event through
 * the registered input delegates, which may rewrite it. If the event then matches Type and the
 * raycast hit this object, EnabledWhen is checked: on success the item's string is shown and
 * ActionsOnClick runs, otherwise the failed precondition's message is shown. Inventory drops are
 * handled separately: HitTestWantsInventory tests an item, and OnDropInventoryItem shows drop
 * text, runs InvDropAction and returns a count. Disabling shrinks the box collider to zero, and
 * GlobalOff suspends all input, delegates included.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class EZSimpleHotSpot : MonoBehaviour, IUIObject
{
    public Scene_Items_t scene_item;
    public ConditionHelper EnabledWhen;
    public ActionOnHelper ActionsOnClick;
    public Inventory_Items_t WantsInventory;
    public ConditionHelper WantsInventoryWhen;
    public ActionOnHelper InvDropAction;
    public bool bConsumeInv = false;

    public static bool GlobalOff = false;
	/// <summary>
	/// Captured in Start so EnableDisable can restore the collider after zeroing it.
	/// </summary>
	private Vector3 colliderSize;

    protected List<EZInputDelegate> inputDelegates;
    /// <summary>
    /// Sets the event that counts as a click. A DRAG hotspot also accepts TAP.
    /// </summary>
    public POINTER_INFO.INPUT_EVENT Type = POINTER_INFO.INPUT_EVENT.TAP;

    public bool m_bEnabled = true;
    void Start()
    {
        BoxCollider collider = GetComponent<BoxCollider>();
        if (collider != null) colliderSize = GetComponent<BoxCollider>().size;
    }

    public StringAction_t clickStringAction = StringAction_t.look;

    public virtual bool controlIsEnabled
    {
        get
        {
            return m_bEnabled;
        }
        set
        {
            EnableDisable(value);
        }
    }

    void EnableDisable(bool bEnable)
    {
        // Acts only on an actual state change, so repeated disables never overwrite the saved
        // size.
        if (m_bEnabled)
        {
            if (!bEnable)
            {
                Vector3 Zero = new Vector3(0, 0, 0);
                // A zero-size collider stops raycasts from hitting the object while keeping the
                // component.
                GetComponent<BoxCollider>().size = Zero;
                m_bEnabled = false;
            }
        }
        else
        {
            if (bEnable)
            {
                GetComponent<BoxCollider>().size = this.colliderSize;
                m_bEnabled = true;
            }
        }
    }

    public virtual bool HitTestWantsInventory(Inventory_Items_t item)
    {
        Precondition failedCondition = null;
        // The item must match and WantsInventoryWhen must pass.
        if ((WantsInventoryWhen.CheckConditions(ref failedCondition)) && (WantsInventory == item))
        {
            return true;
        }

        return false;
    }
	
    public virtual int OnDropInventoryItem(Inventory_Items_t item)
    {
        Debug.Log("OnDropFromInventoryItem " + gameObject.name);
        Precondition failedCondition = null;
        if ((WantsInventoryWhen.CheckConditions(ref failedCondition)) && (WantsInventory == item))
        {
            Debug.Log("Show inventory drop strings " + gameObject.name + " " + scene_item);
            ChapterData.instance.ShowInvDropString(scene_item, item);
            InvDropAction.RunAction();
            // If CountInventory gives 0 the result becomes 1, and 2 stays 2. bConsumeInv forces 0
            // in any case, and a rejected drop also returns 0.
            int remaining = WantsInventoryWhen.CountInventory(item);
            if (remaining == 0) remaining = 1;//We had the item, we are consuming, but consumption didn't cover all pre-reqs
            if (bConsumeInv) remaining = 0; //We are consuming, and ALL the items were consumed/used
            return remaining;
        } else {
            // On rejection, the failed precondition's own message is tried first. The generic drop
            // string appears when no condition failed or ShowString returned false.
            if ( (failedCondition == null) || !WantsInventoryWhen.ShowString(failedCondition, scene_item, item) )
            {
                ChapterData.instance.ShowInvDropString(scene_item, item);
            }
        }
        return 0;
    }
    public virtual IUIContainer Container
    {
        get
        {
            return null;
        }
        set { }
    }
    public virtual bool RequestContainership(IUIContainer cont)
    {
        return false;
    }
    public virtual bool GotFocus()
    {
        return false;
    }

    public virtual void OnInput(POINTER_INFO ptr)
    {
        // The delegates are skipped too, so Button visuals also stop reacting.
        if (GlobalOff) return;

        if (inputDelegates != null)
        {
            foreach (EZInputDelegate del in inputDelegates)
            {
                // ptr is passed by ref, so one delegate's rewrite is seen by later delegates and
                // by the checks below.
                del(ref ptr);
            }
        }
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE)
            return;

        if (ptr.evt == Type ||
                (Type == POINTER_INFO.INPUT_EVENT.DRAG && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP))
        {
            if (ptr.hitInfo.collider == null)
            {
                Debug.Log("EZSimpleHotSpot::Delegate - no raycast info?");
            }
            else if (ptr.hitInfo.collider.gameObject == gameObject)
            {
                // A subclass can veto the click here before any condition is checked.
                if ( ClickActionSubclass( ref ptr ) )
                {   
					Precondition failedCondition = null;
		            if (EnabledWhen.CheckConditions(ref failedCondition))
		            {
		                // An item of NONE skips the string, but ActionsOnClick still runs.
		                if (scene_item != Scene_Items_t.NONE)
		                {
		                    ChapterData.instance.ShowString(scene_item, clickStringAction, Inventory_Items_t.NONE);
		                }
		                if (ActionsOnClick != null)
		                    ActionsOnClick.RunAction();
		            } else if ( failedCondition != null ) {
						EnabledWhen.ShowString(failedCondition, scene_item, Inventory_Items_t.NONE);
					}
				}
            }
		}
    }

    protected virtual bool ClickActionSubclass(ref POINTER_INFO ptr)
    {
		return true;
	}
	
	#region IUI
    public virtual void SetInputDelegate(EZInputDelegate del)
    {
        // Replaces any earlier delegates. AddInputDelegate appends instead and accepts duplicates.
        inputDelegates = new List<EZInputDelegate>();
        inputDelegates.Add(del);
	}
    public virtual void AddInputDelegate(EZInputDelegate del)
    {
        if (inputDelegates == null)
            inputDelegates = new List<EZInputDelegate>();
        inputDelegates.Add(del);
    }
	
    public virtual void RemoveInputDelegate(EZInputDelegate del)
    {
        if (inputDelegates != null)
            inputDelegates.Remove(del);
		
		// An emptied list goes back to null, matching the state before any Add.
		if ( inputDelegates != null && inputDelegates.Count == 0 )
			inputDelegates = null;
    }
	
    /// <summary>
    /// Value-changed delegates are accepted and ignored.
    /// </summary>
    public virtual void SetValueChangedDelegate(EZValueChangedDelegate del)
    {
    }
    public virtual void AddValueChangedDelegate(EZValueChangedDelegate del)
    {
    }
	
    public virtual void RemoveValueChangedDelegate(EZValueChangedDelegate del)
    {
    }
    #endregion
}
