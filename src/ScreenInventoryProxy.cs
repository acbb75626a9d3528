/*
 * Inspector-editable pairing of a scene GameObject with an Inventory_Items_t value.
 */
using UnityEngine;

[System.Serializable]
public class ScreenInventoryProxy
{
	public GameObject SceneGameObject;
	public Inventory_Items_t Inventory;
}
