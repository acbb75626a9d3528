/*
 * Tracks a sixteen-cell grid of scrolling slot buttons against WinSlots. CheckSodukuWin lights a
 * pair of side glows for each line of cells whose values all match, and one glow for each
 * four-cell group, storing the group results in winA to winD. When all four groups match it wins
 * the mini game once. WinSoduku forces every cell to its winning value and runs the check again.
 */
using UnityEngine;

public class SodukuPuzzle : MonoBehaviour 
{
	
	public DungeonDoorButtons[] Buttons;
	public ShowHide[] Glows;
	public ShowHide[] SideGlows;
	public int[] WinSlots;
	public ActionOnHelper WinAction;
	/// <summary>
	/// Results of the four square-glow groups from the last check.
	/// </summary>
	public bool winA = false;
	public bool winB = false;
	public bool winC = false;
	public bool winD = false;
	public MiniGame Game;
	
	
	// Use this for initialization
	void Start () 
	{
		Game.Initialize(gameObject);
	}
	
	public void CheckSodukuWin () 
	{
		// Nothing in the body depends on i. It runs only when both arrays are non-empty, and it
		// indexes buttons and win slots 0 to 15, side glows 0 to 15 and glows 0 to 3.
		for (int i = 0; i < Buttons.Length && i < WinSlots.Length; i++) {
			
			//VERTICAL SIDE GLOWS
			if (Buttons[1].slotValue == WinSlots[1] && Buttons[2].slotValue == WinSlots[2] && Buttons[3].slotValue == WinSlots[3]) {
				SideGlows[0].Show(true, true);
				SideGlows[1].Show(true, true);
			}
			else {
				SideGlows[0].Hide(true, true);
				SideGlows[1].Hide(true, true);
			}

			if (Buttons[4].slotValue == WinSlots[4] && Buttons[6].slotValue == WinSlots[6] && Buttons[7].slotValue == WinSlots[7]) {
				SideGlows[2].Show(true, true);
				SideGlows[3].Show(true, true);
			}
			else {
				SideGlows[2].Hide(true, true);
				SideGlows[3].Hide(true, true);
			}
			
			// Each side-glow pair covers one line. Vertical lines use cells {1,2,3}, {4,6,7},
			// {8,9,10,11} and {12,13,14}; horizontal ones use {4,8,12}, {1,9,13}, {2,6,10,14} and
			// {3,7,11}. Cells 0, 5 and 15 belong to no line.
			if (Buttons[8].slotValue == WinSlots[8] && Buttons[9].slotValue == WinSlots[9] && Buttons[10].slotValue == WinSlots[10] && Buttons[11].slotValue == WinSlots[11]) {
				SideGlows[4].Show(true, true);
				SideGlows[5].Show(true, true);
			}
			else {
				SideGlows[4].Hide(true, true);
				SideGlows[5].Hide(true, true);
			}
			
			if (Buttons[12].slotValue == WinSlots[12] && Buttons[13].slotValue == WinSlots[13] && Buttons[14].slotValue == WinSlots[14]) {
				SideGlows[6].Show(true, true);
				SideGlows[7].Show(true, true);
			}
			else {
				SideGlows[6].Hide(true, true);
				SideGlows[7].Hide(true, true);
			}
			
			//HORIZONTAL SIDE GLOWS
			if (Buttons[4].slotValue == WinSlots[4] && Buttons[8].slotValue == WinSlots[8] && Buttons[12].slotValue == WinSlots[12]) {
				SideGlows[8].Show(true, true);
				SideGlows[9].Show(true, true);
			}
			else {
				SideGlows[8].Hide(true, true);
				SideGlows[9].Hide(true, true);
			}
			
			if (Buttons[1].slotValue == WinSlots[1] && Buttons[9].slotValue == WinSlots[9] && Buttons[13].slotValue == WinSlots[13]) {
				SideGlows[10].Show(true, true);
				SideGlows[11].Show(true, true);
			}
			else {
				SideGlows[10].Hide(true, true);
				SideGlows[11].Hide(true, true);
			}
			
			if (Buttons[2].slotValue == WinSlots[2] && Buttons[6].slotValue == WinSlots[6] && Buttons[10].slotValue == WinSlots[10] && Buttons[14].slotValue == WinSlots[14]) {
				SideGlows[12].Show(true, true);
				SideGlows[13].Show(true, true);
			}
			else {
				SideGlows[12].Hide(true, true);
				SideGlows[13].Hide(true, true);
			}
			
			if (Buttons[3].slotValue == WinSlots[3] && Buttons[7].slotValue == WinSlots[7] && Buttons[11].slotValue == WinSlots[11]) {
				SideGlows[14].Show(true, true);
				SideGlows[15].Show(true, true);
			}
			else {
				SideGlows[14].Hide(true, true);
				SideGlows[15].Hide(true, true);
			}
			
			
			
			//SQUARE GLOWS
			if (Buttons[1].slotValue == WinSlots[1] && Buttons[2].slotValue == WinSlots[2] && Buttons[3].slotValue == WinSlots[3] && Buttons[6].slotValue == WinSlots[6]) {
				// The groups {1,2,3,6}, {0,5,9,14}, {4,8,12,13} and {7,10,11,15} cover all sixteen
				// cells once, so winA to winD are all true exactly when every cell matches
				// WinSlots.
				Glows[0].Show(true, true);
				winA = true;
			}
			else {
				Glows[0].Hide(true, true);
				winA = false;
			}
			
			if (Buttons[0].slotValue == WinSlots[0] && Buttons[5].slotValue == WinSlots[5] && Buttons[9].slotValue == WinSlots[9] && Buttons[14].slotValue == WinSlots[14]) {
				Glows[1].Show(true, true);
				winB = true;
			}
			else {
				Glows[1].Hide(true, true);
				winB = false;
			}
			
			if (Buttons[4].slotValue == WinSlots[4] && Buttons[8].slotValue == WinSlots[8] && Buttons[12].slotValue == WinSlots[12] && Buttons[13].slotValue == WinSlots[13]) {
				Glows[2].Show(true, true);
				winC = true;
			}
			else {
				Glows[2].Hide(true, true);
				winC = false;
			}
			
			if (Buttons[7].slotValue == WinSlots[7] && Buttons[10].slotValue == WinSlots[10] && Buttons[11].slotValue == WinSlots[11] && Buttons[15].slotValue == WinSlots[15]) {
				Glows[3].Show(true, true);
				winD = true;
			}
			else {
				Glows[3].Hide(true, true);
				winD = false;
			}
			
			if (winA && winB && winC && winD) {
				// Game.bWon stops later checks, made while the grid is still solved, from winning
				// again.
				if (!Game.bWon)
				{
					Game.Win();
					WinAction.RunAction();
				}
			}

		}
	}
    
	/// <summary>
	/// Only slotValue is set, which needs WinSlots to be at least as long as Buttons. scrollIndex
	/// and the texture offsets stay as they were.
	/// </summary>
	public void WinSoduku() {
	  for (int i = 0; i < Buttons.Length; i++) {
         Buttons[i].slotValue = WinSlots[i];
      }     
      CheckSodukuWin();
    }
    
    // Cheat to skip
	public void Skip()	
	{
		WinSoduku();		
	}	

}
