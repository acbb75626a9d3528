using UnityEngine;

/// <summary>
/// Game and Position are set by AsylumDoorPuzzle.Start. Position becomes the piece's index in
/// Pieces.
/// </summary>
public class AsylumDoorPuzzlePiece : EZSimpleHotSpot 
{
    public enum State
    {
        normal = 0,
        blue = 1,
        red = 2,
        complete = 4  //turns green.

    }

    //type of puzzle piece
    public enum PieceType
    {
        moon,
        eye,
        skull
    }
    public State PuzzleState;
    public PieceType PuzzleType;

    public int Position; //this must be unique.
    public AsylumDoorPuzzle Game;
    
	// Use this for initialization
	void Start () 
	{
    }

    protected override bool ClickActionSubclass( ref POINTER_INFO ptr)
	{
		Game.Click(this);
		return false;
	}
}
