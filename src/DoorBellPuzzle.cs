/*
 * Checks a doorbell setup in which each slot must hold a set inventory item and each dial must
 * rest on its set step or an allowed extra step. When every checked slot passes, it calls Game.Win
 * and ActionOnWin. Skip turns the dials to their set steps, wins, and presses the doorbell
 * button's actions.
 */
using UnityEngine;

public class DoorBellPuzzle : MonoBehaviour
{

    public SceneInventoryHotSpot[] Slots;
    public Rotator[] SlotRotators;
    public Inventory_Items_t[] Wins;
    public int[] SlotRotation;
    public IndexValue[] ExtraRotations;
    public ActionOnHelper ActionOnWin;
    public MiniGame Game;
    public EZSimpleHotSpot DoorBellButton;
    public States_t WinState;

    /// <summary>
    /// Gives an extra accepted dial step for the slot at Index. Several entries may share one
    /// Index.
    /// </summary>
    [System.Serializable]
    public class IndexValue
    {
        public int Index;
        public int StepPosition;
    }

    // Use this for initialization
    void Start()
    {
        Game.Initialize(gameObject);
    }

    public void CheckDoorBellGameWin()
    {
        // Stops at the shorter of Slots and Wins. Any wrong item returns without a win.
        for (int i = 0; i < Slots.Length && i < Wins.Length; i++)
        {
            if (Slots[i].InventoryItem != Wins[i])
            { return; }

            //if the rotation on this dial isn't the one that would make it win, make sure the rotation is one of the extra 
            if (SlotRotators[i].currentStep != SlotRotation[i])
            {
                bool extra = false;
                // For example, slot 2 at step 5 passes if SlotRotation[2] is 5, or if some entry
                // has Index 2 and StepPosition 5.
                for (int e = 0; e < ExtraRotations.Length; e++)
                {
                    if (ExtraRotations[e].Index == i && ExtraRotations[e].StepPosition == SlotRotators[i].currentStep)
                    {
                        extra = true;
                    }
                }

                if (!extra)
                { return; }
            }
        }

        Game.Win();
        ActionOnWin.RunAction();
    }

    void SetProperRotations()
    {
        for (int i = 0; i < SlotRotators.Length; i++)
        {
            SlotRotators[i].RotateTo(SlotRotation[i]);
        }
    }

    public void Skip()
    {
        SetProperRotations();
        Game.Win();
        ActionOnWin.RunAction();
        // Also runs the doorbell button's click actions, as if it had been pressed.
        DoorBellButton.ActionsOnClick.RunAction();
    }
}
