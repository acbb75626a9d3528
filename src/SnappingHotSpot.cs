/*
 * A drop target that snaps the dragged object onto SnapTo's world position, sets whether it stays
 * locked and runs an optional action.
 */
using UnityEngine;

public class SnappingHotSpot : MonoBehaviour {
	
	public GameObject SnapTo;
	public ActionOnHelper ActionOnDrop;
	public bool Lock = true;
	
	public void OnDrop(DraggingParams parms) {
		
		parms.dragObject.transform.position = SnapTo.transform.position;
		parms.lockedAfterDrop = Lock;
		
		if(ActionOnDrop != null) {
			ActionOnDrop.RunAction();
		}
		
	}

}
