using UnityEngine;

// One row of the chapter inventory CSV (ChapterData.ReadInventoryCSV).
public class InventoryItemDef
{
	// which inventory item this row describes (column 3)
	public Inventory_Items_t item;
	// how many pieces are needed to advance the plot (column 1)
	public int count;
	// the scene object the inventory icon is made from (column 2)
	public GameObject gameObject;
	// scale the icon to the inventory slot (column 4, optional)
	public bool scaled = true;
}
