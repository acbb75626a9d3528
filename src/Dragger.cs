/*
 * Lets a GameObject be dragged by pointer and dropped on target objects. StartDrag registers a
 * pointer listener that passes drag events to MouseMoved and releases to MouseUp. MouseMoved moves
 * the object in world space, clips it to DragBounds and hit-tests the targets. MouseUp hands the
 * drop to a SnappingHotSpot on the hit target, or sends MethodName to NotifyObj, or animates the
 * object back to where the drag began. With Persist set, the local position and the lock flag are
 * saved under objGUID and restored in Start.
 */
using UnityEngine;
using System;

public class Dragger : MonoBehaviour {
	
	public bool Persist = false;
	public GameObject[] HotSpots;
	public GameObject DragBounds;
	public bool Locked = false;
	/// <summary>
	/// Save key prefix: the position is stored under it and the lock flag under it plus "lock".
	/// </summary>
	public string objGUID = System.Guid.NewGuid().ToString();
	
	private bool m_bDragging = false;
	private FadeOutIn m_anim = null;
	/// <summary>
	/// Target currently under the dragged object, or null; MouseUp reads it to choose the drop
	/// path.
	/// </summary>
	private GameObject m_lastHit = null;
	
	public GameObject NotifyObj;
	public bool FindScreenInvObjects;
	public bool DropBackOnFail = true;
	public bool bLocalCoords;
	public string MethodName;
	public string MissDropMethod;
	public States_t StateChangeOnDrop;
	public ActionOnHelper ActionOnDrop;
	public bool FixedZ;
	
	Vector3 origPos;
	AnimateFromTo m_fallbackAnim;
	private SceneInventoryHotSpot[] siHotSpots;
	
	public Inventory_Items_t Inventory;
	
	// Use this for initialization
	void Start () {
		
		if(Persist) {
			Vector3 newPos = new Vector3();
			if(GameSave.instance.ReadVector3(objGUID, ref newPos)) {
				gameObject.transform.localPosition = newPos;
			}
			// The current Locked value is the default when nothing has been saved.
			Locked = GameSave.GetChapterInt(objGUID + "lock", Locked == true ? 1 : 0) != 0;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// The hover pulse only advances while a drag is active.
		if(m_bDragging && null != m_anim) {
			if(m_anim.Update()) {
				m_anim = null;
			}
		}

		// The position is saved only after the return animation ends, so the stored value is the
		// spot where the drag began.
		if(null != m_fallbackAnim) {
			if(m_fallbackAnim.Animate()) {
				m_fallbackAnim = null;
				SaveDragger();
			}
		}
	}
	
	public bool IsDragging() {
		return m_bDragging;
	}
	
	public void StartDrag() {
		
		Debug.Log("StartDrag");
		
		// Locked objects cannot be dragged. A second call during a drag is ignored, so the
		// listener is never added twice.
		if(Locked) {
			return;
		}
		if(false == m_bDragging) {
		
			
			// Paired with Utils.EnableMouseEvents in MouseUp.
			Utils.DisableMouseEvents();
			m_lastHit = null;
			
			Debug.Log("Dragger.StartDrag" + gameObject.name);
			
			origPos = gameObject.transform.localPosition;
			
			// Scene inventory hotspots are collected from the current level once per drag; MouseUp
			// releases them.
			if(FindScreenInvObjects) {
				GameObject level = LevelFader.GetCurrentLevel();
				siHotSpots = level.GetComponentsInChildren<SceneInventoryHotSpot>();
				Debug.Log("Dragger.StartDrag siHotSpots " + siHotSpots.Length);
			}
			else {
				siHotSpots = null;
			}
		
			UIManager.instance.AddMouseTouchPostUIListener((int)MOUSE_BUTTON_ID.BUTTON_LEFT, MouseListener );

			m_bDragging = true;
		}
	}
	
	protected void MouseListener(POINTER_INFO ptr) {
		
		if(!Utils.GoodTouch(ref ptr))
			return;
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG) {
			MouseMoved(ref ptr);
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF) { //Android Cancel
			MouseUp();
		}
		else if(!Utils.IsTouching()) { //catch all in case we miss an event
			MouseUp();
		}
	}
	
	/// <summary>
	/// Performs a drop without a pointer; HotSpots[index] must carry a SnappingHotSpot component.
	/// </summary>
	public void DropOnSnappingHotSpot(int index) {
		SnappingHotSpot snapping = HotSpots[index].GetComponent<SnappingHotSpot>();
		DraggingParams parms = new DraggingParams(gameObject, HotSpots[index], StateChangeOnDrop);
		snapping.OnDrop(parms);
		Locked = parms.lockedAfterDrop;
		SaveDragger();
	}
	
