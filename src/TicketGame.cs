/*
 * Wins once every ticket Dragger is locked. CheckTicketGame sets a flag and the test runs in the
 * next Update; an empty Tickets array wins on its first check.
 */
using UnityEngine;

public class TicketGame : MonoBehaviour {

	public Dragger[] Tickets;
	public ActionOnHelper ActionOnWin;
	private bool bCheckTicketGame = false;
	
	public MiniGame Game;
	public ShowHide TicketGroup;

	// Use this for initialization
	void Start () {
		Game.Initialize(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(bCheckTicketGame) {
			bCheckTicketGame = false;
			Debug.Log("CheckTicketGame");
			bool finish = true;
			foreach(Dragger d in Tickets) {
				if(!d.Locked) {
					Debug.Log("Dragger Not Locked " + d.gameObject.name);
					finish = false;
					break;
				}
			}
			
			if(finish) {
				Game.Win();
				if(ActionOnWin != null) {
					ActionOnWin.RunAction();
				}
			}
		}
	}
	
	private void Skip() {
		if(!TicketGroup.Visible) {
			TicketGroup.Show(false, true);
			InventoryController.instance.RemoveFromInventory(Inventory_Items_t.game_ticket_h, true);
		}
		
		// Drops each ticket on its first hotspot; when that hotspot is a SnappingHotSpot, Locked
		// takes its Lock value.
		foreach(Dragger d in Tickets) {
			d.DropOnSnappingHotSpot(0);
		}
		CheckTicketGame();
	}
	
	private void CheckTicketGame() {
		bCheckTicketGame = true;
	}
}
