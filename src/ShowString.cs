using UnityEngine;

// A string an ActionOnHelper shows: which string of which scene item.
[System.Serializable]
public class ShowString
{
	/// <summary>
	/// This is serializable, so it is edited inline in its owner's inspector.
	/// </summary>
	public Scene_Items_t scene_item;
	public StringAction_t StringAction;
}
