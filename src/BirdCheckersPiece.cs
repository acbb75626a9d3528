/*
 * Passes every click on a bird, of any event type, to BirdCheckersGame.TryMove.
 */
using UnityEngine;

public class BirdCheckersPiece: EZSimpleHotSpot
{
	public enum type	{
		red = 0,
		blue
	}
	public	BirdCheckersGame	theGame;
	public	int					Position;
	public	type				birdType;
	/*
	r=0,r=1,r=2			open=3		b=4,b=5,b=6
	*/
	
	protected override bool		ClickActionSubclass ( ref POINTER_INFO ptr )
	{


		theGame.TryMove(this);
		
		
		return false;
	}

}
