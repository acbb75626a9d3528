using UnityEngine;

// What a Dragger tells the object it was dropped on; the receiver sets lockedAfterDrop.
public class DraggingParams
{
	public GameObject dragObject;
	public GameObject droppedOn;
	/// <summary>
	/// Stays false unless the receiver sets it; the Dragger copies it into Locked after the drop.
	/// </summary>
	public bool lockedAfterDrop = false;
	public States_t stateChange;

	public DraggingParams(GameObject dragObject, GameObject droppedOn, States_t stateChangeOnDrop)
	{
		this.dragObject = dragObject;
		this.droppedOn = droppedOn;
		stateChange = stateChangeOnDrop;
	}
}
