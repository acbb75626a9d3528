/*
 * Represents one draggable tiling piece as a set of cell offsets from its anchor. Starting a drag
 * takes it off the board, moves it one unit lower in z than its resting depth and starts the
 * Dragger. Check, AddToPlacement and RemoveFromPlacement all turn the offsets into grid cells by
 * adding the anchor row and column.
 */
using UnityEngine;

public class NumbersGamePiece : EZSimpleHotSpot
{
	/// <summary>
	/// These are offsets, not grid cells. Occupies[0] is read as the upper-left cell.
	/// </summary>
	public	ChitPosition[]	Occupies;
	public	ChitPosition	Win;
	public	NumbersGame		theGame;
	private float			startZ;
	
	void 	Start()
	{
		startZ = gameObject.transform.localPosition.z;
	}
	protected override bool		ClickActionSubclass ( ref POINTER_INFO ptr )
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			theGame.RemovePlacement(this);
			Vector3 v = gameObject.transform.localPosition;
			// startZ was recorded in Start, so the piece always lifts relative to its resting
			// depth rather than its current one.
			v.z = startZ-1;
			gameObject.transform.localPosition = v;
			GetComponent<Dragger>().StartDrag();
		}
		return false;
	}

	public bool Check(int row,int column, System.Collections.Generic.List<ChitPosition> existingPlacement)
	{
		foreach(ChitPosition p in Occupies)
		{
			foreach(ChitPosition q in existingPlacement)
			{
				// Example: offsets (0,0) and (0,1) dropped at row 2, column 3 cover (2,3) and
				// (2,4). The drop is rejected if either cell is already listed; the grid bounds
				// are not tested.
				if( (p.Row+row)==q.Row &&
					(p.Column+column)==q.Column)
					{
						Debug.Log("Space Occupied "+q.Row+","+q.Column);
						return false;
					}
			}
		}
		return true;
	}
	
	public int GetUpperLeftRow()
	{
		// Both upper-left getters need Occupies to have at least one entry.
		return Occupies[0].Row;
	}
	
	public int GetUpperLeftColumn()
	{
		return Occupies[0].Column;
	}
				
	
	public void AddToPlacement(int row, int column , System.Collections.Generic.List<ChitPosition> existingPlacement)
	{
		foreach(ChitPosition p in Occupies)
		{
			existingPlacement.Add(new ChitPosition((row+p.Row),(column+p.Column)));
		}
	}
	
	public System.Collections.Generic.List<ChitPosition> RemoveFromPlacement(int row, int column , System.Collections.Generic.List<ChitPosition> existingPlacement)
	{
		System.Collections.Generic.List<ChitPosition> result = new System.Collections.Generic.List<ChitPosition>();
		// Keeps every listed cell that is not one of this piece's cells at that anchor. The result
		// is a new list, and the caller stores it.
		foreach(ChitPosition p in existingPlacement)
		{
			bool bFound = false;
			foreach(ChitPosition q in Occupies)
			{
				if (q.Row+row == p.Row && q.Column+column == p.Column)
				{
					bFound = true;
				}
			}
			if (!bFound)
				result.Add(p);
		}
		return result;
	}
}
