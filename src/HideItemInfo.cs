using UnityEngine;

/// <summary>
/// This class is used by inventory observers to hide
/// items that are in the inventory
/// </summary>
public class HideItemInfo
{
	public Vector3 colliderSize;
	public GameObject go;
	public bool renderEnabled = true;
	
	public HideItemInfo(GameObject _go, bool bNoShowHide)
	{
        go = _go;

		BoxCollider collider = go.GetComponent<BoxCollider>();

		//sometimes we need to go ahead and turn off the box collider and not call show/hide on the object but we need the hide/show info
		ShowHide showHide = _go.GetComponent<ShowHide>();
		// For a non-positional ShowHide with bNoShowHide, the collider is left alone. colliderSize
		// then stays zero, so ShowItem does not touch it.
		if ((showHide != null) && (showHide.Positional == false))
		{
			if (bNoShowHide == true)
			{
				collider = null;
			}
		}

		if (collider != null)
		{
			colliderSize = collider.size;
			// The collider is shrunk to zero instead of disabled. ShowItem restores the saved
			// size.
			collider.size = Utils.vector0;
		}
		
		
		if (go.renderer != null)
		{
			// The prior render state is remembered, so ShowItem restores it rather than forcing
			// the renderer on.
			renderEnabled = go.renderer.enabled;
			go.renderer.enabled = false;
		}
	}
	
	public void ShowItem()
	{
		BoxCollider collider = go.GetComponent<BoxCollider>();
		if (collider != null && colliderSize != Utils.vector0)
		{
			collider.size = colliderSize;
		}
               
		if (go.renderer != null)
		{
			go.renderer.enabled = renderEnabled;
		}
	}
}
