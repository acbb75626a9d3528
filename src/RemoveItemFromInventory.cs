/*
 * Removes a configured item from the inventory after a delay: onRemoveInventory records the start
 * time and arms the flag, and Update removes the item once waitTime seconds have passed, then
 * disarms.
 */
using UnityEngine;

public class RemoveItemFromInventory : MonoBehaviour  
{
	public Inventory_Items_t InventoryItem;

	public float waitTime;
	public bool bRunning = false;

	public float startTime;
 
	public void Update()
	{
		//if we need to remove the item from the inventory
		if (bRunning)
		{
			if (Time.time < startTime + waitTime)      
	        {  
	            return;  
	        }
			InventoryController.instance.RemoveFromInventory(this.InventoryItem, true);
			bRunning = false;
		}
	}
	
	public void onRemoveInventory()
	{
		startTime = Time.time;
		bRunning = true;
	}
}
