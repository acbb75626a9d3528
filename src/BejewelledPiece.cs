/*
 * Shows one tile of the Bejewelled grid. It passes taps to the game and toggles an overlay to
 * darken itself.
 */
using UnityEngine;

public class BejewelledPiece : EZSimpleHotSpot
{
	public 	BejewelledGame	theGame;
	public	 int			row;
	public	 int			col;
	
	public			int		JewelType
	{
		get {return jewelType;}
		set{
			jewelType = value;
			// The jewel picks one cell of a 6x6 texture atlas. Type 8 gives jtRow 1 and jtCol 2,
			// so the offset is (2/6, 4/6); V is flipped so that row 0 is the top band.
			int jtRow = value/theGame.NumCols;
			int jtCol = value%theGame.NumCols;
			goJewel.renderer.material.mainTextureOffset = new Vector2(1.0f/theGame.NumCols*jtCol ,
				1.0f/theGame.NumRows*(theGame.NumRows-1-jtRow));
		}
	}
	
	private int jewelType;
	public	GameObject goOverlay;
	public 	GameObject goJewel;
	

	protected override bool		ClickActionSubclass ( ref POINTER_INFO ptr )
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			theGame.Click(row,col);
		}
		
		return false;
	}

	public void		SetDarkened(bool b)
	{
		goOverlay.active = b;
	}
	
	
}
