using UnityEngine;

public class InventoryItem : MonoBehaviour 
{
	public Inventory_Items_t Item;

	// Use this for initialization
	void Start () 
	{
	}

    /// <summary>
    /// Returns the first hit hotspot that accepts this item; otherwise the hit hotspot with the
    /// smallest z, with the earlier one winning on equal z. Returns null when nothing is hit or
    /// HotSpots is empty.
    /// </summary>
    public EZSimpleHotSpot HitTest(ref Vector3 pos, EZSimpleHotSpot[] HotSpots)
    {
        EZSimpleHotSpot foundHotSpot = null;

        // loop through all possible hotspots
        foreach ( EZSimpleHotSpot HotSpotShown in HotSpots)
        {
            if (Utils.BoxCollide( HotSpotShown.gameObject , ref pos))
            {
                // we found a hotspot. Check if the hotspot wants the inventory item over it
                if (HotSpotShown.HitTestWantsInventory( this.Item ))
                {
                    return HotSpotShown;
                }

                // keep track of the hit hotspot nearest to the camera
                // in case we don't find a hotspot that wants this inventory item	
                if ( foundHotSpot == null || 
                     foundHotSpot.transform.position.z > HotSpotShown.transform.position.z )
                    foundHotSpot = HotSpotShown;
            }
        }

    
        // if we get here, we didn't find a hotspot that wants the item,
        // so just return the nearest one we hit
	    return foundHotSpot;
    }
}
