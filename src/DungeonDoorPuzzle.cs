/*
 * Checks a row of scrolling slot buttons against WinSlots and, on the first full match, marks the
 * mini game won and runs both win actions.
 */
using UnityEngine;

public class DungeonDoorPuzzle : MonoBehaviour 
{
	public DungeonDoorButtons[] Buttons;
	public int[] WinSlots;
	public ActionOnHelper WinAction;
	public ActionOnHelper SecondWinAction;
	public MiniGame Game;
	
	// Use this for initialization
	void Start () 
	{
		Game.Initialize(gameObject);
	}
	
	public void CheckDoorPuzzleWin () 
	{
		if (Game.bWon) return;	// the last slider's scroll sends this each frame
		// Only indices present in both arrays are compared, so extra buttons or win slots are
		// ignored.
		for (int i = 0; i < Buttons.Length && i < WinSlots.Length; i++) {
			if (Buttons[i].slotValue != WinSlots[i]){
				return;
			}
		}
		Game.Win();
		WinAction.RunAction();
		SecondWinAction.RunAction();
	}
	
	public void SetSliderPuzzle() {
      for (int i = 0; i < Buttons.Length; i++) { 
         Buttons[i].slotValue = 0;
         // ScrollUV increments this to 4, so with four slots the target is one full texture
         // height; a button that is already scrolling ignores the call and keeps scrollIndex 3.
         Buttons[i].scrollIndex = 3;
         Buttons[i].ScrollUV();
      }
  }
	
	// Cheat to skip
	public void Skip()	
	{
		SetSliderPuzzle();
		Game.Win();
		WinAction.RunAction();
		SecondWinAction.RunAction();		
	}	
}
