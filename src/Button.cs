/*
 * Swaps a hotspot between an unpressed and a pressed visual in response to pointer events from an
 * EZSimpleHotSpot. Awake registers InputDelegate on that hotspot. The delegate moves the Pressed
 * object onto the button and shifts Unpressed away, then restores both on release, on move-off, or
 * shortly after a tap. It also rewrites the event it receives, so the hotspot sees press and
 * move-off as no change and a release over the button as a tap. A subclass can cancel a tap by
 * returning true from TapOverride.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
	public GameObject Pressed;
	public GameObject Unpressed;
	public Vector3    OffscreenPos;
	public bool       bTracking;
	public EZSimpleHotSpot	theHotSpot;

    private bool pendingEndTrack = false;
    private float endTrackTime = 0;
		
	/// <summary>
	/// Each found object replaces the original reference and is placed at the original's position,
	/// moved slightly lower in z. The original Pressed renderer is hidden. When Unpressed is null,
	/// this button's own object name and position are used instead.
	/// </summary>
	private void LoadPrefixButtons( string strPrefix )
	{
		if ( Pressed != null )
		{
			string strPressed = strPrefix + Pressed.name;
			GameObject localePressed = GameObject.Find( strPressed );
			if ( localePressed == null )
			{
				Debug.Log("Can't find locale Button " + strPressed );
			}
			else
			{
				Vector3 pos = Pressed.transform.position;
				pos.z-=.11f;
				
				localePressed.transform.position = pos;
				
				Pressed.renderer.enabled = false;
				Pressed = localePressed;
			}
		}
		if ( Unpressed != null )
		{
			Debug.Log("Unpressed " + Unpressed.name );
			string strUnpressed = strPrefix + Unpressed.name;
			GameObject localeUnpressed = GameObject.Find( strUnpressed );
			if ( localeUnpressed == null )
			{
				Debug.Log("Can't find locale button " + strUnpressed );
			}
			else
			{
				Vector3 pos = Unpressed.transform.position;
				pos.z -= .1f;
				
				localeUnpressed.transform.position = pos;
				
				Unpressed = localeUnpressed;
			}
		} else {
			string strUnpressed = strPrefix + gameObject.name;
			GameObject localeUnpressed = GameObject.Find( strUnpressed );
			if ( localeUnpressed == null )
			{
				Debug.Log("Can't find locale button " + strUnpressed );
			}
			else
			{
				Vector3 pos = gameObject.transform.position;
				pos.z-=.1f;
				
				localeUnpressed.transform.position = pos;
				
				Unpressed = localeUnpressed;
			}
		}
	}
	
	void Awake()
	{
		theHotSpot.AddInputDelegate(InputDelegate);
	}
	
	void Update()
	{
		if ( pendingEndTrack && Time.time > endTrackTime )
		{
			pendingEndTrack = false;
            Debug.Log("pendingEndTrack");
            PressedToUnpressed();
		}
	}
	
	public void InputDelegate( ref POINTER_INFO ptr )
	{
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS ) 
		{
			if ( !bTracking )
			{
				UnpressedToPressed();
			}
			// The hotspot returns early on NO_CHANGE, so a press changes only the visuals and
			// never fires a click.
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
		}
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			if ( !bTracking )
			{
				UnpressedToPressed();
			}
            // A tap has no separate release event, so the pressed look is held for 0.2 s before
            // Update reverts it.
            pendingEndTrack = true;
            endTrackTime = Time.time + .2f;
		}
		else if ( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE )
		{
			if ( bTracking )
			{
				PressedToUnpressed();
			}
			// Rewriting RELEASE as TAP makes the hotspot's default TAP type fire when the finger
			// lifts over the button.
			ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
		}
		else if ( ( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ) || ( ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF ) )
		{
			if ( bTracking )
			{
				PressedToUnpressed();
			}
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
		}
		
		// This catches both genuine taps and releases converted above, so TapOverride sees both.
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			if ( TapOverride() )
			{
				ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
			}
		}	
		
	}

	public virtual bool TapOverride()
	{
		return false;
	}
	
	public virtual void PressOverride()
	{
	}
	
	private void UnpressedToPressed()
	{
		if ( !bTracking )
		{
			PressOverride();
			
			bTracking = true;
			if ( Pressed != null )
			{
				// The parked position is saved so PressedToUnpressed can return Pressed there.
				OffscreenPos = Pressed.transform.position;	
				Vector3 newPos = transform.position;
				newPos.z = Pressed.transform.position.z;
				Pressed.transform.position = newPos;
				if ( Unpressed != null )
				{
					// Unpressed is pushed 40 units aside and brought back by the matching +40 in
					// PressedToUnpressed. The bTracking guard keeps the two moves paired so the
					// offset never accumulates.
					Unpressed.transform.Translate( -40,-40,0);
				}				
			}
		}		
	}
	
	protected void PressedToUnpressed()
	{
		if ( bTracking )
		{
			bTracking = false;
			if ( Pressed != null )
			{
				Pressed.transform.position = OffscreenPos;
				if ( Unpressed != null )
				{
					Unpressed.transform.Translate( 40,40,0);
				}
			}
		}
	}
}
