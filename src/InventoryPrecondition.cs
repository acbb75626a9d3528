using UnityEngine;

// An inventory item a Precondition asks for (NONE: no item asked), how many of it when more than one,
// and which string of the clicked object to show when it is missing.
[System.Serializable]
public class InventoryPrecondition
{
	public Inventory_Items_t Inventory;
	public int InventoryCount;
	public StringAction_t StringAction;
}
