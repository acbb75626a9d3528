/*
 * Clickable piece that, on click, asks its puzzle to move it along the pointer's drag delta.
 */
using UnityEngine;

public class FountainPuzzlePiece : EZSimpleHotSpot
{
    public FountainPuzzle Puzzle;
    public puzzle_piece_type ID;
    public int position;

	protected override bool ClickActionSubclass( ref POINTER_INFO ptr)
	{
		Puzzle.TryMovePiece(this, ptr.inputDelta);
		return false;
	}
}
