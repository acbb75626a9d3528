/*
 * Scrolls a slot texture one step at a time. ScrollUV sets a target offset one slot further on,
 * and LateUpdate interpolates the texture offset toward it over scrollDuration seconds, running
 * ActionsAfter on every frame of the scroll while the renderer is enabled.
 */
using UnityEngine;

public class DungeonDoorButtons : MonoBehaviour {
	public float scrollDuration = 0.5f;
	public int materialIndex;
	public int slotValue;
	public int numSlots = 4;
	public Vector2 scrollOffset;
	public int scrollIndex;
	public ActionOnHelper ActionsAfter; // variable to run after a click:

	public bool noStartOffset;
	
	private bool isMoving;
	private float scrollStartTime;
	private Vector2 scrollOffsetStart;
	private Vector2 scrollOffsetEnd;
	
	void Start(){
	
		if (noStartOffset) {
			renderer.material.SetTextureOffset("_MainTex", scrollOffset);
		}
	}
	
	void LateUpdate (){
		if (isMoving) {
			float t = (Time.time - scrollStartTime) / scrollDuration;
			if (t >= 1.0f) {
				scrollOffset = scrollOffsetEnd;
				isMoving = false;
			} else {
				scrollOffset = scrollOffsetStart + (scrollOffsetEnd - scrollOffsetStart) * t;
			}
			if (renderer.enabled){
				renderer.materials[materialIndex].SetTextureOffset("_MainTex", scrollOffset);
				ActionsAfter.RunAction();
			}
		}
	}
    public void ScrollUV() {
        // Calls made during a scroll are ignored, so scrollIndex and slotValue change at most once
        // per scroll.
        if (!isMoving) {
            isMoving = true;
            scrollIndex++;
            scrollStartTime = Time.time;
            scrollOffsetStart = scrollOffset;
            // The offset grows without wrapping while slotValue wraps: with numSlots 4, going from
            // scrollIndex 3 to 4 targets (0, 1.0) and gives slotValue 0.
            scrollOffsetEnd = scrollIndex * new Vector2(0.0f, 1.0f/numSlots);
            slotValue = scrollIndex % numSlots;
        }
    }
}
