/*
 * Passes each click on this letter hotspot to StarPuzzleScript.Press.
 */
using UnityEngine;

using InventorySystem;

public class StarPuzzleElement : EZSimpleHotSpot {
   	public StarPuzzleScript theGame;

   	protected override bool ClickActionSubclass(ref POINTER_INFO ptr) {
		theGame.Press(this);
		return false;
	}
}
