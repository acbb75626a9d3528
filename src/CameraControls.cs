/*
 * Pans and pinch-zooms an orthographic camera from up to two tracked pointers, listening ahead of
 * the UI through UIManager. A press records the pointer's id and position. Drags move the camera
 * so the world point under the finger, or under the midpoint of two fingers, stays fixed, and two
 * fingers also scale orthographicSize by the change in their spread. After every drag the stored
 * center, spread, position and size are rebased, so each drag is applied relative to the previous
 * one. The disabled state is saved per chapter through GameSave.
 */
using UnityEngine;

public class CameraControls : MonoBehaviour {
	/// <summary>
	/// Holds the ids and latest screen positions of up to two tracked fingers. numTracking counts
	/// the slots in use.
	/// </summary>
	int[] idTracking = new int[2];
	Vector3[] currPosTracking = new Vector3[2];
	Vector3 origCamPos;
	float origCamOrtho;
	int numTracking=0;
	Vector3 origFingerCenter;
	float origFingerDist;

	Vector3 DefaultCameraPosition;
	float 	DefaultCameraOrtho;

	/// <summary>
	/// Limits the zoom range. CamMaxOrtho also sets the pan bounds in ClampCamPosition.
	/// </summary>
	float CamMinOrtho = 4f;
	 float CamMaxOrtho = 12.03455f;
	 float CamMinXPos;
	 float CamMaxXPos;
	 float CamMinYPos;
	 float CamMaxYPos;	
	
	public bool bDisabled;
	private Vector3 Velocity = Vector3.zero;
	// Use this for initialization
	void Start () {
	
        // Reset restores these values, and ClampCamPosition centers its bounds on this position.
        DefaultCameraOrtho = camera.orthographicSize;
		DefaultCameraPosition = camera.transform.localPosition;
		Debug.Log("Initial cam pos: " + DefaultCameraPosition);


		UIManager.instance.SetMouseTouchPreUIListener( 1, MouseTouchListener );
		
		if (GameSave.GetChapterInt("camera_disabled",0)==1) {
			bDisabled=true;
			
		}
	}
	
	public void Enable()
	{
		Debug.Log("CameraControls.Enable" );
		bDisabled=false;
		GameSave.SetChapterInt("camera_disabled",0);
		
	}
	
	public void Reset()
	{
		Debug.Log("CameraControls.Reset" );
		camera.orthographicSize=DefaultCameraOrtho;
		camera.transform.localPosition=DefaultCameraPosition;
		numTracking=0;
		
	}
	
	/// <summary>
	/// Unlike Disable, this keeps the current zoom and position.
	/// </summary>
	public void DisableWithoutReset()
	{
		Debug.Log("CameraControls.DisableWithoutReset" );
		bDisabled=true;
		GameSave.SetChapterInt("camera_disabled",1);
		
	}
	
	public bool IsEnabled()
	{
		return !(bDisabled);
	}
	
	public void Disable()
	{
		Debug.Log("CameraControls.Disable" );
		Reset();
		GameSave.SetChapterInt("camera_disabled",1);
		bDisabled=true;
	}
	

