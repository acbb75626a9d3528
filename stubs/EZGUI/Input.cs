// Stand-in for the EZ GUI (Above and Beyond Software) input types the scripts use: POINTER_INFO with
// EZ GUI's INPUT_EVENT order, the input delegates, IUIObject/IUIContainer, and MOUSE_BUTTON_ID of the
// game's customised UIManager.
using UnityEngine;

public struct POINTER_INFO
{
	// EZ GUI's order: inspector fields store the ordinals.
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }

	public INPUT_EVENT evt;
	public int id;
	public Vector3 devicePos;
	public Vector3 origPos;
	public Vector3 inputDelta;
	public RaycastHit hitInfo;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);

public interface IUIContainer { }

public interface IUIObject
{
	void OnInput(POINTER_INFO ptr);
	void AddInputDelegate(EZInputDelegate del);
}

public enum MOUSE_BUTTON_ID { BUTTON_LEFT = 0 }
