using UnityEngine;

// One of a SceneInventoryHotSpot's DropStrings: the string shown when this item (NONE: any item)
// is dropped on the hot spot.
[System.Serializable]
public class ConditionalStringAction
{
	public Inventory_Items_t Inventory;
	public Scene_Items_t scene_item;
	public StringAction_t StringAction;

	/// <summary>
	/// Returns false, showing nothing, when this entry is for another item; a NONE entry passes the
	/// actual dropped item on.
	/// </summary>
	public bool TryShowString(Inventory_Items_t item)
	{
		if (Inventory != Inventory_Items_t.NONE && Inventory != item)
		{
			return false;
		}
		ChapterData.instance.ShowString(scene_item, StringAction, item);
		return true;
	}
}