	private void MouseUp() {
		if(m_bDragging) {
			
			// Runs on every release, whether or not a target was hit.
			if(ActionOnDrop != null) {
				ActionOnDrop.RunAction();
			}
			
			Debug.Log("Stop Drag  " + gameObject.name);
			
			UIManager.instance.RemoveMouseTouchPostUIListener((int)MOUSE_BUTTON_ID.BUTTON_LEFT, MouseListener ); 
			
			if(null != m_anim) {
				m_anim.KillFade();
			}
			m_anim = null;
			
			if(null != m_lastHit) {
				
				DraggingParams parms = new DraggingParams(gameObject, m_lastHit, StateChangeOnDrop);
				
				// A SnappingHotSpot on the target takes the drop. Otherwise NotifyObj receives
				// MethodName with the params through SendMessage, and either receiver can set
				// lockedAfterDrop.
				SnappingHotSpot ss = m_lastHit.GetComponent<SnappingHotSpot>();
				if(null != ss) {
					ss.OnDrop(parms);
					Locked = parms.lockedAfterDrop;
				}
				else {
					NotifyObj.SendMessage(MethodName, parms );
					Locked = parms.lockedAfterDrop;
				}
				
				SaveDragger();
				
			}
			else if(DropBackOnFail) {
			
				// Animates the object back to origPos over the inventory animation time; Update
				// saves the position once the animation finishes.
				m_fallbackAnim = new AnimateFromTo(gameObject, gameObject.transform.localPosition,
					origPos, 0.0f, InventoryController.instance.InvAnimTime, 0.0f, true);
				
				if(MissDropMethod.Length > 0) {
					NotifyObj.SendMessage(MissDropMethod);
				}
			}
			else {
				SaveDragger();
			}
			Utils.EnableMouseEvents();
			
			m_bDragging = false;
			siHotSpots = null;
		}
	}
	
	public GameObject HitTest(Vector3 pos) {
		
		// Explicit HotSpots are tested first, and the first overlap wins. Scene hotspots count
		// only if Inventory is NONE or the hotspot accepts that item.
		if(HotSpots != null) {
			for(int i = 0; i < HotSpots.Length; i++) {
				if(Utils.BoxCollide(HotSpots[i], ref pos))
					return HotSpots[i];
			}
		}
		
		if(siHotSpots != null) {
			for(int i = 0; i < siHotSpots.Length; i++) {
				if(Utils.BoxCollide(siHotSpots[i].gameObject, ref pos))
				{
					if(Inventory == Inventory_Items_t.NONE || siHotSpots[i].HitTestWantsInventory(Inventory))
						return siHotSpots[i].gameObject;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Clamps only x and y to the DragBounds box; z is left as given.
	/// </summary>
	private Vector3 ClipToDragBounds(Vector3 pos) {
		if(DragBounds != null) {
			Rect bbox = Utils.GetGameObjectBox(DragBounds);
			if(pos.x < bbox.xMin) {
				pos.x = bbox.xMin;
			}
			else if(pos.x > bbox.xMax) {
				pos.x = bbox.xMax;
			}
			
			if(pos.y < bbox.yMin) {
				pos.y = bbox.yMin;
			}
			else if(pos.y > bbox.yMax) {
				pos.y = bbox.yMax;
			}	
		}
		return pos;
	}
	
	public void MouseMoved(ref POINTER_INFO ptr) {
		
		if(!m_bDragging) {
			return;
		}
		
		// Events with no pointer movement are ignored.
		if(0 == ptr.inputDelta.sqrMagnitude) {
			return;
		}
		
		Vector3 pos = ptr.devicePos;
		// The z set here is the distance that ScreenToWorldPoint uses; the x offset is added in
		// screen space, before the conversion.
		pos.z = InventoryController.instance.ItemWorldZ;
		pos.x = pos.x + InventoryController.instance.GetXOffset();
		pos = Camera.main.ScreenToWorldPoint(pos);
		
		if(DragBounds != null) {
			pos = ClipToDragBounds(pos);
		}
		
		
		GameObject hit = HitTest(pos);
		if(hit != null) {
			// The fade pulse starts only when moving onto a target from none. Leaving all targets
			// stops it looping rather than cutting it off.
			if(m_lastHit == null) {
				m_anim = new FadeOutIn(gameObject, 0.6f, 0.6f, 0.5f);
			}
			m_lastHit = hit;
		}
		else if(null != m_lastHit) {
			if(null != m_anim) {
				m_anim.SetLoop(false);
			}
			m_lastHit = null;
		}
		// FixedZ keeps the object's own depth instead of the converted one.
		if(FixedZ)
			pos.z = gameObject.transform.position.z;

		gameObject.transform.position = pos;
	}
	
	private void SaveDragger()
	{
		if(Persist)
		{
			GameSave.instance.WriteVector3(objGUID, gameObject.transform.localPosition);
			GameSave.SetChapterInt(objGUID + "lock", Locked == true ? 1 : 0);
		}
	}
}
