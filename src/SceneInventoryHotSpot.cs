/*
 * A scene slot that holds one inventory item and lets the player take it back or drag it
 * elsewhere. OnDropInventoryItem accepts an item and returns any item already held to the
 * inventory. LoadInvItem then builds a clone of the new item with a Dragger added, and the Dragger
 * reports back here through the OnDraggerDrop and OnDraggerMissDrop messages. ClickActionSubclass
 * turns taps and drags on the slot into a return to inventory or a drag of the clone, depending on
 * siType. The held item and the disabled flag are saved under objGUID and restored in Initialize.
 */
using UnityEngine;
using System;

public class SceneInventoryHotSpot : EZSimpleHotSpot {
	public Inventory_Items_t[] ItemsList;
	public TYPE siType = TYPE.Dragger;
	public ScreenInventoryProxy[] Displays;
	/// <summary>
	/// Save key: the held item is stored under it as an int, with 0 meaning empty, and the disabled
	/// flag under it plus "disabled".
	/// </summary>
	public string objGUID = System.Guid.NewGuid().ToString();
	
	/// <summary>
	/// Clone of the held item, carrying a Dragger; null when the slot is empty.
	/// </summary>
	public GameObject cloneObj = null;
	public GameObject cloneDisplayObj = null; //clone object for AttachedObject type spots
	public Inventory_Items_t CurrentItem = Inventory_Items_t.NONE;
	public ConditionalStringAction[] DropStrings;
	
	/// <summary>
	/// Length of the current quick run of DRAG events; TypeBackAndDragger uses it to tell a drag
	/// from a tap.
	/// </summary>
	int nDragEvents = 0;
	float lastDragTime = 0.0f;
	/// <summary>
	/// True while the clone is being dragged; ShowingInventory is false during this time.
	/// </summary>
	bool bDragging = false;
	
	public bool Disabled = false;
	
	/// <summary>
	/// Set when HideObject has moved an object 1000 units up, so that ShowObject knows to move it
	/// back.
	/// </summary>
	public bool bOffsetHide;
	
	/// <summary>
	/// How the slot reacts to input: None ignores it, Dragger drags the clone on any event,
	/// TapBackToInventory returns the item on a tap, and TapBackAndDragger does both.
	/// </summary>
	public enum TYPE
	{
		None,
		Dragger,
		TapBackToInventory,
		TapBackAndDragger
	}
	
	// Use this for initialization
	void Start () {
		Initialize();
	}
	
	protected void Initialize() {
		if(GameSave.instance != null) {
			// A stored 0 means the slot was empty.
			int intItem = GameSave.GetChapterInt(objGUID,0);
			if(intItem != 0) {
				LoadInvItem((Inventory_Items_t)intItem);
			}
			
			int intDisabled = GameSave.GetChapterInt(objGUID + "disabled", Disabled == true ? 1 : 0);
			if(intDisabled != 0) {
				Disabled = true;
			}
			else {
				Disabled = false;
			}
		}
	}
	
	public void Disable() {
		Disabled = true;
		GameSave.SetChapterInt(objGUID + "disabled", 1);
	}
	
	public bool ShowingInventory {
		get {
			return (CurrentItem != Inventory_Items_t.NONE && !bDragging);
		}
	}
	
	public GameObject DisplayObject {
		get { return cloneDisplayObj; }
	}
	
	public Inventory_Items_t CurrentInventory {
		get { return CurrentItem; }
	}
	
	public virtual void MouseForwarding(ref POINTER_INFO ptr) {
		ClickActionSubclass(ref ptr);
	}
	
