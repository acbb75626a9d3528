/*
 * Runs a sequence puzzle of lockbox pieces: the first click can be any piece, and each later click
 * must land on the position Map lists for the previous click. A correct click hides the piece and
 * tests whether every piece is down; a wrong one schedules a reset 0.25 seconds later, which
 * Update performs by showing all pieces again.
 */
using UnityEngine;

public class LockboxElement : EZSimpleHotSpot
{
	public int Position;
	public LockerboxGame theGame;
	public bool bPressed = false;

	// Called when object is touched
	protected override bool ClickActionSubclass(ref POINTER_INFO ptr)
	{
		if( theGame.TryClickPiece( this ) )
		{
			ShowHide sh = gameObject.GetComponent<ShowHide>();
			if( sh != null )
				sh.Hide();
			bPressed = true;
		}

		return false;
	}

	public bool IsDown()
	{
		return bPressed;
	}
	public void Reset()
	{
		ShowHide sh = gameObject.GetComponent<ShowHide>();
		if( sh != null )
			sh.Show();
		bPressed = false;
	}
	public void Press()
	{
		bPressed = true;
		ShowHide sh = gameObject.GetComponent<ShowHide>();
		if( sh != null )
			sh.Hide();
	}
}

public class LockerboxGame : MonoBehaviour
{
	public LockboxElement[] Elems;
	public ActionOnHelper ActionOnWin;
	public MiniGame Game;

	public int LastClick = -1;	// -1 means not clicked yet
	int[] Map;

	bool pendingReset = false;
	float resetTime;

	// Use this for initialization
	void Start()
	{
		Game.Initialize(gameObject);

		foreach( LockboxElement e in Elems )
		{
			// Each element calls back into this game when clicked, so this link must be set before
			// any click arrives.
			e.theGame = this;
		}
	}

	void Update()
	{
		if( pendingReset && resetTime < Time.time )
		{
			Reset();
		}
	}

	void make_map()
	{
		// Built lazily on the first click and kept; the index is the last clicked Position and the
		// value is the Position allowed next.
		if( Map != null ) return;
		Map = new int[31];
		Map[0] = 3;
		Map[1] = 7;
		Map[2] = 22;
		Map[3] = 9;
		Map[4] = 2;
		Map[5] = 6;
		Map[6] = 26;
		Map[7] = 10;
		Map[8] = 28;
		Map[9] = 5;
		Map[10] = 24;
		Map[11] = 8;
		Map[12] = 16;
		Map[13] = 14;
		Map[14] = 1;
		Map[15] = -1;
		Map[16] = 29;
		Map[17] = 13;
		Map[18] = 17;
		Map[19] = 12;
		Map[20] = 0;
		Map[21] = 19;
		Map[22] = 15;
		Map[23] = 25;
		Map[24] = 20;
		Map[25] = 11;
		Map[26] = 27;
		Map[27] = 21;
		Map[28] = 30;
		Map[29] = 23;
		Map[30] = 4;
	}

	// Skip this minigame
	public void Skip()
	{
		foreach( LockboxElement e in Elems )
		{
			e.Press();
		}
		TestWin(null);
	}

	// someone clicked a lockbox piece
	public bool TryClickPiece(LockboxElement ps)
	{
		make_map();

		if( LastClick == -1 )	// start
		{
			LastClick = ps.Position;
			return true;
		}

		// if this isn't where Map says we should go then reset all
		if( Map[LastClick] != ps.Position )
		{
			StartReset();
			// The wrong piece stays up, since returning false makes the element skip hiding it,
			// and the sequence restarts from any piece.
			LastClick = -1;
			return false;
		}

		LastClick = ps.Position;
		// The clicked piece is passed so it counts as down, because the element sets its own
		// bPressed only after this returns true.
		TestWin(ps);

		return true;
	}

	// Bad guess, start reseting game pieces after time out
	void StartReset()
	{
		pendingReset = true;
		resetTime = Time.time + 0.25f;
	}

	// Test if we're all pushed in
	void TestWin(LockboxElement clickedPiece)
	{
		foreach( LockboxElement e in Elems )
		{
			if( !e.IsDown() && e != clickedPiece)
			{
				Debug.Log(e.gameObject.name + " up");
				return;
			}
		}
		Debug.Log("LockerboxGame Win");
		Game.Win();
		ActionOnWin.RunAction();
	}

	public void Reset()
	{
		foreach( LockboxElement e in Elems )
		{
			e.Reset();
		}
		pendingReset = false;
	}

}
