/*
 * Forwards a touch on this chit to its SliderGame only when its EnabledWhen conditions pass, and
 * always returns false.
 */
using UnityEngine;


public class SliderChit : EZSimpleHotSpot
{
	public SliderGame Game;
	public ChitPosition Position;

	// Called when object is touched
	protected override bool ClickActionSubclass(ref POINTER_INFO ptr)
	{
		Precondition failedCond = null;
		if( EnabledWhen.CheckConditions( ref failedCond ) )
		{
			Game.TryMove( this );
		}
		return false;
	}
}
