using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// Mr creeps.
/// used in - WWE 2
/// last update chapter 3
/// </summary>
public class MrCreeps : MonoBehaviour 
{
	/// <summary>
	/// The penta points games object positions in the level.
	/// </summary>
	public GameObject [] PentaPoints;

	/// <summary>
	/// The slot game object that is on the screen.
	/// </summary>
	public GameObject [] Slots;
	
	/// <summary>
	/// The winning objects to test for correctness.
	/// </summary>
	public GameObject [] WinningSlots;

	/// <summary>
	/// The first mover that moves the game object.
	/// </summary>
	private MoveHelper mover1 = null;
	
	/// <summary>
	/// The second mover that moves the game object.
	/// </summary>
	private MoveHelper mover2 = null;
	
	/// <summary>
	/// The action on win, run if all the bars are in the right position.
	/// </summary>
	public ActionOnHelper ActionOnWin;

    /// <summary>
    /// The amount of time it takes an object move.
    /// </summary>
    public float Duration = 0.4f;

    public MiniGame Game;

	/// <summary>
	/// The creeps.
	/// </summary>
	private List<creeps_move> Moves = new List<creeps_move>();
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
        Game.Initialize(this.gameObject);

		// Each start position has a row for each of the other four, so any click off the empty
		// slot finds a move.
		Moves.Add(new creeps_move(1,4,2,1));
		Moves.Add(new creeps_move(1,3,5,1));
		Moves.Add(new creeps_move(1,2,5,1));
		Moves.Add(new creeps_move(1,5,2,1));
		
		Moves.Add(new creeps_move(2,4,1,2));
		Moves.Add(new creeps_move(2,5,3,2));
		Moves.Add(new creeps_move(2,3,1,2));
		Moves.Add(new creeps_move(2,1,3,2));
		
		Moves.Add(new creeps_move(3,5,2,3));
		Moves.Add(new creeps_move(3,1,4,3));
		Moves.Add(new creeps_move(3,2,4,3));
		Moves.Add(new creeps_move(3,4,2,3));
		
		Moves.Add(new creeps_move(4,1,3,4));
		Moves.Add(new creeps_move(4,2,5,4));
		Moves.Add(new creeps_move(4,5,3,4));
		Moves.Add(new creeps_move(4,3,5,4));
		
		Moves.Add(new creeps_move(5,3,1,5));
		Moves.Add(new creeps_move(5,2,4,5));
		Moves.Add(new creeps_move(5,4,1,5));
		Moves.Add(new creeps_move(5,1,4,5));		

