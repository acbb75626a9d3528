using UnityEngine;

// A column of the chapter strings CSV whose header names an inventory or scene item.
public class CSVHeaderItem
{
	public string sName;
	public Inventory_Items_t InvItem;
	public Scene_Items_t SceneItem;
	// column index in the CSV, -1 when the column is not present
	public int pos;

	/// <summary>
	/// pos starts at -1. ReadCSV sets it when a header cell matches sName.
	/// </summary>
	public CSVHeaderItem(string sName, Inventory_Items_t invItem, Scene_Items_t sceneItem, int pos)
	{
		this.sName = sName;
		this.InvItem = invItem;
		this.SceneItem = sceneItem;
		this.pos = pos;
	}
}
