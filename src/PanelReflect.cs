/*
 * Turns a chosen pointer event on this UI object into a SendMessage call, passing the hit point to
 * Method on ReflectTo, or on this GameObject when ReflectTo is unset.
 */
using UnityEngine;

public class PanelReflect : MonoBehaviour {
	public POINTER_INFO.INPUT_EVENT Type = POINTER_INFO.INPUT_EVENT.TAP;
	public MonoBehaviour ReflectTo;	
	public string Method;
	/// <summary>
	/// Static switch: while it is true, every PanelReflect ignores input.
	/// </summary>
	public static bool GlobalOff = false;
	
	// Use this for initialization
	void Start () 
    {
        IUIObject obj = (IUIObject)GetComponent(typeof(IUIObject));
        obj.AddInputDelegate(MouseDelegate);
    }
	
    void MouseDelegate(ref POINTER_INFO ptr)
    {
        if (PanelReflect.GlobalOff)
            return;

        // A message is sent only when the ray hit this object's own collider and Method is
        // non-empty.
        if (ptr.evt == this.Type)
        {
            if (ptr.hitInfo.collider == null)
            {
                Debug.Log("MouseReflect::Delegate - no raycast info?");
            }
            else if (ptr.hitInfo.collider.gameObject == this.gameObject)
            {
                if (Method == string.Empty)
                {
                    Debug.Log("PanelReflect Error - No Method Name");
                }
                else if (ReflectTo != null)
                {
                    ReflectTo.SendMessage(Method, ptr.hitInfo.point);
                }
                else
                {
                    gameObject.SendMessage(Method, ptr.hitInfo.point);
                }
            }
        }
    }
}
