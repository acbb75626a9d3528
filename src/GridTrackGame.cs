using UnityEngine;

/// <summary>
/// Draggable piece that slides along one axis. Once a drag starts, a post-UI listener follows the
/// pointer until it is released.
/// </summary>
public class GridTrackElement : EZSimpleHotSpot
{
	public bool Horizontal;	// track or flag indicating pieces own track
	public GridTrackGame Game;
	public bool MouseListenerInstalled = false;

	void Start()
	{
		Type = POINTER_INFO.INPUT_EVENT.DRAG;
	}

	// Called when object is touched
	protected override bool ClickActionSubclass(ref POINTER_INFO ptr)
	{
		// The flag stops a second listener from being added while a drag is already being
		// followed. It is cleared only on release.
		if( !MouseListenerInstalled && ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG )
		{
			Vector3 pos = ptr.devicePos;
			pos.z = 8;	// closer to camera than pieces
			pos = Camera.main.ScreenToWorldPoint(pos);

			Game.TryMovePiece( this, pos );

			// Start listening for mouse moves for game piece
			UIManager.instance.AddMouseTouchPostUIListener( 1, new UIManager.PointerInfoDelegate(MouseListener) );
			MouseListenerInstalled = true;
		}
		return false;
	}
	protected void MouseListener(POINTER_INFO ptr)
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG )
		{
			Vector3 pos = ptr.devicePos;
			pos.z = 8;	// closer to camera than pieces
			pos = Camera.main.ScreenToWorldPoint(pos);

			Game.TryMovePiece( this, pos );
		}
		else if( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF )
		{
			// This is a new delegate for the same method on the same instance. Delegates compare
			// equal by target and method, so it removes the one added on drag start.
			UIManager.instance.RemoveMouseTouchPostUIListener( 1, new UIManager.PointerInfoDelegate(MouseListener) );
			MouseListenerInstalled = false;

			// A win is checked only when the drag ends, not on every move.
			Game.DoneMovePiece();
		}
	}
}

public class GridTrackGame : MonoBehaviour
{
	public GridTrackElement[] GameElements;		// game pieces.  
	public GameObject[] WinPositions;			// where to put them on win
	public float winTolerance = 0.2f;			// how close to win position to be considered win

	public float Duration = 0.3f;				// duration of piece slide
	MoveHelper mover;

	public GameObject Bounds;					// bounds to stay within

	public ActionOnHelper ActionOnWin;			// action to run on win
	public MiniGame Game;

	// Use this for initialization
	void Start()
	{
		Game.Initialize(gameObject);
	}
	
	// Update is called once per frame
	void Update()
	{
		if(mover!=null && mover.Update())
			mover = null;
	}

	/// <summary>
	/// Check if pieces are on track.  Call when piece done moving.
	/// </summary> 
	void CheckWin()
	{
		// Pieces and win positions are paired by index, and entries past the shorter array are
		// ignored. If either array is empty, the loop never runs and the game wins at once.
		for( int i = 0; i < WinPositions.Length && i < GameElements.Length; i++ )
		{
			float min;
			float max;
			if( GameElements[i].Horizontal )
			{
				// Only the axis the piece travels along is tested. For example, a win x of 3.0
				// with tolerance 0.2 accepts x from 2.8 to 3.2.
				min = WinPositions[i].transform.position.x - winTolerance;
				max = WinPositions[i].transform.position.x + winTolerance;
			}
			else
			{
				min = WinPositions[i].transform.position.y - winTolerance;
				max = WinPositions[i].transform.position.y + winTolerance;
			}

			if( GameElements[i].Horizontal )
			{
				if( !((GameElements[i].transform.position.x >= min && GameElements[i].transform.position.x <= max )) )
				{
					Debug.Log( "Game Element " + GameElements[i].name + "not on grid" );
					return;
				}
			}
			else
			{
				if( !((GameElements[i].transform.position.y >= min && GameElements[i].transform.position.y <= max )) )
				{
					Debug.Log( "Game Element " + GameElements[i].name + "not on grid" );
					return;
				}
			}
		}
		Game.Win();
		ActionOnWin.RunAction();
	}

	/// <summary>
	/// Snap pieces to win positions.
	/// </summary>
	void Skip()
	{
		for( int i = 0; i < WinPositions.Length && i < GameElements.Length; i++ )
		{
			// Only the track axis is snapped; the other coordinates and z stay as they are.
			Vector3 newPos = GameElements[i].transform.position;
			if( GameElements[i].Horizontal )
				newPos.x = WinPositions[i].transform.position.x;
			else
				newPos.y = WinPositions[i].transform.position.y;
			GameElements[i].transform.position = newPos;
		}
		CheckWin();
	}
	
	// check for bounds on a new position for an element
	public void TryMovePiece( GridTrackElement pc, Vector3 globalPos )
	{
		// Clipping runs first, so the collision check below sees only positions already inside
		// Bounds.
		ClipToBounds( pc, ref globalPos );
		if( pc.Horizontal )
			MoveOnHorzTrack( pc, globalPos );
		else
			MoveOnVertTrack( pc, globalPos );
	}

