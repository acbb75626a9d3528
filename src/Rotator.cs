/*
 * Turns its object from its starting local Euler angles toward Final in NumSteps equal steps,
 * where step k is the start plus k/NumSteps of the difference. Rotate moves one step, RotateToTime
 * animates to a chosen step, and RotateTo and FinishRotation set the pose at once. Update
 * interpolates the Euler angles in a straight line until endTime, then sets the end pose and runs
 * ActionsAfter.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
	public string objGUID = System.Guid.NewGuid().ToString();
	public float duration;
	public ActionOnHelper ActionsBefore, ActionsAfter;
	public int NumSteps;
	public Vector3 Final;
	public bool Loop;
	public float RandomDuration = 3.0f;
	
	private bool m_bRunActions = true;
	private Vector3 origRotation;
	private float startTime, endTime;
	public int currentStep;
	private System.Random Rand = new System.Random();
	
	Vector3 startRot, endRot;
	bool bRotating;
	
	
	
	void Start () {
		origRotation = gameObject.transform.localEulerAngles;
		
		// Applies a nonzero currentStep set before Start, without animation or actions.
		if (currentStep != 0) {
			float percent = (float)(currentStep)/(float)(NumSteps);
			gameObject.transform.localEulerAngles = origRotation + ( percent * (Final - origRotation) );
		}
	}
	
	public void RandomRotate () {
		startTime = Time.time;
		endTime = Time.time + RandomDuration; 
		startRot = gameObject.transform.localEulerAngles;
		
		float percent = 1.0f/(float)(NumSteps);
		// Aims at one step's z multiplied by a number from 15 to 19, so the ring spins several
		// turns. With z going from 0 to 360 over 4 steps, m = 17 gives 1530 degrees, and
		// currentStep 17 % 4 = 1 matches the 90 degrees the ring lands on.
		endRot = origRotation + ( percent * (Final - origRotation) );
		float z = endRot.z;
		int m = Rand.Next (15, 20);
		currentStep = m % NumSteps;
		z *= m;
		endRot.z = z;
		bRotating = true;
	}
	
	public void RotateTo(int step) {
		currentStep = step;
		float percent = (float)(currentStep)/(float)(NumSteps);
		gameObject.transform.localEulerAngles = origRotation + ( percent * (Final - origRotation) );
	}
	
	public void RotateToTime(int step, float duration, bool bRunActions = true) {
		if (bRotating)
			return;
		
		m_bRunActions = bRunActions;
		float percent = (float)(currentStep)/(float)(NumSteps);
		startRot = origRotation + ( percent * (Final - origRotation) );
		
		currentStep = step;
		percent = (float)(currentStep)/(float)(NumSteps); 
        endRot = origRotation + ( percent * (Final - origRotation) );
		startTime = Time.time;
		endTime =  Time.time + duration;
		bRotating = true;

	}
	
	public void Rotate () {
		Rotate (true);
	}

	public void Rotate (bool bRunActions) {
		// With Loop set, a call past the last step restarts at 0 and then moves to step 1; without
		// Loop, calls at the last step do nothing.
		if (currentStep >= NumSteps && Loop)
			currentStep = 0;
		if (bRotating || currentStep >= NumSteps)
			return;
		
		m_bRunActions = bRunActions;
		startTime = Time.time;
		endTime = Time.time + duration;
		currentStep++;
		startRot = gameObject.transform.localEulerAngles;
		
		float percent = (float)(currentStep)/(float)(NumSteps);
		float percentold = (float)(currentStep-1)/(float)(NumSteps);
		
		startRot = origRotation + ( percentold * (Final - origRotation) );
		
		endRot = origRotation + ( percent * (Final - origRotation) );
		
		if (m_bRunActions && ActionsBefore != null)
			ActionsBefore.RunAction();
		
		// A zero or negative duration applies the new pose and runs ActionsAfter right away
		// instead of animating.
		if (duration <= 0.0f) {
			gameObject.transform.localEulerAngles = endRot;
			if (m_bRunActions && ActionsAfter != null)
				ActionsAfter.RunAction();
		}
		else
			bRotating = true;
	}
	
	bool IsRotating () {
		return bRotating;
	}
	
	public void FinishRotation () {
		if (bRotating) {
			gameObject.transform.localEulerAngles = endRot;
			bRotating = false;
			if (m_bRunActions && ActionsAfter != null)
				ActionsAfter.RunAction();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (bRotating) {
			if (Time.time >= endTime) {
				gameObject.transform.localEulerAngles = endRot;
				bRotating = false;
				if (m_bRunActions && ActionsAfter != null)
					ActionsAfter.RunAction();
			}
			else {
				float t = (Time.time - startTime) / (endTime - startTime);
				
				Vector3 rot = startRot;
				// Interpolating the Euler parts rather than quaternions lets targets of many
				// turns, such as RandomRotate's, spin the whole way.
				rot.x = rot.x + (t * (endRot.x - startRot.x));
				rot.y = rot.y + (t * (endRot.y - startRot.y));
				rot.z = rot.z + (t * (endRot.z - startRot.z));
				
				gameObject.transform.localRotation = Quaternion.Euler(rot);
			}
		}
	}
}   
