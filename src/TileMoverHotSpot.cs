/*
 * A tile's tap target: taps forward it to TileMoverGame.Click, and Position is the tile's shared
 * TilePosition.
 */
using UnityEngine;

public class TileMoverHotSpot : EZSimpleHotSpot
{
public TilePosition Position;
public TileMoverGame theGame;

	protected override bool ClickActionSubclass( ref POINTER_INFO ptr )
	{
	    if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
	    {
	        theGame.Click(this);
	    }
	    return false;
	}
}
