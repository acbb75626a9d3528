/*
 * Runs a five-reel puzzle in which each click turns two reels: the clicked reel steps forward and
 * another steps back. The reel that steps back comes from the clicked reel's move row, picked by
 * how many times that reel has been clicked. The puzzle is won when the reels show positions 0, 4,
 * 2, 1 and 3, and Skip sets those positions directly.
 */
using UnityEngine;

public class AgesGame : MonoBehaviour {
	public ActionOnHelper ActionOnWin;
	
	public ScrollList[] Scrollers;
	
	public MiniGame Game;
	
	public const int HenryScroller = 0;
	public const int ElizScroller = 1;
	public const int AlexScroller = 2;
	public const int MaryScroller = 3;
	public const int WilliamScroller = 4;	

	/// <summary>
	/// Row entries are 1-based reel numbers in the order of the Scroller constants. No row names
	/// its own reel, so every click moves two different reels.
	/// </summary>
	private int[][] Moves = new int[][]{HenryMoves, ElizMoves, AlexMoves, MaryMoves, WilliamMoves};
	private int[] Clicks = new int[]{0, 0, 0, 0, 0};
	
	private static int[] HenryMoves = new int[]{5,4,3,2};
	private static int[] ElizMoves = new int[]{1,5,3,4};
	private static int[] AlexMoves = new int[]{2,1,5,4};
	private static int[] MaryMoves = new int[]{3,2,1,5};
	private static int[] WilliamMoves = new int[]{4,3,2,1};
	
	// Use this for initialization
	void Start () {
		Game.Initialize(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void ClickHenryScroll() {
		ScrollStep(HenryScroller);
	}
	
	private void ClickWillScroll() {
		ScrollStep(WilliamScroller);
	}

	private void ClickElizScroll() {
		ScrollStep(ElizScroller);
	}
	
	private void ClickAlexScroll() {
		ScrollStep(AlexScroller);
	}
	
	private void ClickMaryScroll() {
		ScrollStep(MaryScroller);
	}
	
	private void ScrollStep(int scrollId) {
		
		int[] moves = Moves[scrollId];
		// Example: the first Henry click reads HenryMoves[0] = 5, so reel index 4 (William) steps
		// back. The fourth click reads 2, and after it Clicks wraps to 0.
		int invMove = moves[Clicks[scrollId]];
		
		Scrollers[scrollId].Step();
		Scrollers[invMove-1].StepBack();
		
		Clicks[scrollId] = Clicks[scrollId] + 1;
		if(Clicks[scrollId] >= Moves[0].Length) {
			Clicks[scrollId] = 0;
		}
		CheckWinner();
	}
	
	private void Skip() {
		Scrollers[HenryScroller].ScrollTo(0);
		Scrollers[ElizScroller].ScrollTo(4);
		Scrollers[AlexScroller].ScrollTo(2);
		Scrollers[MaryScroller].ScrollTo(1);
		Scrollers[WilliamScroller].ScrollTo(3);
		
		CheckWinner();
	}
	
	private void CheckWinner() {
		if(Scrollers[HenryScroller].Position == 0 && Scrollers[ElizScroller].Position == 4 && Scrollers[AlexScroller].Position == 2 &&
			Scrollers[MaryScroller].Position == 1 && Scrollers[WilliamScroller].Position == 3) {
			Game.Win();
			ActionOnWin.RunAction();
		}
	}
}
