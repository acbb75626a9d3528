/*
 * Forwards a pointer event to ClickDestination when it matches this hotspot's Type, or when it is
 * a tap while Type is DRAG, unless GlobalOff is set.
 */
using UnityEngine;

public class EZSimpleClickReflecter : EZSimpleHotSpot {
	public SceneInventoryHotSpot ClickDestination;

	private void Start () {
	}
	
	public override void OnInput(POINTER_INFO ptr) {
		if (GlobalOff)
			return;
		
		if (ptr.evt == Type || ((Type == POINTER_INFO.INPUT_EVENT.DRAG) && (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)))
			ClickDestination.MouseForwarding(ref ptr);
	}
}
