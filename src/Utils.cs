/*
 * Static helpers for the scene scripts: 2D world-space hit tests of points and boxes against
 * BoxColliders, and a parent-chain check. Also global switches that turn off pointer handling in
 * three input classes together, pointer queries, language checks, and recursive hiding and
 * restoring of a hierarchy through HideItemInfo records.
 */
using UnityEngine;
using System.Collections;

public class Utils
{
	public static Vector3 vector0 = new Vector3(0,0,0);
    public static bool BoxCollide(GameObject go, ref Vector3 pos)
    {
        BoxCollider collider = go.GetComponent<BoxCollider>();
        if (collider == null)
        {
            return false;
        }

        float left;
        float top;
        float right;
        float bottom;

        // The collider corners are transformed with z fixed at 1, and only x and y are compared.
        Vector3 min = collider.center - (collider.size / 2);
        Vector3 max = collider.center + collider.size / 2;

        Vector3 vmin = go.transform.TransformPoint(min.x, min.y, 1);
        Vector3 vmax = go.transform.TransformPoint(max.x, max.y, 1);

        left = vmin.x;
        top = vmin.y;
        right = vmax.x;
        bottom = vmax.y;

        // Left and top are inclusive, right and bottom exclusive. If the transform flips an axis,
        // left exceeds right and no point passes, whereas GetCollideBox sorts the corners.
        return pos.x >= left && pos.y >= top && pos.x < right && pos.y < bottom;
    }

	public static void EnableMouseEvents()
	{
		PanelReflect.GlobalOff = false;
		EZSimpleHotSpot.GlobalOff = false;
		ScreenToInventory.GlobalOff = false;
	}

	public static void DisableMouseEvents()
	{
		PanelReflect.GlobalOff = true;
		EZSimpleHotSpot.GlobalOff = true;
		ScreenToInventory.GlobalOff = true;
	}

    public static bool GoodTouch(ref POINTER_INFO ptr)
    {
        // Only pointer id 0 counts.
        return (ptr.id == 0);
    }
	
	public static bool IsTouching()
	{
		// On a touchpad any touch counts, with a mouse only the left button counts, and any other
		// pointer type gives false.
		if ( UIManager.instance.pointerType == UIManager.POINTER_TYPE.TOUCHPAD )
		{
			Debug.Log("Touch Count " + Input.touchCount);
			return ( Input.touchCount != 0 );	
		}
		else if  ( ( UIManager.instance.pointerType == UIManager.POINTER_TYPE.MOUSE ) 
			|| ( UIManager.instance.pointerType == UIManager.POINTER_TYPE.MOUSE_AND_RAY ) )
		{
			return Input.GetMouseButton(0);
		} 
		else 
		{
			return false;
		}
	}

	public static bool IsGerman()
	{
		return Application.systemLanguage == SystemLanguage.German;
	}
	
	public static bool IsFrench()
	{
		return Application.systemLanguage == SystemLanguage.French;
	}

    public static bool BoxCollideBoxes(GameObject  go1, GameObject  go2)
    {
        // An object never collides with itself. Because the tests are strict, boxes that only
        // touch at an edge count as overlapping.
        if (go1 == go2)
        {
            return false;
        } 
        Rect r1 = Utils.GetCollideBox(go1);
        Rect r2 = Utils.GetCollideBox(go2); 
        if (r2.xMin > r1.xMax)
            return false;
        if (r2.xMax < r1.xMin)
            return false;
        if (r2.yMin > r1.yMax)
            return false;
        if (r2.yMax < r1.yMin)
            return false;
        return true;
    }

    public static bool IsParent(GameObject parent, GameObject child)
    {
        // The walk starts at the child's parent, so passing the same object twice gives false. A
        // null parent gives true, because the walk ends at null.
        GameObject curr = (child.transform.parent != null) ? child.transform.parent.gameObject : null;
        while ((curr != null) && (curr != parent)) {
            if (curr.transform.parent != null) {
                curr = curr.transform.parent.gameObject;
            } else {
                curr = null;
            }
        }
        return (curr == parent);
    }

    public static Rect GetGameObjectBox(GameObject go)
    {
        return Rect.MinMaxRect(go.renderer.bounds.min.x, go.renderer.bounds.min.y,
                go.renderer.bounds.max.x, go.renderer.bounds.max.y);
    }

    public static Rect GetCollideBox(GameObject go)
    {
        BoxCollider collider = go.GetComponent<BoxCollider>();
        float left, top, right, bottom;
        // The collider's z size is ignored.
        Vector3 min = collider.center - new Vector3(collider.size.x / 2, collider.size.y / 2, 0);
        Vector3 max = collider.center + new Vector3(collider.size.x / 2, collider.size.y / 2, 0);
        Vector3 vmin = go.transform.TransformPoint(min.x, min.y, 1);
        Vector3 vmax = go.transform.TransformPoint(max.x, max.y, 1);
        // The corners are sorted so rotated or mirrored transforms still give min at most max.
        if (vmin.x <= vmax.x)
        {
            left = vmin.x;
            right = vmax.x;
        } 
        else 
        {
            left = vmax.x;
            right = vmin.x;
        }

        if (vmin.y < vmax.y)
        {
            top = vmin.y;
            bottom = vmax.y;
        } 
        else 
        {
            top = vmax.y;
            bottom = vmin.y;
        }

		return Rect.MinMaxRect(left, top, right, bottom);
	}
	
	
	public static void HideObjectsWithColliders(GameObject go, ArrayList outArray, int level=0 )
	{		
		// The second argument is false only for the root call. Descendants are added depth-first,
		// each parent before its children.
		HideItemInfo hideInfo = new HideItemInfo(go, (level != 0));
		outArray.Add(hideInfo);
		foreach ( Transform child in go.transform ) {
			GameObject childGO = child.gameObject;
			if ( childGO != go ) {
				HideObjectsWithColliders(childGO,outArray,level + 1);
			}
		}
	}
	
	public static void ShowObjectsWithColliders( ArrayList memento )
	{
		// Items are restored in the same order they were recorded.
		foreach (HideItemInfo hideInfo in memento) {
			hideInfo.ShowItem();
		}
		
	}

}