	protected bool MouseTouchListener( POINTER_INFO ptr )
	{
		// While disabled, every event is reported as not handled.
		if ( bDisabled ) {
			return false;
		}
	
		bool bHandled = false;
		
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
		{
			if ( numTracking < 2 )
			{
				// Camera state is captured again on each new finger so later drags measure from
				// this moment.
				origCamPos = camera.transform.localPosition;
				origCamOrtho = camera.orthographicSize;
				
				Debug.Log("CameraControls started tracking finger: " + ptr.id );
				idTracking[numTracking] = ptr.id;
				currPosTracking[numTracking] = ptr.origPos;
				
				if ( numTracking == 0 )
				{
					origFingerCenter = ptr.origPos;
				}
				else 
				{
					// Once a second finger arrives, the reference point becomes the midpoint and
					// the reference size becomes the finger spread.
					origFingerCenter = ( currPosTracking[0] + currPosTracking[1] ) / 2.0f ;
					origFingerDist = Vector3.Distance( currPosTracking[0], currPosTracking[1]);
				}
				++numTracking;
			}
			// Presses are never reported as handled, even when a finger starts being tracked.
			bHandled = false;
		} 
		else if ( ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG )
		{
			bool bFinger = false;
			for ( int i = 0; i < numTracking && !bFinger; ++i )
			{
				if ( idTracking[i] == ptr.id )
				{
					currPosTracking[i] = ptr.devicePos;
					bFinger = true;
				}
			}
			if ( bFinger )
			{
				Debug.Log("TRACKING");
				
				Vector3 currFingerCenter;
				Vector3 recenterStartWorldPos = new Vector3(0,0,0);
				if ( numTracking == 1 )
				{
					currFingerCenter = currPosTracking[0];
				}
				else  
				{
					currFingerCenter = (currPosTracking[0] + currPosTracking[1]) / 2.0f;
				}
				
				if ( numTracking == 2 )
				{
					
					// For a pinch, the world point under the midpoint is taken before and after
					// resizing. Their difference is added to the camera position so that point
					// stays under the fingers.
					Vector3 currWorldEventPos = camera.ScreenToWorldPoint( currFingerCenter );
					
		            float currFingerDist = Vector3.Distance( currPosTracking[0], currPosTracking[1]);
	
					
		            float currFingerDistView = Vector3.Distance( camera.ScreenToViewportPoint(currPosTracking[0]), 
        	                                             camera.ScreenToViewportPoint(currPosTracking[1]) );
	
		            float zoom = 1.0f;
		            // A spread under 0.1 keeps zoom at 1. For example, a spread growing from 100
		            // to 200 px gives zoom 2, so ortho 10 becomes 5, then clamped to the range 4
		            // to 12.03455.
		            if (currFingerDist > 0.1)
		            {	
		                zoom = currFingerDist/origFingerDist;
		            }
		            float newOrtho = origCamOrtho / zoom;

					// Rebasing the spread and size here makes the next drag's zoom relative to
					// this one.
					origFingerDist = currFingerDist;
					
					if ( newOrtho < CamMinOrtho ) {
						newOrtho = CamMinOrtho;
					}
					
					if ( newOrtho > CamMaxOrtho ) {
						newOrtho = CamMaxOrtho;
					}
					origCamOrtho =  newOrtho;
					
					camera.orthographicSize = newOrtho;
						
					Vector3 translatedCurrWorldEventPos = camera.ScreenToWorldPoint( currFingerCenter );
		            recenterStartWorldPos = currWorldEventPos - translatedCurrWorldEventPos;
				}
				
				
				// The pan is the world distance from the previous finger center to the current
				// one, so dragging right moves the camera left.
				Vector3 newCamPos = origCamPos + recenterStartWorldPos +
					( camera.ScreenToWorldPoint( origFingerCenter ) 
						- camera.ScreenToWorldPoint ( currFingerCenter ) );
				
				
				newCamPos = ClampCamPosition( newCamPos );

				Velocity = (newCamPos-origCamPos) / Time.deltaTime;
				
				origFingerCenter = currFingerCenter;
				origCamPos = newCamPos;
				
				camera.transform.localPosition = newCamPos;
				
				bHandled = true;
				
			}
		} 
		else if ( ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) 
					|| ( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ) 
					|| ( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ) ) 
		{
			bool bUpdate = false;
			// Only ids being tracked end tracking. When the first of two fingers lifts, the second
			// is shifted into slot 0.
			if ( ( numTracking == 1 ) && ( idTracking[0] == ptr.id ) ) 
			{
				Debug.Log("CameraControls stopped tracking finger: " + ptr.id ); 
				numTracking = 0;
				bUpdate = true;
			}
			else if ( numTracking == 2 )
			{
				if ( idTracking[0] == ptr.id ) 
				{
					Debug.Log("CameraControls stopped tracking finger: " + ptr.id ); 
					numTracking = 1;
					idTracking[0] = idTracking[1];
					currPosTracking[0] = currPosTracking[1];
					bUpdate = true;
				}
				else if ( idTracking[1] == ptr.id )
				{
					Debug.Log("CameraControls stopped tracking finger: " + ptr.id ); 
					numTracking = 1;
					bUpdate = true;
				}
				if ( bUpdate ) 
				{
					// The center is rebased on the remaining finger so the next one-finger drag
					// does not jump from the old midpoint.
					origFingerCenter = currPosTracking[0];
				}
			}
			// Taps are never reported as handled, even when they end tracking.
			if ( bUpdate && ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) ) {
				bHandled = true;
			}	
		} 
	
		return bHandled;
	}
	
	Vector3 ClampCamPosition( Vector3 newCamPos )
	{
		
		Debug.Log("Clamp Position");
		
		 // The pan range is the gap between the maximum and current ortho sizes. For example, with
		 // size 8 and aspect 1.5, y may move ±4.03455 and x ±6.05 from the default position; at
		 // size 12.03455 the camera is locked in place.
		 CamMinYPos=-(CamMaxOrtho-camera.orthographicSize);
		 CamMaxYPos= (CamMaxOrtho-camera.orthographicSize);
		 CamMinXPos = camera.aspect * CamMinYPos;
		 CamMaxXPos=camera.aspect*CamMaxYPos;	
		
		 CamMinYPos+=DefaultCameraPosition.y;
		 CamMaxYPos+=DefaultCameraPosition.y;
		 CamMinXPos+=DefaultCameraPosition.x;
		 CamMaxXPos+=DefaultCameraPosition.x;	
		 
		newCamPos.x = Mathf.Max( CamMinXPos, newCamPos.x);
		newCamPos.x = Mathf.Min( CamMaxXPos, newCamPos.x);
		
		newCamPos.y = Mathf.Max( CamMinYPos, newCamPos.y);
        newCamPos.y = Mathf.Min( CamMaxYPos, newCamPos.y);
		
		return newCamPos;
	}

	// Update is called once per frame
	void Update () {
	}
}
