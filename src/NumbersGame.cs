/*
 * Runs a tiling puzzle in which shaped pieces are dropped onto a grid. existingPlacement lists
 * every occupied cell, and OnBoardObjs records each placed piece with its anchor. TryPlacePiece
 * accepts a drop only if the piece overlaps no occupied cell, then records it, snaps it and checks
 * for a win. RemovePlacement undoes a record when a piece is dragged off. The game wins once every
 * tile is on the board.
 */
using UnityEngine;

public class NumbersGame : MonoBehaviour
{
	public	NumbersGamePiece[]	GameTiles;
	
	private System.Collections.Generic.List<ChitPosition>existingPlacement = new System.Collections.Generic.List<ChitPosition>();
	/// <summary>
	/// The anchor is kept so that RemovePlacement can recompute which cells the piece covers.
	/// </summary>
	private System.Collections.Generic.List<piece_placement>OnBoardObjs = new System.Collections.Generic.List<piece_placement>();
	public NumbersGameHotSpot theView;
	public ActionOnHelper ActionOnWin;
	public States_t AdditionalState;
	public	MiniGame		Game;
	
	void	Start ()
	{
		Game.Initialize(this.gameObject);
	}

	public void	Skip()
	{
		existingPlacement.Clear();
		OnBoardObjs.Clear();
		foreach(NumbersGamePiece p in GameTiles)
		{
			int Row = p.Win.Row;
			int Column = p.Win.Column;
			p.AddToPlacement(Row,Column,existingPlacement);
			OnBoardObjs.Add(new piece_placement(p,Row,Column));
			theView.Snap(p,Row,Column);
		}
		CheckWin();
	}
	
	public void CheckWin ()
	{
		// Every tile must be placed before anything else is checked.
		if (OnBoardObjs.Count != GameTiles.Length)
		{
			Debug.Log("NumbersGame CheckWin- OnBoardCount "+OnBoardObjs.Count);
			return;
		}
		
		// This scan over rows 0-9 and columns 0-5 only logs empty cells; it does not stop the win.
		for (int i=0;i<6;i++)
		{
			for (int j=0;j<10;j++)
			{
				if (IsOccupied(j,i)==false)
				{
					Debug.Log("Slot "+i+" "+j+"not occupied");
				}
			}
		}
		Debug.Log("NumbersGame Win");
		Game.Win();
		ActionOnWin.RunAction();
		ChapterData.instance.AddState(AdditionalState);
	}
	
	private bool IsOccupied(int row , int column)
	{
		foreach(ChitPosition cp in existingPlacement)
		{
			if (cp.Row==row && cp.Column==column)
				return true;
		}
		return false;
	}
	
	public void TryPlacePiece(NumbersGameHotSpot view , GameObject go ,int row , int column)
	{
		NumbersGamePiece np = go.GetComponent<NumbersGamePiece>();
		if (np == null)
		{
			Debug.Log("No NumbersGamePiece on Drop");
		}
		else if (np.Check(row,column,existingPlacement) == true)
		{
			// Check only tests for overlap with occupied cells. A passing piece adds its cells, is
			// recorded and snaps into place.
			np.AddToPlacement(row,column,existingPlacement);
			OnBoardObjs.Add(new piece_placement(np,row,column));
			view.Snap(np,row,column);
			CheckWin();
		}
	}
	
	public void RemovePlacement(NumbersGamePiece pc)
	{
		for (int i=0;i<OnBoardObjs.Count;i++)
		{
			if (OnBoardObjs[i].piece == pc)
			{
				// Rebuilds the cell list without this piece's cells. The loop breaks right after
				// the removal, so the index shift does not matter; a piece that is not on the
				// board changes nothing.
				existingPlacement = pc.RemoveFromPlacement(OnBoardObjs[i].Row,OnBoardObjs[i].Column,existingPlacement);
				OnBoardObjs.Remove(OnBoardObjs[i]);
				break;
			}
		}
	}
}
/// <summary>
/// Pairs a placed piece with the anchor row and column where it was dropped.
/// </summary>
class piece_placement
{
	public piece_placement(NumbersGamePiece _pc , int _Row , int _Column)
	{
		piece = _pc;
		Row = _Row;
		Column = _Column;
	}
	public NumbersGamePiece piece;
	public int Row;
	public int Column;
}