	public void DoneMovePiece()
	{
		CheckWin();
	}

	// restrict newPos to Bounds
	void ClipToBounds( GridTrackElement elem, ref Vector3 pos )
	{
		Vector3 oldPos = elem.transform.position;
		// The collide box is read from the transform, so the piece is moved to the candidate
		// position briefly and put back before anything else reads it.
		elem.transform.position = pos;

		Rect elemRct = Utils.GetCollideBox( elem.gameObject );
		elem.transform.position = oldPos;
		Rect boundsRect = Utils.GetCollideBox( Bounds );

		Debug.Log( "ClipToBounds " + boundsRect.xMin + "," + boundsRect.yMin + "," + boundsRect.xMax + "," + boundsRect.yMax + "} from " + elemRct );

		// The clamp keeps the box edge on the bounds edge. For example, with bounds xMin 0 and
		// piece width 2, pos.x becomes 1.
		if( elemRct.xMin < boundsRect.xMin )
			pos.x = boundsRect.xMin + elemRct.width / 2;
		else if( elemRct.xMax > boundsRect.xMax )
			pos.x = boundsRect.xMax - elemRct.width / 2;

		if( elemRct.yMin < boundsRect.yMin )
			pos.y = boundsRect.yMin + elemRct.height / 2;
		else if( elemRct.yMax > boundsRect.yMax )
			pos.y = boundsRect.yMax - elemRct.height / 2;
	}

	void MoveOnHorzTrack( GridTrackElement elem, Vector3 newPos )
	{
		Vector3 pos = elem.transform.position;
		// y and z come from the current position, so a horizontal piece never leaves its row or
		// depth.
		newPos.z = pos.z;

		newPos.y = pos.y;	// can only move horz
		elem.gameObject.transform.position = newPos;

		// check for collisions
		bool done = false;
		Rect size1 = Utils.GetCollideBox( elem.gameObject );
		foreach( GridTrackElement e in GameElements )
		{
			// Only vertical pieces can block a horizontal one.
			if( e != elem && !e.Horizontal )
			{
				Rect size2 = Utils.GetCollideBox( e.gameObject );
				// The side is judged from the position before the move. A drag that jumps past a
				// blocker's centre is still stopped on the near side.
				if( pos.x < e.transform.position.x  &&  in_between2( size1.yMin, size1.yMax, size2.yMin, size2.yMax)  &&  size1.xMax > size2.xMin )
				{
					// The piece rests 0.05 short of the blocker's edge. For example, blocker xMin
					// 4 and width 1 give x 3.45.
					pos.x = size2.xMin - size1.width / 2-0.05f;
					done = true;
					break;
				}
				else if( pos.x > e.transform.position.x  &&  in_between2( size1.yMin, size1.yMax, size2.yMin, size2.yMax)  &&  size1.xMin < size2.xMax )
				{
					pos.x = size2.xMax + size1.width / 2+0.05f;
					done = true;
					break;
				}
			}
		}

		// With no hit, the position set above stays.
		if( done )	// go back to last good position
			elem.gameObject.transform.position = pos;
	}

	// Return true if rect1 overlaps rect2
	bool in_between2( float v, float v2, float min, float max)
	{
		return (v >= min && v <= max) || (v2 >= min && v <= max);
	}

	void MoveOnVertTrack( GridTrackElement elem, Vector3 newPos )
	{
		Vector3 pos = elem.transform.position;
		newPos.z = pos.z;

		newPos.x = pos.x;	// can only move vert

		// A vertical move is limited to 1 unit per call. For example, a target of 5 from y 2 gives
		// 3.
		if( newPos.y < pos.y && pos.y - newPos.y > 1 )
			newPos.y = pos.y - 1;
		else if( newPos.y > pos.y && newPos.y - pos.y > 1 )
			newPos.y = pos.y + 1;

		elem.gameObject.transform.position = newPos;

		// check for collisions
		Rect size1 = Utils.GetCollideBox( elem.gameObject );
		bool done = false;
		foreach( GridTrackElement e in GameElements )
		{
			if( e != elem && e.Horizontal )
			{
				Rect size2 = Utils.GetCollideBox( e.gameObject );
				// This mirrors the horizontal check, with the axes swapped.
				if( pos.y < e.transform.position.y && in_between2( size1.xMin, size1.xMax, size2.xMin, size2.xMax) && size1.yMax > size2.yMin )
				{
					pos.y = size2.yMin - size1.height / 2-0.05f;
					done = true;
					break;
				}
				else if( pos.y > e.transform.position.y && in_between2( size1.xMin, size1.xMax, size2.xMin, size2.xMax) && size1.yMin < size2.yMax )
				{
					pos.y = size2.yMax + size1.height / 2+0.05f;
					done = true;
					break;
				}
			}
		}

		if( done )
			elem.gameObject.transform.position = pos;
	}
}
