/*
 * Runs a five-reel combination puzzle and an automatic solve sequence. Each click steps one
 * ScrollList reel and then checks whether the reels show positions 6, 1, 3, 5 and 2; a match calls
 * Game.Win and runs the win action. The solve path is a timed state machine. Skip places the DNA
 * kit, then Update moves to the next state every half second. NewSkipState carries out that
 * state's step: placing the blood item, setting each reel, winning, and finally opening the door.
 */
using UnityEngine;

public class AgentGame : MonoBehaviour {
	public ActionOnHelper ActionOnWin;
	
	public ScrollList[] Scrollers;
	public EZSimpleHotSpot DNAAcceptor;
	public EZSimpleHotSpot DNAKeyPlaced;
	public EZSimpleHotSpot AgentDoorHandle;
	
	public MiniGame Game;
	
	/// <summary>
	/// Rows are indexed by the ButtonNN Scroller constants; only the length of the first row is
	/// read, as the point where Clicks wraps.
	/// </summary>
	private int[][] Moves = new int[][]{Button01Moves, Button02Moves, Button03Moves, Button04Moves, Button05Moves};
	/// <summary>
	/// Per-reel click counters, which ScrollStep wraps back to 0 after 11 clicks.
	/// </summary>
	private int[] Clicks = new int[]{0, 0, 0, 0, 0};
	
	public const int Button01Scroller = 0;
	public const int Button02Scroller = 1;
	public const int Button03Scroller = 2;
	public const int Button04Scroller = 3;
	public const int Button05Scroller = 4;	

	private static int[] Button01Moves = new int[]{1,2,3,4,5,6,7,8,9,1,11};
	private static int[] Button02Moves = new int[]{1,2,3,4,5,6,7,8,9,1,11};
	private static int[] Button03Moves = new int[]{1,2,3,4,5,6,7,8,9,1,11};
	private static int[] Button04Moves = new int[]{1,2,3,4,5,6,7,8,9,1,11};
	private static int[] Button05Moves = new int[]{1,2,3,4,5,6,7,8,9,1,11};
	
	/// <summary>
	/// The members are in execution order, because Update moves on with state + 1; reordering or
	/// inserting members changes the solve sequence.
	/// </summary>
	private enum skipState
	{
		skipNone,
		skipDNAKit,
		skipDropBlood,
		skipT_Thorn,
		skipH_Thorn,
		skipO_Thorn,
		skipR_Thorn,
		skipN_Thorn,
		skipOpen_WinGame,
		skipOpen_OpenDrawer,
	}
	
	private skipState state;
	/// <summary>
	/// Time.time after which Update moves to the next skip state.
	/// </summary>
	private float timer;
	
	// Use this for initialization
	void Start () {
		Game.Initialize(gameObject);	
	}
	
	/// <summary>
	/// Starts only from skipNone, so calls made while a sequence runs are ignored; the first Update
	/// step fires 0.5 s later.
	/// </summary>
	private void Skip() {
		if(state == skipState.skipNone) {
			Inventory_Items_t invItem = DNAAcceptor.WantsInventory;
			DNAAcceptor.OnDropInventoryItem(DNAAcceptor.WantsInventory);
			InventoryController.instance.RemoveFromInventory(invItem, true);
			timer = Time.time + 0.5f;
			state = skipState.skipDNAKit;
		}
	}
	
	/// <summary>
	/// Called by Update right after the state has been incremented, so it handles the state just
	/// entered.
	/// </summary>
	private void NewSkipState() {
		bool direct = false;
		float extra = 0.0f;
		if(state == skipState.skipDropBlood) {
			Inventory_Items_t invItem = DNAKeyPlaced.WantsInventory;
			DNAKeyPlaced.OnDropInventoryItem(invItem);
			InventoryController.instance.RemoveFromInventory(invItem, true);
		}
		if(state == skipState.skipT_Thorn) {
			Debug.Log("ScrollT");
			Scrollers[Button01Scroller].ScrollTo(6);
		}
		else if(state == skipState.skipH_Thorn) {
			Scrollers[Button02Scroller].ScrollTo(1);
		}
		else if(state == skipState.skipO_Thorn) {
			Scrollers[Button03Scroller].ScrollTo(3);
		}
		else if(state == skipState.skipR_Thorn) {
			Scrollers[Button04Scroller].ScrollTo(5);
		}
		else if(state == skipState.skipN_Thorn) {
			Scrollers[Button05Scroller].ScrollTo(2);
		}
		else if(state == skipState.skipOpen_WinGame) {
			Game.Win();
			ActionOnWin.RunAction();
			extra = 1.0f;
		}
		else if(state == skipState.skipOpen_OpenDrawer) {
			AgentDoorHandle.ActionsOnClick.RunAction();
			state = skipState.skipNone;
			direct = true;
		}
		if(!direct)
			timer = Time.time + 0.5f + extra;
	}
	
	// Update is called once per frame
	void Update () {
		// Moves at most one state per frame, and only once the timer has passed.
		if(state != skipState.skipNone && timer < Time.time) {
			state = state + 1;
			NewSkipState();
		}
	}
	
	private void ClickButton01Scroll() {
		ScrollStep(Button01Scroller);
	}
	
	private void ClickButton02Scroll() {
		ScrollStep(Button02Scroller);
	}
	
	private void ClickButton03Scroll() {
		ScrollStep(Button03Scroller);
	}
	
	private void ClickButton04Scroll() {
		ScrollStep(Button04Scroller);
	}
	
	private void ClickButton05Scroll() {
		ScrollStep(Button05Scroller);
	}
	
	private void ScrollStep(int scrollId) {
		
		Scrollers[scrollId].Step();
		
		Clicks[scrollId] = Clicks[scrollId] + 1;
		if(Clicks[scrollId] >= Moves[0].Length) {
			Clicks[scrollId] = 0;
		}
		CheckWinner();
	}
	
	private void CheckWinner() {
		// These are the same targets that the thorn steps of NewSkipState scroll to, so the reels
		// set by Skip also satisfy this check.
		if(Scrollers[Button01Scroller].Position == 6 && Scrollers[Button02Scroller].Position == 1 && Scrollers[Button03Scroller].Position == 3 && Scrollers[Button04Scroller].Position == 5 && Scrollers[Button05Scroller].Position == 2) {
			Game.Win();
			ActionOnWin.RunAction();
		}
	}
}
