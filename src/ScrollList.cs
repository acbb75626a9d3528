/*
 * Moves an object between NumSteps evenly spaced positions, each step shifting its local position
 * by ScrollStepX and ScrollStepY. Position changes at once, while a MoveHelper that Update
 * advances animates the move.
 */
using UnityEngine;

public class ScrollList : MonoBehaviour {
	
	public float ScrollStepY = 1.25f;
	public float ScrollStepX = 0.0f;
	public int NumSteps = 5;
	
	public float Speed = 0.5f;
	
	public int ScrollPosition = 0;
	
	private MoveHelper mover = null;
	// Use this for initialization
	void Start () {
		// Applies the starting ScrollPosition as an offset from the position the object was placed
		// at.
		float localX = ScrollPosition * ScrollStepX;
		float localY = ScrollPosition * ScrollStepY;
		Vector3 v = gameObject.transform.localPosition;
		v.x += localX;
		v.y += localY;
		gameObject.transform.localPosition = v;
	}
	
	public int Position { 
		get { return ScrollPosition; } 
	}
	
	public int Steps {
		get { return NumSteps; }
	}
	
	/// <summary>
	/// Wraps from the last position to 0; StepBack wraps from 0 to the last.
	/// </summary>
	public void Step() {
		int newStep = ScrollPosition + 1;
		if(newStep >= NumSteps) {
			newStep = 0;
		}
		
		ScrollTo(newStep);
	}
	
	public void StepBack() {
		int newStep = ScrollPosition - 1;
		if(newStep < 0) {
			newStep = Steps - 1;
		}
		
		ScrollTo(newStep);
	}
	
	public void ScrollTo(int position) {
		
		// Finishing the previous move first makes the new move start from the previous target.
		// Example: going from 4 to 0 with ScrollStepY 1.25 gives a delta of -4, so the object
		// moves 5 units down.
		if(mover != null) {
			mover.Finish();
		}
		
		int delta = ScrollPosition - position;
		delta *= -1;
		
		float localX = delta * ScrollStepX;
		float localY = delta * ScrollStepY;
		
		Vector3 newPos = gameObject.transform.localPosition;
		newPos.x += localX;
		newPos.y += localY;
		 
		mover = new MoveHelper(gameObject, gameObject.transform.localPosition, newPos, Speed);
		
		ScrollPosition = position;
		
	}
	
	# region MonoBehaviour Messages
	// Update is called once per frame
	void Update () {
		if(null != mover) {
			if(mover.Update()) {
				mover = null;
			}
		}
	}
	# endregion
}
