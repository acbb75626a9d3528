/*
 * Runs an order puzzle in which each EntranceDoorButtons takes currentIndex as its press position.
 * Once every button is pushed, CheckDoorWin compares those positions with ButtonOrder. A wrong
 * order schedules a reset that Update performs 0.6 seconds later, restoring every button and
 * restarting the count at 0. A right order wins the mini game and runs WinAction.
 */
using UnityEngine;

public class EntranceDoorPuzzle : MonoBehaviour 
{
	
	/// <summary>
	/// Number of buttons pressed since the last reset; the next press takes this value as its
	/// position.
	/// </summary>
	public int currentIndex;
	public EntranceDoorButtons[] DoorButtons;
	public int[] ButtonOrder;
	public ActionOnHelper WinAction;
	
	public bool pendingReset;
	private float pendingTime;
	public MiniGame Game;

	// Use this for initialization
	void Start () 
	{
		Game.Initialize(gameObject);
	}
	
	
	public void SetButtonIndex () {
		currentIndex++;
	}
	
	public void Update () {
		// pendingTime is compared with Time.time on every frame, so the reset happens on the first
		// frame after the delay.
		if (pendingReset && pendingTime < Time.time){
			currentIndex = 0;
			for (int i = 0; i < DoorButtons.Length; i++) {
				DoorButtons[i].gameObject.GetComponent<ShowHide>().Show(true,true);
				DoorButtons[i].DepressedButton.Hide (true, true);
				DoorButtons[i].buttonPushed = false;
				DoorButtons[i].buttonIndex = 0;
				pendingReset = false;
			}
		}
	}
	
	public void CheckDoorWin() {
		// Returns quietly until every button is pushed, so a partial sequence is neither rejected
		// nor accepted.
		for (int i = 0; i < DoorButtons.Length; i++) {
			if (DoorButtons[i].buttonPushed == false) {
				return;
			}
		}
		for (int i = 0; i < DoorButtons.Length; i++) {
			// Button i must have been pressed at position ButtonOrder[i]; for example,
			// ButtonOrder[0] = 2 means it had to be the third press.
			if (DoorButtons[i].buttonIndex != ButtonOrder[i]) {
				Debug.Log("RESET!");
				pendingReset = true;
				pendingTime = Time.time + 0.6f;
				return;
			}
		}
		
		// Pass in Sun (2), Moon (1), Flower(5), Cactus(0), Bird, Red Berries(4), Blue Berries (6)
		Game.Win();
		WinAction.RunAction();
	}
	
	/// <summary>
	/// Needs at least seven buttons. Sets each press position to the fixed winning order
	/// 2,1,5,0,3,4,6 and shows the raised button image, leaving buttonPushed unchanged.
	/// </summary>
	public void SetButtonWinStates() {      
        DoorButtons[0].buttonIndex = 2;
        DoorButtons[0].gameObject.GetComponent<ShowHide>().Show(true,true);
		DoorButtons[0].DepressedButton.Hide (true, true);
		
		DoorButtons[1].buttonIndex = 1;
        DoorButtons[1].gameObject.GetComponent<ShowHide>().Show(true,true);
		DoorButtons[1].DepressedButton.Hide (true, true);

		DoorButtons[2].buttonIndex = 5;
        DoorButtons[2].gameObject.GetComponent<ShowHide>().Show(true,true);
		DoorButtons[2].DepressedButton.Hide (true, true);

		DoorButtons[3].buttonIndex = 0;
        DoorButtons[3].gameObject.GetComponent<ShowHide>().Show(true,true);
		DoorButtons[3].DepressedButton.Hide (true, true);

		DoorButtons[4].buttonIndex = 3;
        DoorButtons[4].gameObject.GetComponent<ShowHide>().Show(true,true);
		DoorButtons[4].DepressedButton.Hide (true, true);

		DoorButtons[5].buttonIndex = 4;
        DoorButtons[5].gameObject.GetComponent<ShowHide>().Show(true,true);
		DoorButtons[5].DepressedButton.Hide (true, true);

		DoorButtons[6].buttonIndex = 6;
        DoorButtons[6].gameObject.GetComponent<ShowHide>().Show(true,true);
		DoorButtons[6].DepressedButton.Hide (true, true);

     }
     
    // Cheat to skip
	public void Skip()	
	{
		SetButtonWinStates();
		Game.Win();
		WinAction.RunAction();
	}	
	
}
