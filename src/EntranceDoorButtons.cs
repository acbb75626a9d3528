/*
 * A door button that, on its first click, records how many buttons were pressed before it,
 * advances the shared counter and runs its follow-up actions. Later clicks are ignored until the
 * puzzle resets it.
 */
using UnityEngine;

public class EntranceDoorButtons : MonoBehaviour 
{
	
	public int buttonIndex;

	public EntranceDoorPuzzle Controller;
	
	public ShowHide DepressedButton;
	public ActionOnHelper ActionsAfter; // variable to run after a click:
	
	public bool buttonPushed;
	
	public void ButtonClick () 
	{
		if (!buttonPushed) {
			buttonIndex = Controller.currentIndex;
			buttonPushed = true;
			Controller.SetButtonIndex();
			ActionsAfter.RunAction();
		}
	}
}
