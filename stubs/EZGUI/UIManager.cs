// Stand-in for EZ GUI's UIManager, as customised by this game (pre-UI listener that may take the
// pointer, post-UI listeners by channel). Its real work is input dispatch: the host hands it a pointer
// event at a screen point; it finds the nearest object whose BoxCollider holds the point (a zero-size
// collider is not hittable), fills hitInfo, calls the pre-UI listeners, the IUIObject.OnInput of the
// object pressed (or hit), then the post-UI listeners.
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public enum POINTER_TYPE { MOUSE, TOUCHPAD, AUTO_TOUCHPAD, RAY, MOUSE_AND_RAY, TOUCHPAD_AND_RAY }
	public delegate void PointerInfoDelegate(POINTER_INFO ptr);
	public delegate bool PointerInfoPreDelegate(POINTER_INFO ptr);

	public POINTER_TYPE pointerType = POINTER_TYPE.TOUCHPAD;

	static UIManager s_instance;
	readonly SortedDictionary<int, PointerInfoPreDelegate> preListeners = new SortedDictionary<int, PointerInfoPreDelegate>();
	readonly SortedDictionary<int, List<PointerInfoDelegate>> postListeners = new SortedDictionary<int, List<PointerInfoDelegate>>();
	readonly Dictionary<int, GameObject> pressed = new Dictionary<int, GameObject>();
	readonly Dictionary<int, Vector3> pressPos = new Dictionary<int, Vector3>();
	readonly Dictionary<int, Vector3> lastPos = new Dictionary<int, Vector3>();

	public static UIManager instance
	{
		get
		{
			if (s_instance == null) s_instance = FindObjectOfType(typeof(UIManager)) as UIManager;
			return s_instance;
		}
	}

	public void SetMouseTouchPreUIListener(int buttonId, PointerInfoPreDelegate del) { preListeners[buttonId] = del; }

	public void AddMouseTouchPostUIListener(int buttonId, PointerInfoDelegate del)
	{
		if (!postListeners.ContainsKey(buttonId)) postListeners[buttonId] = new List<PointerInfoDelegate>();
		postListeners[buttonId].Add(del);
	}

	public void RemoveMouseTouchPostUIListener(int buttonId, PointerInfoDelegate del)
	{
		if (postListeners.ContainsKey(buttonId)) postListeners[buttonId].Remove(del);
	}

	// ---- the host's side ---------------------------------------------------------------------

	public void Tap(Vector3 screenPos)
	{
		Pointer(POINTER_INFO.INPUT_EVENT.PRESS, screenPos);
		Pointer(POINTER_INFO.INPUT_EVENT.TAP, screenPos);
	}

	// press at `from`, drag to `to`, release there (RELEASE_OFF when off the pressed object)
	public void Drag(Vector3 from, Vector3 to)
	{
		Pointer(POINTER_INFO.INPUT_EVENT.PRESS, from);
		Pointer(POINTER_INFO.INPUT_EVENT.DRAG, to);
		Pointer(Hit(to) == pressed[0] ? POINTER_INFO.INPUT_EVENT.RELEASE : POINTER_INFO.INPUT_EVENT.RELEASE_OFF, to);
	}

	public void Pointer(POINTER_INFO.INPUT_EVENT evt, Vector3 screenPos, int id = 0)
	{
		bool down = evt == POINTER_INFO.INPUT_EVENT.PRESS || evt == POINTER_INFO.INPUT_EVENT.DRAG || evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF;
		if (evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			pressPos[id] = screenPos;
			lastPos[id] = screenPos;
			pressed[id] = Hit(screenPos);
		}
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		ptr.id = id;
		ptr.devicePos = screenPos;
		ptr.origPos = pressPos.ContainsKey(id) ? pressPos[id] : screenPos;
		ptr.inputDelta = screenPos - (lastPos.ContainsKey(id) ? lastPos[id] : screenPos);
		lastPos[id] = screenPos;
		GameObject hit = Hit(screenPos);
		ptr.hitInfo.collider = hit == null ? null : hit.GetComponent<Collider>();
		ptr.hitInfo.point = WorldPoint(screenPos);
		GameObject target = pressed.ContainsKey(id) && pressed[id] != null ? pressed[id] : hit;
		if (down) pressed[id] = target; else pressed.Remove(id);
		// The stub writes Input's touch and mouse state from its pressed pointers; in Unity, Input
		// reports the device and UIManager reads it.
		Input.touchCount = pressed.Count;
		Input.mouseButtons[0] = pressed.Count > 0;

		bool taken = false;
		foreach (PointerInfoPreDelegate pre in new List<PointerInfoPreDelegate>(preListeners.Values)) taken |= pre(ptr);
		if (!taken && target != null)
			foreach (Component c in target.GetComponents<Component>())
				if (c is IUIObject) ((IUIObject)c).OnInput(ptr);
		foreach (List<PointerInfoDelegate> list in new List<List<PointerInfoDelegate>>(postListeners.Values))
			foreach (PointerInfoDelegate del in list.ToArray()) del(ptr);
	}

	Vector3 WorldPoint(Vector3 screenPos)
	{
		// cast through the main camera; screen = world when there is none
		Camera cam = Camera.main;
		return cam == null ? screenPos : cam.ScreenToWorldPoint(screenPos);
	}

	// the nearest (lowest z) active object whose box collider holds the point
	public GameObject Hit(Vector3 screenPos)
	{
		Vector3 p = WorldPoint(screenPos);
		GameObject best = null;
		foreach (BoxCollider box in FindAll())
		{
			if (box.size.x == 0 || box.size.y == 0 || !box.enabled) continue;
			// in the box's own (maybe rotated) frame, as a ray hits it
			Vector3 l = box.transform.InverseTransformPoint(new Vector3(p.x, p.y, box.transform.position.z)) - box.center;
			if (Mathf.Abs(l.x) > box.size.x / 2 || Mathf.Abs(l.y) > box.size.y / 2) continue;
			if (best == null || box.transform.position.z < best.transform.position.z) best = box.gameObject;
		}
		return best;
	}

	static List<BoxCollider> FindAll()
	{
		List<BoxCollider> list = new List<BoxCollider>();
		foreach (GameObject go in Engine.Objects())
			if (go.active) list.AddRange(go.GetComponents<BoxCollider>());
		return list;
	}
}
