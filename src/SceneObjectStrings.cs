using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The strings of one object of the chapter strings CSV (or of one global string of ExtraStrings).
public class SceneObjectStrings
{
	public string objectName;
	// "look" and "lookagain"
	public string clickOnce;
	public string clickTwice;
	public string pickup;
	public int lookCount = 0;
	public Scene_Items_t scene_item = Scene_Items_t.NONE;
	public Inventory_Items_t inventory_item = Inventory_Items_t.NONE;

	// hint, hint1, hint2, hint3 in column order
	public List<string> Hints = new List<string>();
	// cond0 .. cond6 in column order
	public ArrayList cond = new ArrayList();
	// text shown when an inventory item is dropped on this object
	public Dictionary<Inventory_Items_t, string> m_dropStrings = new Dictionary<Inventory_Items_t, string>();

	/// <summary>
	/// Hints keep insertion order, so the reader must add them in column order.
	/// </summary>
	public void AddHint(string hint)
	{
		Hints.Add(hint);
	}

	public void AddConditional(string condString)
	{
		// cond is an untyped ArrayList, so readers must cast each entry back to string.
		cond.Add(condString);
	}
}
