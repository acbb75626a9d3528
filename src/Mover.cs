/*
 * Moves its object's local position from where it stood at Start to the target position. The move
 * is linear over duration seconds in Update, or instant when duration is zero or less. With
 * Toggle, a move from the target goes back to the start and reverts ActionsBefore and ActionsAfter
 * instead of running them. The moved state is saved through GameSave under objGUID, and Start
 * restores it when the scene loads again.
 */
using UnityEngine;
using System;

public class Mover : MonoBehaviour 
{
	public float duration;
	public ActionOnHelper ActionsBefore;
	public ActionOnHelper ActionsAfter;
	public Vector3 position;
	public bool Toggle;
	public bool bMoved;
	
	private bool bMoving;
	private Vector3 origPosition;
	private float startTime;
	private float endTime;
	private Vector3 startPos;
	private Vector3 endPos;
	
	/// <summary>
	/// This is the key for the saved state, so it must stay the same between loads.
	/// </summary>
	public string objGUID = Guid.NewGuid().ToString();
	public bool Persist = true;
	public bool UseCurrentPosAsStartPos;
	
	// Use this for initialization
	void Start () {
		origPosition = this.gameObject.transform.localPosition;
		// Need to make sure we are in the same state we were in when we left.
		bool state = false;
		if ( Persist && (GameSave.instance != null) && (GameSave.instance.ReadMovedState(objGUID,out state)) )
		{
			bMoved = state;
		}
		if ( bMoved )
		{
			gameObject.transform.localPosition = position;
		}
	}
	
	public void Move()
	{
		startTime = Time.time;
		endTime = Time.time + duration;
		// Toggle reverses only when the object is at the target. A Move called mid-way therefore
		// heads to the target again.
		if ( Toggle && (gameObject.transform.localPosition == position) ) {
			startPos = position;
			endPos = origPosition;
			bMoved=false;
		} else {
	    	if ( UseCurrentPosAsStartPos ) {
				startPos = gameObject.transform.localPosition;
			} else {
				startPos = origPosition;
			}
			endPos = position;
			bMoved=true;
		}
		if ( GameSave.instance != null )
		{
			// The state is saved when the move begins, before it finishes.
			GameSave.instance.WriteMovedState(objGUID,bMoved);
		}
		if (ActionsBefore != null)
		{
			if ( Toggle && (endPos == origPosition))
			{
				ActionsBefore.Revert();
			} else {
				ActionsBefore.RunAction();
			}
		}
		if ( duration <= 0.0f )
		{
			gameObject.transform.localPosition = endPos;
			if (ActionsAfter != null)
			{
				if ( Toggle && (endPos == origPosition))
				{
					ActionsAfter.Revert();
				} else {
					ActionsAfter.RunAction();
				}
			}
		} else {
			bMoving = true;
		}
	}

	bool IsMoving()	
	{
		return bMoving;
	}

	// Update is called once per frame
	void Update () {
		if ( bMoving )
		{
			
			
			if ( Time.time >= endTime )
			{
				gameObject.transform.localPosition = endPos;
				bMoving = false;
				if (ActionsAfter != null)
				{
					if ( Toggle && (endPos == origPosition))
					{
						ActionsAfter.Revert();
					} else {
						ActionsAfter.RunAction();
					}
				}
			} else {
				// For example, duration 2 with 0.5 s elapsed gives ratio 0.25, a quarter of the
				// way from startPos to endPos.
				float ratio = (Time.time-startTime)/(endTime-startTime);

				Vector3 currPos = startPos;
				currPos.x += ratio * ( endPos.x - startPos.x );
				currPos.y += ratio * ( endPos.y - startPos.y );
				currPos.z += ratio * ( endPos.z - startPos.z );
				gameObject.transform.localPosition = currPos;
			}
		}
	}
}
