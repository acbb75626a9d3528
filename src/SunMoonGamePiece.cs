/*
 * A clickable piece that forwards taps to its SunMoonGame with its index, and stores its darkened
 * state as the overlay's active flag.
 */
using UnityEngine;

public class SunMoonGamePiece : EZSimpleHotSpot 
{
	public SunMoonGame theGame;
	public int index;
	public GameObject goOverlay;
	
	protected override bool ClickActionSubclass (ref POINTER_INFO ptr)
	{
		Debug.Log("Clicked");
		// Only tap events reach the game.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			theGame.Click(index);
		}
		return false;
	}

	public bool IsDarkened
	{
		get { return goOverlay.active; }
		set { goOverlay.active = value; }
	}
}
