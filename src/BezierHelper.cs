/*
 * Moves a GameObject along one cubic Bezier segment. The constructor takes the four control
 * positions and places the object on the first. The owner then calls Update each frame until it
 * returns true, or calls Final to jump to the end.
 */
using UnityEngine;

public class BezierHelper {
	private Vector3[] pts;
	private bool bAnim;
	private float startTime;
	private float endTime;
	private GameObject gameObject;
	
	public BezierHelper(GameObject obj, GameObject[] bezPts, float duration) {
		gameObject = obj;
		
		pts = new Vector3[4];
		
		for (int i = 0; i < 4; ++i)
			pts[i] = bezPts[i].transform.position;
		
		gameObject.transform.position = pts[0];
		
		startTime = Time.time;
		endTime = startTime + duration;
		bAnim = true;
	}

	public bool Update() {
		if (bAnim) {
			// A zero duration lands here on the first call, so the division below never sees
			// endTime equal to startTime.
			if (Time.time >= endTime) {
				bAnim = false;
				gameObject.transform.position = pts[3];
			}
			else {
				float now = Time.time;
				float t = (now - startTime) / (endTime - startTime);
				
				gameObject.transform.position = Interp(t);
				
				Debug.Log("Animating along bezier path");
			}
		}
		return !bAnim;
	}
	
	public void Final() {
		if (bAnim) {
			gameObject.transform.position = pts[3];
			bAnim = false;
		}
	}
	
	public Vector3 Interp(float t) {
		Vector3 P0 = pts[0];
		Vector3 P1 = pts[1];
		Vector3 P2 = pts[2];
		Vector3 P3 = pts[3];
	
	    // This is the Bernstein form; at t = 0.5 the four weights are 0.125, 0.375, 0.375 and
	    // 0.125.
	    return cubed(1-t)*P0 + 3*sqr(1-t)*t*P1 + 3*(1-t)*sqr(t)*P2 + cubed(t)*P3;
	}
	float cubed(float f)	{ return f*f*f; }
	float sqr(float f) 		{ return f*f; }
}
