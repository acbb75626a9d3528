using UnityEngine;
using System.Collections.Generic;

// A scene item the player picks up: a tap (EZ GUI's UIManager calls OnInput on the object whose
// BoxCollider is hit) flies it into the inventory; once taken it stays gone after a reload.
public class ScreenToInventory : MonoBehaviour, IUIObject
{
	public Inventory_Items_t Inventory;
	public Scene_Items_t SceneItem;

	public static bool GlobalOff = false;

	List<EZInputDelegate> inputDelegates;

	void Awake()
	{
		// The picked-up flag is keyed by object name, so same-named objects in a chapter share it.
		// A taken item is deactivated before Start runs.
		if (GameSave.GetChapterInt(gameObject.name + "PickedUp", 0) != 0)
		{
			gameObject.active = false;
		}
	}

	public void OnInput(POINTER_INFO ptr)
	{
		// GlobalOff is static, so it silences every instance until it is reset.
		if (GlobalOff) return;

		if (inputDelegates != null)
		{
			foreach (EZInputDelegate del in inputDelegates)
			{
				// Delegates get ptr by ref before the tap check, so one that changes evt can stop
				// the pickup.
				del(ref ptr);
			}
		}
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AnimateToInventory();
		}
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		if (inputDelegates == null)
			inputDelegates = new List<EZInputDelegate>();
		inputDelegates.Add(del);
	}

	public void AnimateToInventory()
	{
		if (GameSave.GetChapterInt(gameObject.name + "PickedUp", 0) != 0) return; // already on its way
		InventoryItemDef itemDef = ChapterData.instance.FindInventoryItem((int)Inventory);
		InventoryController.instance.StartItemToInventory(gameObject.name, itemDef.gameObject.name, Inventory);
		InventoryController.instance.playPickupSound();
		ChapterData.instance.ShowPickupString(SceneItem);
		// This only sets the flag. The object stays active until its next Awake.
		KillSceneItem();
	}

	public void KillSceneItem()
	{
		GameSave.SetChapterInt(gameObject.name + "PickedUp", 1);
	}
}