		// Loaded after the table is built, and places pieces from saved names.
		LoadState();
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// A finished mover is dropped, and CanMove then allows the next click.
		if( mover1 != null && mover1.Update() == true )
			mover1 = null;
		if( mover2 != null && mover2.Update() == true )
			mover2 = null;
	}
	
	/// <summary>
	/// Determines if we can move a creeps.
	/// </summary>
	/// <returns><c>true</c> if this object can move; otherwise, <c>false</c>.</returns>
	private bool CanMove()
	{
		// Clicks are ignored while either piece is still moving.
		return ( mover1 == null && mover2 == null );
	}

    public void Skip()
    {
        for (int i = 0; i < WinningSlots.Length; ++i)
        {
            Slots[i] = WinningSlots[i];
            if (Slots[i] != null)
            {
                Slots[i].transform.position = PentaPoints[i].transform.position;
            }
        }

        TestWin();
    }
	/// <summary>
	/// Tests the win.
	/// </summary>
	private void TestWin()
	{
		bool bResult = true;
		// Stops at the first mismatch.
		for(int i = 0; bResult == true && i < WinningSlots.Length; i++)
		{
			if( WinningSlots[i] != Slots[i] )
				bResult = false;
		}
		
		if(bResult == true && ActionOnWin != null )
		{
            Game.Win();
			ActionOnWin.RunAction();
		}
	}
	
	/// <summary>
	/// Gets the open slot.
	/// </summary>
	/// <returns>The open slot.</returns>
	private int GetOpenSlot()
	{
		// Returns a 1-based position, or 0 when no slot is empty; no row has endPos 0, so such a
		// click moves nothing.
		for( int i = 0; i < Slots.Length; i++ )
		{
			if( Slots[i] == null )
				return i+1;
		}
		
		Debug.Log("Mr Creeps... Internal Error");
		return 0;
	}
	
	/// <summary>
	/// Creepses the move table.
	/// </summary>
	/// <param name="curPos">Current position.</param>
	/// <param name="newPos">New position.</param>
	private void CreepsMoveTable(int curPos, int newPos)
	{
		foreach( creeps_move eachMove in Moves)
		{
			if( eachMove.startPos == curPos && eachMove.endPos == newPos)
			{
				// Only the first matching row is used.
				MoveMulti(eachMove.startPos, eachMove.endPos, eachMove.adjacentFrom, eachMove.adjacentTo);
				break;
			}
		}
		
		// State is saved and the win tested even when no row matched.
		SaveState();
		
		TestWin();
	}
	
	/// <summary>
	/// Saves the state off to disk.
	/// </summary>
	private void SaveState()
	{
		for( int i = 0; i < Slots.Length; i++ )
		{
			if( Slots[i] != null )
			{
				// Pieces are saved by name, and LoadState matches on name, so names in Slots must
				// differ.
				GameSave.SetChapterString("Creeps" + i.ToString(), Slots[i].name);
			}
			else
			{
				// The "empty" marker differs from the default read back when nothing was saved,
				// which keeps the scene layout.
				GameSave.SetChapterString("Creeps" + i.ToString(), "empty");
			}
		}
	}
	
	private void LoadState()
	{
		// Built in a separate array because the name lookup searches Slots, which must stay intact
		// until every position is matched.
		GameObject [] theNewPositions = new GameObject[Slots.Length];
			
		
		for( int i = 0; i < Slots.Length; i++ )
		{
			string strName = GameSave.GetChapterString("Creeps" + i.ToString(), string.Empty);
			if( strName == null || strName.Length == 0 )
			{
				//	We didn't read a game... assume this is the first play through
				theNewPositions[i] = Slots[i];
			}
			else if( strName == "empty" )
			{
				theNewPositions[i] = null;
			}
			else
			{
				// A saved name with no matching piece leaves the position empty.
				for( int j = 0; j < Slots.Length; j++ )
				{
					if( Slots[j] != null && Slots[j].name == strName)
					{
						theNewPositions[i] = Slots[j];
						break;
					}
				}
			}
		}
		
		for( int i = 0; i < theNewPositions.Length; i++ )
		{
			Slots[i] = theNewPositions[i];
			
			if( Slots[i] != null )
			{
				Slots[i].transform.localPosition = PentaPoints[i].transform.localPosition;
			}
		}
	}
	
	/// <summary>
	/// Moves the multi.
	/// </summary>
	/// <param name="start1">Start1.</param>
	/// <param name="end1">End1.</param>
	/// <param name="start2">Start2.</param>
	/// <param name="end2">End2.</param>
	private void MoveMulti(int start1, int end1, int start2, int end2)
	{
		// Converts 1-based positions to array indices.
		Vector3 startLocal1 = PentaPoints[start1-1].transform.localPosition;
		Vector3 endLocal1 = PentaPoints[end1-1].transform.localPosition;
		Vector3 startLocal2 = PentaPoints[start2-1].transform.localPosition;
		Vector3 endLocal2 = PentaPoints[end2-1].transform.localPosition;
		
        mover1 = new MoveHelper(Slots[start1 - 1], startLocal1, endLocal1, Duration);
        mover2 = new MoveHelper(Slots[start2 - 1], startLocal2, endLocal2, Duration);
		
		// Order matters: with empty 4 and click 1, slot 4 takes piece 1 before slot 1 takes piece
		// 2, then slot 2 is emptied.
		Slots[end1-1] = Slots[start1 - 1];
		Slots[end2-1] = Slots[start2 - 1];
		Slots[start2-1] = null;	
	}
	
	/// <summary>
	/// Clicks the slot1.
	/// </summary>
	private void ClickSlot1()
	{
		if( CanMove() == false ) return;
		
		int openSlot = GetOpenSlot();
		if( openSlot == 1 ) return;
		
		CreepsMoveTable(1, openSlot);
	}
	
	/// <summary>
	/// Clicks the slot2.
	/// </summary>
	private void ClickSlot2()
	{
		if( CanMove() == false ) return;
		
		int openSlot = GetOpenSlot();
		if( openSlot == 2 ) return;
		
		CreepsMoveTable(2, openSlot);
	}
	
	private void ClickSlot3()
	{
		if( CanMove() == false ) return;
		
		int openSlot = GetOpenSlot();
		if( openSlot == 3 ) return;
		
		CreepsMoveTable(3, openSlot);
	}
	
	private void ClickSlot4()
	{
		if( CanMove() == false ) return;
		
		int openSlot = GetOpenSlot();
		if( openSlot == 4 ) return;
		
		CreepsMoveTable(4, openSlot);
	}
	
	private void ClickSlot5()
	{
		if( CanMove() == false ) return;
		
		int openSlot = GetOpenSlot();
		if( openSlot == 5 ) return;
		
		CreepsMoveTable(5, openSlot);
	}
}

internal class MoveHelper
{
	private float startTime;
	private float endTime;
	
	private Vector3 startPos;
	private Vector3 endPos;
	
	private GameObject gameObject;
	private bool bMoving;
	
	public MoveHelper( GameObject go, Vector3 _startPos, Vector3 _endPos, float duration)
	{
		gameObject = go;
		startPos = _startPos;
		endPos = _endPos;
		
		startTime = Time.time;
		endTime = Time.time + duration;
		
		bMoving = true;
	}
	
	/// <summary>
	/// GetDuration
	/// </summary>
	public float Duration 
    {
        get { return endTime - startTime; }
		
	}

    public void Finish()
    {
        gameObject.transform.localPosition = endPos;
        bMoving = false;
    }

	/// <summary>
	/// Update
	/// </summary>
	public bool Update()
	{
		if( bMoving == true )
		{
			// With zero duration this branch ends the move at once, so the division below never
			// sees zero.
			if( Time.time >= endTime )
			{
				gameObject.transform.localPosition = endPos;
				bMoving = false;
			}
			else
			{
				// Fraction of the move done, e.g. 0.1 s into a 0.4 s move gives 0.25.
				float inter = (Time.time - startTime)/(endTime - startTime);
				Vector3 local = startPos;
				
				local.x += (inter*(endPos.x - startPos.x));
				local.y += (inter*(endPos.y - startPos.y));
				local.z += (inter*(endPos.z - startPos.z));
				gameObject.transform.localPosition = local;
			}
		}
		// True once the object has reached endPos.
		return !bMoving;
	}
}

internal class creeps_move
{
	public int startPos;
	public int endPos;
	public int adjacentFrom;
	public int adjacentTo;
	
	public creeps_move( int _startPos, int _endPos, int _adjacentFrom, int _adjacentTo )
	{
		startPos = _startPos;
		endPos = _endPos;
		adjacentFrom = _adjacentFrom;
		adjacentTo = _adjacentTo;
	}
}
