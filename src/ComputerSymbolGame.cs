/*
 * Runs a four-digit code puzzle built on a ListOfMultiStateToggles. Entries are checked on two
 * paths: TestSymbols arms a timer and Update calls TestCodes once Delay seconds have passed, while
 * the Enter button calls TestCodes at once. A match locks the toggles, runs the win action,
 * reports the win to Game and removes each state in RemoveStates from ChapterData. A full wrong
 * entry clears every toggle back to -1 so the player can start again.
 */
using UnityEngine;
/// <summary>
/// Computer symbol game.
/// </summary>
public class ComputerSymbolGame : MonoBehaviour 
{
	/// <summary>
	/// The code object.
	/// </summary>
	public ListOfMultiStateToggles CodeObject;
	
	/// <summary>
	/// The access denied.
	/// </summary>
	public ShowHide AccessDenied;
	
	/// <summary>
	/// The action on win.
	/// </summary>
	public ActionOnHelper ActionOnWin;
    private bool pendingTest = false;
    private float startTime;

    public MiniGame Game;
    private float Delay = 1.5f;

    public States_t[] RemoveStates;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
        Game.Initialize(this.gameObject);
	}

    private void Update()
    {
        // The comparison is strict, so with a request at 10.0 and Delay 1.5 the test fires on the
        // first frame after 11.5.
        if (pendingTest && startTime + Delay < Time.time)
        {
            TestCodes();
            pendingTest = false;
        }
    }

    public void Skip()
    {
        CodeObject.Toggles[0].Toggle(3);
        CodeObject.Toggles[1].Toggle(9);
        CodeObject.Toggles[2].Toggle(5);
        CodeObject.Toggles[3].Toggle(4);
        CodeObject.CurrentPosition = 3;

        foreach (States_t state in RemoveStates)
        {
            ChapterData.instance.RemoveState(state);
        }
        TestSymbols();
    }
	/// <summary>
	/// Tests the symbols.
	/// </summary>
	public void TestSymbols()
	{
        // A repeat call while a test is already pending leaves startTime alone, so the delay
        // always counts from the first request.
        if (!pendingTest)
        {
            pendingTest = true;
            startTime = Time.time;
        }
	}
	
	/// <summary>
	/// Tests the codes.
	/// </summary>
	public void TestCodes()
	{
        int idx0 = CodeObject.Toggles[0].TogglePosition;
        int idx1 = CodeObject.Toggles[1].TogglePosition;
        int idx2 = CodeObject.Toggles[2].TogglePosition;
        int idx3 = CodeObject.Toggles[3].TogglePosition;

		// Toggles 0 to 3 must read 3, 9, 5, 4, the same values Skip sets.
		if( idx0 == 3 && idx1 == 9 && idx2 == 5 && idx3 == 4)
		{	
			CodeObject.Toggles[0].DisableToggle();
			CodeObject.Toggles[1].DisableToggle();
			CodeObject.Toggles[2].DisableToggle();
			CodeObject.Toggles[3].DisableToggle();
			CodeObject.CurrentPosition = 0;

			ActionOnWin.RunAction();
            Game.Win();

            foreach (States_t state in RemoveStates)
            {
                ChapterData.instance.RemoveState(state);
            }
		}
		else if (idx3 != -1 && idx2 != -1 && idx1 != -1 && idx0 != -1)
		{
			CodeObject.Toggles[0].Toggle(-1);
			CodeObject.Toggles[1].Toggle(-1);
			CodeObject.Toggles[2].Toggle(-1);
			CodeObject.Toggles[3].Toggle(-1);	
			CodeObject.CurrentPosition = 0;
		}
	}
	
	/// <summary>
	/// Enters the button pressed.
	/// </summary>
	public void EnterButtonPressed()
	{
		TestCodes();
	}
	
	/// <summary>
	/// Clears the button pressed.
	/// </summary>
	public void ClearButtonPressed()
	{
		CodeObject.Toggles[0].Toggle(-1);
		CodeObject.Toggles[1].Toggle(-1);
		CodeObject.Toggles[2].Toggle(-1);
		CodeObject.Toggles[3].Toggle(-1);	
		// SetCurrentPosition also moves the cursor and saves the position when Persist is set,
		// unlike assigning CurrentPosition directly.
		CodeObject.SetCurrentPosition(0);
	}
}
