/*
 * Wins when each hotspot holds its item from Wins, paired by index up to the shorter array; empty
 * arrays win at once. Skip drops each item that is not yet in place and removes every listed item
 * from inventory before checking.
 */
using UnityEngine;

using InventorySystem;

public class WallGameTester : MonoBehaviour {
	public SceneInventoryHotSpot[] HotSpots;
	public ActionOnHelper ActionOnWin;
	public MiniGame Game;
	
	public Inventory_Items_t[] Wins;
	
	void Start () {
		Game.Initialize(gameObject);
	}
	
	public void TestWallGameWin () {
		for (int i = 0; i < Wins.Length && i < HotSpots.Length; ++i)
			if (Wins[i] != HotSpots[i].InventoryItem)
				return;
		
		Game.Win();
		ActionOnWin.RunAction();			
	}
	
	public void Skip () {
		for (int i = 0; i < HotSpots.Length && i < Wins.Length; ++i) {
			if (HotSpots[i].InventoryItem != Wins[i])
				HotSpots[i].OnDropInventoryItem(Wins[i]);
			InventoryController.instance.RemoveFromInventory(Wins[i], true);
		}
		TestWallGameWin ();
	}
}
