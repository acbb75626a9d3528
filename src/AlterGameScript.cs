/*
 * Checks whether each altar hotspot holds the item at the same index in wins. On success it saves
 * a win flag under objGUID, wins the mini game, removes the listed chapter states and sets every
 * hotspot to TYPE.None so it ignores input. Start reapplies that inert state whenever the saved
 * flag is 1.
 */
using UnityEngine;
using System;

public class AlterGameScript : MonoBehaviour {

	public ConditionHelper neededState;
	public SceneInventoryHotSpot[] alters;
	public Inventory_Items_t[] wins;
	public ActionOnHelper ActionOnWin;
	public MiniGame Game;
	public string objGUID = System.Guid.NewGuid().ToString();
	public States_t[] RemoveStates;
	
	private bool bCheckWin = false;
	private float checkWinWait = 0.0f;
	// Use this for initialization
	void Start () {
		Game.Initialize(gameObject);
		int alteron = GameSave.GetChapterInt(objGUID + "win", 0);
		if(alteron == 1) {
			for(int i = 0; i < alters.Length; i++) {
				alters[i].siType = SceneInventoryHotSpot.TYPE.None;
			}
		}
	}
	
	public void CheckAlterGameWin() {
		bool win = true;
		// Only the shorter of the two arrays is compared, so if either array is empty the result
		// is a win.
		for(int i = 0; (i < alters.Length && i < wins.Length); i++) {
			if(alters[i].InventoryItem != wins[i]) {
				win = false;
			}
		}
		
		if(win) {
			GameSave.SetChapterInt(objGUID + "win", 1);
			HeadsUpText.instance.ClearText();
			Game.Win();
			ActionOnWin.RunAction();
			
			foreach(States_t sta in RemoveStates) {
				ChapterData.instance.RemoveState(sta);
			}
			
			for(int i = 0; i < alters.Length; i++) {
				alters[i].siType = SceneInventoryHotSpot.TYPE.None;
			}
			
			Debug.Log("AlterGameScript: Win");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(bCheckWin && Time.time > checkWinWait) {
			CheckAlterGameWin();
			bCheckWin = false;
		}
	}
	
	/// <summary>
	/// Places each winning item directly and removes it from the inventory. It then checks at once
	/// and sets up one more check 2.5 s later through Update.
	/// </summary>
	public void Skip() {
		for(int i = 0; (i < alters.Length && i < wins.Length); i++) {
			if(alters[i].InventoryItem != wins[i]) {
				alters[i].DitchCurrentObject();
				alters[i].OnDropInventoryItem(wins[i]);
			}
			InventoryController.instance.RemoveFromInventory(wins[i], true);
		}
		bCheckWin = true;
		checkWinWait = Time.time + 2.5f;
		CheckAlterGameWin();
	}
}
