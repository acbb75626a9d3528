/*
 * Ends the firefly-jar puzzle when both jar holders show an item. It records the win, clears
 * run_fireflies so that FireFly stops rescheduling, runs the win action and turns off item
 * detection on both holders. Skip fills both holders and takes the jars out of inventory before
 * running the same check.
 */
using UnityEngine;

using InventorySystem;

public class FrogGrave : MonoBehaviour {
	public SceneInventoryHotSpot LeftFFJarHolder;
	public SceneInventoryHotSpot RightFFJarHolder;
	public Inventory_Items_t[] jars;
	
	public ActionOnHelper ActionOnWin;
	public MiniGame Game;
	
	void Start () {
		Game.Initialize(gameObject);
	}
	
	void CheckFrogGraveWin () {
		if (LeftFFJarHolder.ShowingInventory && RightFFJarHolder.ShowingInventory) {
			Game.Win();
			
			GameSave.SetChapterInt("run_fireflies", 0);
			
			ActionOnWin.RunAction();

			// turn off inventory detection
			RightFFJarHolder.siType = SceneInventoryHotSpot.TYPE.None;
			LeftFFJarHolder.siType = SceneInventoryHotSpot.TYPE.None;
		}
	}
	
	void Skip () {
		LeftFFJarHolder.gameObject.GetComponent<ShowHide>().Show(false, true);
		LeftFFJarHolder.OnDropInventoryItem(Inventory_Items_t.FireflyClose_1);
		RightFFJarHolder.OnDropInventoryItem(Inventory_Items_t.FireflyClose_1);
		
		for (int i = 0; i < jars.Length; ++i)
			InventoryController.instance.RemoveFromInventory(jars[i], true);
		
		CheckFrogGraveWin();
	}
}
