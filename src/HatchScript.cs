/*
 * Runs a four-key hatch code puzzle. TestHatchKeyCode arms a timer, and Update calls TestCodes
 * once Delay seconds have passed. On the code 3, 6, 7, 9 the key images are returned and locked,
 * then the win action runs and Game records the win. A full wrong entry clears the keys and shows
 * AccessDenied.
 */
using UnityEngine;

/// <summary>
/// Hatch script.
/// used in - WWE 2
/// last update chapter 3
/// </summary>
public class HatchScript : MonoBehaviour 
{
	/// <summary>
	/// The hatch keys.
	/// </summary>
	public ListOfMultiStateToggles HatchKeys;
	
	/// <summary>
	/// The access denied.
	/// </summary>
	public ShowHide AccessDenied;
	
	public ActionOnHelper ActionOnWin;
	
	private bool pendingTest = false;
	private float startTime;
    private float Delay = 1.5f;

    public MiniGame Game;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
        Game.Initialize(this.gameObject);
	}

    private void Update()
    {
        // The test fires on the first frame more than Delay seconds after the request. It is then
        // disarmed so it runs only once.
        if (pendingTest && startTime + Delay < Time.time)
        {
            TestCodes();
            pendingTest = false;
        }
    }

    private void Skip()
    {
        HatchKeys.Toggles[0].Toggle(3);
        HatchKeys.Toggles[1].Toggle(6);
        HatchKeys.Toggles[2].Toggle(7);
        HatchKeys.Toggles[3].Toggle(9);
		
		TestHatchKeyCode();
		// The win action runs here straight away, and TestCodes runs it again once the delayed
		// test finds the matching code.
		ActionOnWin.RunAction();
        InventoryController.instance.RemoveFromInventory(Inventory_Items_t.CODE_SCREWDRIVER, true);
    }

	/// <summary>
	/// Tests the hatch key code.
	/// </summary>
	private void TestHatchKeyCode()
	{
        // Further calls during the wait do not restart the timer.
        if (!pendingTest)
        {
            pendingTest = true;
            startTime = Time.time;
        }
	}
	
	/// <summary>
	/// Tests the codes.
	/// </summary>
	private void TestCodes()
	{
        int idx0 = HatchKeys.Toggles[0].TogglePosition;
        int idx1 = HatchKeys.Toggles[1].TogglePosition;
        int idx2 = HatchKeys.Toggles[2].TogglePosition;
        int idx3 = HatchKeys.Toggles[3].TogglePosition;

        if (idx0 == 3 && idx1 == 6 && idx2 == 7 && idx3 == 9)
		{	
			// Toggle(-1) first puts each shown key image back at its stored local position.
			// DisableToggle then marks the toggle as destroyed, and saves that mark if Persist is
			// set.
			HatchKeys.Toggles[0].Toggle(-1);
			HatchKeys.Toggles[1].Toggle(-1);
			HatchKeys.Toggles[2].Toggle(-1);
			HatchKeys.Toggles[3].Toggle(-1);
			
			HatchKeys.Toggles[0].DisableToggle();
			HatchKeys.Toggles[1].DisableToggle();
			HatchKeys.Toggles[2].DisableToggle();
			HatchKeys.Toggles[3].DisableToggle();
			HatchKeys.CurrentPosition = 0;

			ActionOnWin.RunAction();

            Game.Win();
		}
		else if (idx3 != -1 && idx2 != -1 && idx1 != -1 && idx0 != -1)
		{
			HatchKeys.Toggles[0].Toggle(-1);
			HatchKeys.Toggles[1].Toggle(-1);
			HatchKeys.Toggles[2].Toggle(-1);
			HatchKeys.Toggles[3].Toggle(-1);
			
			HatchKeys.CurrentPosition = 0;
			
			AccessDenied.Show(true, true);		
		}
	}
}