	protected override bool ClickActionSubclass(ref POINTER_INFO ptr) {
		
		// Ignored input returns true.
		if(siType == TYPE.None || Disabled) {
			return true;
		}
		bool bHandled = false;
		if( !Utils.GoodTouch(ref ptr) ) {
			return true;
		}
		if(cloneObj != null) {
			bool dragit = false;
			bool putit = false;
			// A DRAG within 0.25 s of the previous one extends the run, and any other event resets
			// it. Example: the first DRAG of a gesture sets the count to 0 and the next three
			// raise it to 1, 2 and 3, so TapBackAndDragger starts dragging on the fourth.
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG && lastDragTime + 0.25f > Time.time) {
				nDragEvents++;
			}
			else {
				nDragEvents = 0;
			}
			if(siType == TYPE.Dragger) 
			{
				dragit = true;
			}
			else if(siType == TYPE.TapBackToInventory && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) 
			{
				putit = true;
			}
			else if(siType == TYPE.TapBackAndDragger && ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG && nDragEvents > 2) 
			{
				dragit = true;
			}
			else if(siType == TYPE.TapBackAndDragger && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) 
			{
				putit = true;
			}
			
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG) {
				lastDragTime = Time.time;
			}
			
			if(dragit) {
				Dragger draggie = cloneObj.GetComponent<Dragger>();
				if(draggie != null && !bDragging) {
					bDragging = true;
					// When a display object is shown, the clone may still be hidden by the offset,
					// so it is revealed before the drag starts.
					ShowObject(cloneObj);
					draggie.StartDrag();
					bHandled = true;
				}
			}
			else if(putit && cloneObj != null && !bDragging) {
				PutBackToInventory();
				// Clears the saved item so it is not restored on reload.
				GameSave.SetChapterInt(objGUID,0);
				cloneObj = null;
				bHandled = true;
			}
		}
		return bHandled;
	}
	
	public override bool HitTestWantsInventory(Inventory_Items_t item) {
		// A non-empty ItemsList decides on its own. Otherwise WantsInventory restricts the item,
		// unless it is NONE, in which case any item is accepted.
		if(ItemsList.Length > 0) {
			for(int i = 0; i < ItemsList.Length; i++) {
				if(ItemsList[i] == item)
					return true;
			}
			return false;
		}
		if(WantsInventory != Inventory_Items_t.NONE) {
			if(item != WantsInventory) {
				return false;
			}
		}
		return true;
	}
	
	public override int OnDropInventoryItem(Inventory_Items_t item) {
		if(HitTestWantsInventory(item)) {
			// Any item already held goes back to the inventory before the new one is loaded.
			PutBackToInventory();
			LoadInvItem(item);
			if(DropStrings != null) {
				Debug.Log("Drop Inventory Item Strings");
				// Only the first entry that shows a string is used.
				foreach(ConditionalStringAction csa in DropStrings) {
					if(csa.TryShowString(item))
						break;
				}
			}
			if(InvDropAction != null) {
				InvDropAction.RunAction();
			}
			return 1;
		}
		Debug.Log("Death by 1000 swords");
		return 0;
	}
	
	// overrides
	protected virtual void AfterLoadInvItem() {}
	protected virtual void AfterClearInvItem() {}
	
	/// <summary>
	/// Hides by moving the object 1000 units up in world y while leaving it active; ShowObject
	/// undoes the offset only while bOffsetHide is set.
	/// </summary>
	public void HideObject(GameObject go)
	{
		Vector3 hidePos = go.transform.position;
		hidePos.y += 1000.0f;
		go.transform.position = hidePos;
		bOffsetHide = true;
		Debug.Log("HideObject");
	}
	
	public void ShowObject(GameObject go)
	{
		Vector3 showPos = go.transform.position;
		if(bOffsetHide) {
			showPos.y -= 1000.0f;
		}
		bOffsetHide = false;
		go.renderer.enabled = true;
		go.transform.position = showPos;
		Debug.Log("ShowObject");
	}
	
	public void LoadInvItem(Inventory_Items_t item) {
		// Saved before the clone is built, so the slot reloads with this item.
		GameSave.SetChapterInt(objGUID,(int)item);
		Debug.Log("SceneInventoryHotSpot.OnDropInventoryItem" + item);
		InventoryItemDef pDef = ChapterData.instance.FindInventoryItem((int)item);
		GameObject go = (GameObject)Instantiate(pDef.gameObject);
		// The clone reports drops to this hotspot by SendMessage, using the method names set
		// below.
		go.AddComponent("Dragger");
		Dragger drag = go.GetComponent<Dragger>();
		drag.FindScreenInvObjects = true;
		drag.MethodName = "OnDraggerDrop";
		drag.MissDropMethod = "OnDraggerMissDrop";
		drag.NotifyObj = gameObject;
		GameObject display = null;
		if(Displays != null) {
			// If several proxies match the item, the last one wins.
			foreach(ScreenInventoryProxy proxy in Displays) {
				if(proxy.Inventory == item) {
					display = proxy.SceneGameObject;
				}
			}
		}
	
		Vector3 pos = transform.position;
		// Clones are placed 1 unit lower in z than the slot.
		pos.z -= 1.0f;
		// With a display object, the display copy stays visible at the slot and HideObject parks
		// the drag clone until a drag begins.
		if(display != null) {
			cloneDisplayObj = (GameObject)Instantiate(display);
			cloneDisplayObj.transform.position = pos;
			cloneDisplayObj.transform.parent = gameObject.transform;
			
			go.transform.position = pos;
			go.transform.parent = gameObject.transform;
			HideObject(go);
			
		}
		else {
			ShowObject(go);
			go.transform.position = pos;
			go.transform.parent = gameObject.transform;
		}
		cloneObj = go;
		CurrentItem = item;
		AfterLoadInvItem();	
	}
	
	private void PutBackToInventory() {
		// Acts only if the clone has an InventoryItem. It then sends the item back to the
		// inventory from this slot, destroys both clones and calls AfterClearInvItem.
		if(cloneObj != null) {
			InventoryItem curItem = cloneObj.GetComponent<InventoryItem>();
			if(curItem != null) {
				InventoryItemDef pDef = ChapterData.instance.FindInventoryItem((int)curItem.Item);
				if(pDef != null) {
					InventoryController.instance.StartItemToInventory(gameObject, pDef.gameObject, curItem.Item, null, false);
				}
				Destroy(cloneObj);
				if(cloneDisplayObj != null) {
					Destroy(cloneDisplayObj);
				}
				cloneObj = null;
				cloneDisplayObj = null;
				CurrentItem = Inventory_Items_t.NONE;
				AfterClearInvItem();
			}
		}
	}
	
	/// <summary>
	/// Clears the slot without returning the item to the inventory, without changing the save and
	/// without calling AfterClearInvItem.
	/// </summary>
	public void DitchCurrentObject() {
		if(cloneObj != null) {
			Destroy(cloneObj);
			if(cloneDisplayObj != null) {
				Destroy(cloneDisplayObj);
			}
			cloneObj = null;
			cloneDisplayObj = null;
			CurrentItem = Inventory_Items_t.NONE;
		}
	}
	
	public Inventory_Items_t InventoryItem { get { return CurrentItem; } }
	
	#region Messages from Draggers
	public void OnDraggerDrop(DraggingParams parms) {
		InventoryItem droppedItem = parms.dragObject.GetComponent<InventoryItem>();
		// Only a drop on a SceneInventoryHotSpot moves the item. This slot is emptied and its save
		// cleared before the target loads the item, so a drop back on the same slot reloads it.
		SceneInventoryHotSpot scene = parms.droppedOn.GetComponent<SceneInventoryHotSpot>();
		if(droppedItem != null && scene != null) {
			Debug.Log(gameObject.name + " OnDraggerDrop " + droppedItem.Item);
			if(cloneObj != null)
				Destroy(cloneObj);
			if(cloneDisplayObj != null)
				Destroy(cloneDisplayObj);
			cloneObj = null;
			cloneDisplayObj = null;
			CurrentItem = Inventory_Items_t.NONE;
			GameSave.SetChapterInt(objGUID,0);
			scene.OnDropInventoryItem(droppedItem.Item);
		}
		// Reset on every drop so the slot can start a new drag.
		bDragging = false;
	}
	
	public void OnDraggerMissDrop() {
		bDragging = false;
	}
	#endregion
}
