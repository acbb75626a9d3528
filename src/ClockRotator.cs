using UnityEngine;
using System;

/// <summary>
/// Clock rotator.
/// </summary>
public class ClockRotator : MonoBehaviour 
{
	/// <summary>
	/// The duration of the rotation.
	/// </summary>
	public float duration = 0;
	
    /// <summary>
    /// Action Object to run when you reach a certain step.
    /// </summary>
    public ActionOnHelper Action;
	
	//	internal stuff
	private float  startTime;
	private float  endTime;
	private int	   currentStep;		//	The start of the animation is step 0
	private Vector3 startRot;
	private Vector3 endRot;
	private bool   bRotating;

    public MiniGame Game;

	public string objGUID = System.Guid.NewGuid().ToString();
    public Vector3 Angle = new Vector3(0,0,30);
	public int ActionAtStep = 11;
    public bool SupportsSkip = true;
		
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
        // Game is only touched here, so it may stay unassigned when SupportsSkip is false.
        if (SupportsSkip)
        {
            Game.Initialize(this.gameObject);
        }

		currentStep= 0;
		// The saved step is keyed by objGUID, so that value must stay the same between sessions
		// for the dial to be restored; 0 means nothing saved and leaves the rotation as placed.
		currentStep = GameSave.GetChapterInt(objGUID, 0);

		if( currentStep != 0 )
		{
            Vector3 rot = new Vector3(0, 0, 0);
            // For example step 3 with the default Angle of (0,0,30) gives a z rotation of 90.
            rot += (currentStep * Angle);
			this.gameObject.transform.localRotation = Quaternion.Euler(rot);
		}
	}
	
	/// <summary>
	/// Rotate this instance.
	/// </summary>
	public void Rotate()
	{
		// Calls made mid-turn are ignored, so one turn never advances the step twice.
		if( bRotating == true ) return;
		
        startRot = this.gameObject.transform.eulerAngles;
		startTime = Time.time;
		endTime = Time.time + duration;

        // The step wraps from 11 to 0 whatever Angle is; with 30 degrees that is one full turn.
        currentStep++;
        if (currentStep == 12)
            currentStep = 0;

		bRotating = true;
	}

    public void Skip()
    {
        currentStep = ActionAtStep;
        Vector3 rot = new Vector3(0, 0, 0);
        rot += (currentStep*Angle);
        this.gameObject.transform.localRotation = Quaternion.Euler(rot);
        GameSave.SetChapterInt(objGUID, currentStep);

        if (Action != null)
        {
            Action.RunAction();
        }
    }
	
	/// <summary>
	/// Determines whether this instance is rotating.
	/// </summary>
	/// <returns><c>true</c> if this instance is rotating; otherwise, <c>false</c>.</returns>
	private bool IsRotating()
	{
		return bRotating;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		if( bRotating == true )
		{
			// With duration 0 this branch is taken on the first Update, so the division below
			// never sees a zero span.
			if( Time.time >= endTime )
			{
				// Snapping to exactly one Angle past the start keeps rounding in inter from
				// building up over turns.
				Vector3 rot = startRot;
				rot += Angle;
				this.gameObject.transform.localRotation = Quaternion.Euler(rot);
				
				// Any step other than ActionAtStep reverts the action, so turning past it undoes
				// it.
				if (currentStep == ActionAtStep && Action != null)
				{ 
                    Action.RunAction();
				}
                else if (Action != null)
                {
                    Action.Revert();                    
                }

				//	Write out to game saves
                GameSave.SetChapterInt(objGUID, currentStep);
				
				bRotating = false;
			}
			else
			{
				// inter runs from 0 toward 1; e.g. 0.25 s into a 0.5 s turn gives 0.5, half of
				// Angle.
				float inter = (Time.time - startTime)/(endTime - startTime);
                Vector3 rot = startRot;
                rot += inter * Angle;
				this.gameObject.transform.localRotation = Quaternion.Euler(rot);
			}
		}
	}
}
