/*
 * Runs a 20-piece path puzzle played in four rounds. The first pick in a round turns one piece red
 * and its free neighbors blue. Play then goes on by clicking blue pieces, each turning red and
 * marking its own free neighbors blue. When five pieces are red, a delayed CheckWin scores them.
 * Two moons, two eyes and one skull complete the round and light a win light. Any other mix resets
 * the whole board. Four won rounds call Game.Win and ActionOnWin. Skip replays a stored list of
 * winning clicks through Update, on a timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class AsylumDoorPuzzle : MonoBehaviour
{
    public MiniGame Game;
    public bool bFade = true;    //if true, do a fade, otherwise use hide/show

    /// <summary>
    /// Start gives Pieces[i] the Position i. Click uses Position to index Pieces, and SetState uses
    /// it to index the three ShowHide arrays, so all four arrays must line up by index.
    /// </summary>
    public AsylumDoorPuzzlePiece[] Pieces;

    //need 20 objects that show and hide to track state.
	public ShowHide[] Overlay;
	public ShowHide[] RedObs;
	public ShowHide[] BlueObjs;

	/// <summary>
	/// SubGamesWon picks which light to show on each won round, so at least four lights are needed.
	/// </summary>
	public ShowHide[] WinLights;
	public int SubGamesWon;
    public ActionOnHelper ActionOnWin;

    public int nRows = 4;
    public int nColumns = 6;

    //all possible wins used for skipping the game.
    public int [] winMoves = new int[]{6, 0, 1, 2, 3, 8, 4, 5,
                        9,13,16,17,18,19,12,7,11,10,14,15};
    /// <summary>
    /// A value of -1 means no skip is running. Otherwise Update clicks Pieces[winMoves[iSkipIndex]]
    /// and then advances the index. The twenty entries form four runs of five, one per round.
    /// </summary>
    int iSkipIndex = -1;   //index into winMoves for skipping the game.

	/// <summary>
	/// Skip clears the board, then lets Update replay winMoves. The first click comes about 0.5 s
	/// later and the rest come 0.6 s apart. That gap is longer than the 0.5 s double-click guard in
	/// Click.
	/// </summary>
	public void Skip()
	{
		Debug.Log("Skipping Game");
        ResetGame();
        iSkipIndex = 0;
        pendingCheckWinTime = Time.time + .5f;
	}
    List <asylum_adj> m_adj;
    /// <summary>
    /// Builds the neighbor table only once, on first use. Each entry lists the positions that may
    /// turn blue when that position turns red; for example, entry 4 lists 3, 8 and 5.
    /// </summary>
    void make_adj()
    {
        if (null == m_adj)
        {
            m_adj = new List<asylum_adj>();

            m_adj.Add(new asylum_adj(0, 1, 6));
            m_adj.Add(new asylum_adj(1, 0, 2, 7));
            m_adj.Add(new asylum_adj(2, 1, 3));
            m_adj.Add(new asylum_adj(3, 2, 4));
            m_adj.Add(new asylum_adj(4, 3, 8, 5));
            m_adj.Add(new asylum_adj(5, 4, 9));

            m_adj.Add(new asylum_adj(6, 0, 7, 10));
            m_adj.Add(new asylum_adj(7, 6, 1, 11));
            m_adj.Add(new asylum_adj(8, 4, 12, 9));
            m_adj.Add(new asylum_adj(9, 5, 8, 13));
            m_adj.Add(new asylum_adj(10, 6, 11, 14));
            m_adj.Add(new asylum_adj(11, 10, 7, 15));
            m_adj.Add(new asylum_adj(12, 13, 8, 18));
            m_adj.Add(new asylum_adj(13, 9, 12, 19));
            m_adj.Add(new asylum_adj(14, 10, 15));
            m_adj.Add(new asylum_adj(15, 14, 11, 16));
            m_adj.Add(new asylum_adj(16, 15, 17));
            m_adj.Add(new asylum_adj(17, 16, 18));
            m_adj.Add(new asylum_adj(18, 17, 12, 19));
            m_adj.Add(new asylum_adj(19, 13, 18));

        }
    }
	// Use this for initialization
	void Start () 
	{
        // Numbers the pieces by their order in Pieces and puts each one in the normal state after
        // Game.Initialize.
        int position = 0;
        Game.Initialize(gameObject);
        foreach ( AsylumDoorPuzzlePiece c in Pieces)
		{
            c.Position = position++;
            c.PuzzleState = AsylumDoorPuzzlePiece.State.normal;
            c.Game = this;
		}
	}

    /// <summary>
    /// While this is set, Click ignores input, and Update runs CheckWin once pendingCheckWinTime
    /// has passed.
    /// </summary>
    bool pendingCheckWin;
    float pendingCheckWinTime;

    bool bPendingClick;  //avoid double clicks on some devices
    float pendingClickTime;

    /// <summary>
    /// Two timed jobs share pendingCheckWinTime. A pending win check runs first. Skip clicks run
    /// only while no check is pending, so each group of five is scored before the next group
    /// begins.
    /// </summary>
    void Update()
    {
        if (pendingCheckWin && pendingCheckWinTime < Time.time)
        {
            CheckWin();
            pendingCheckWin = false;
            pendingCheckWinTime = Time.time + .7f;
        }

        if ((false == pendingCheckWin && -1 != iSkipIndex) &&
            pendingCheckWinTime < Time.time)
        {
            if(iSkipIndex < winMoves.Length)
            {
                Debug.Log("Click");
                Click(Pieces[winMoves[iSkipIndex]]);
                pendingCheckWinTime = Time.time + .6f;
                iSkipIndex++;
            }
            else
            {
                // All skip moves are played, so schedule one last check a second later and stop
                // skipping.
                iSkipIndex = -1;
                pendingCheckWinTime = Time.time + 1;
                pendingCheckWin = true;
            }
        }
    }

    /// <summary>
    /// Searches the table in order and returns null for a position with no entry. In that case
    /// Click only turns the clicked piece red.
    /// </summary>
    asylum_adj getAdjacency(int position)
    {
        make_adj();
        foreach (asylum_adj am in m_adj)
            if (am.pos == position)
                return am;
        return null;
    }

    /// <summary>
    /// Clicking a normal piece while any red or blue piece exists resets the board, including
    /// rounds already won, and turns nothing red. Red and complete pieces ignore clicks.
    /// </summary>
    public void Click(AsylumDoorPuzzlePiece pc)
    {
        if (pendingCheckWin)
            return;

        if (bPendingClick)
        {
            if (pendingClickTime > Time.time)
                return;
        }
        bPendingClick = false;

        if (AsylumDoorPuzzlePiece.State.normal == pc.PuzzleState)
        {
            if(CheckResetGame())
                return;
        }

        if (AsylumDoorPuzzlePiece.State.red == pc.PuzzleState ||
            AsylumDoorPuzzlePiece.State.complete == pc.PuzzleState)
            return;

        // For example, clicking piece 4 turns its normal neighbors 3, 8 and 5 blue. Neighbors that
        // are already red, blue or complete keep their state.
        asylum_adj a = getAdjacency(pc.Position);

        if (null != a)
        {
            foreach(int i in a.adj)
            {
                if (AsylumDoorPuzzlePiece.State.normal == Pieces[i].PuzzleState)
                    SetState(Pieces[i], AsylumDoorPuzzlePiece.State.blue);
            }
        }
        SetState(pc, AsylumDoorPuzzlePiece.State.red);
        // Blocks any further click for 0.5 s.
        bPendingClick = true;
        pendingClickTime = Time.time + 0.5f;
        // The fifth red delays the check by 0.7 s, and Click returns early during that wait.
        if (5 == RedCount())
        {
            pendingCheckWin = true;
            pendingCheckWinTime = Time.time + .7f;
        }
    }

    int RedCount()
    {
        int count = 0;
        foreach (AsylumDoorPuzzlePiece pc in Pieces)
        {
            if (AsylumDoorPuzzlePiece.State.red == pc.PuzzleState)
                ++count;
        }
        return count;
    }

    /// <summary>
    /// Scores the board only when exactly five pieces are red. For example, moon, moon, eye, eye,
    /// skull wins, while three moons and two eyes resets the board.
    /// </summary>
    void CheckWin()
    {
        long skulls = 0;
        long moons = 0;
        long eyes = 0;
        long reds = 0;

        int[] red = new int[5];

        for (int i = 0; i < Pieces.Length; ++i)
        {
            AsylumDoorPuzzlePiece pc = Pieces[i];
            if (AsylumDoorPuzzlePiece.State.red == pc.PuzzleState)
            {
                red[reds] = i;
                reds++;

                if (AsylumDoorPuzzlePiece.PieceType.eye == pc.PuzzleType)
                    ++eyes;
                if (AsylumDoorPuzzlePiece.PieceType.moon == pc.PuzzleType)
                    ++moons;
                if (AsylumDoorPuzzlePiece.PieceType.skull == pc.PuzzleType)
                    ++skulls;
            }
        }
           
        if (5 == reds)
        {
            if (2 == moons && 2 == eyes && 1 == skulls)
            {
                //We've got a winner. Turn Off Blue Lights, show red lights,
                //Reset other lights
                foreach(int i in red)
                {
                    AsylumDoorPuzzlePiece pc = Pieces[i];
                    SetState(pc, AsylumDoorPuzzlePiece.State.complete);
                }
                // SubGamesWon still holds the count before this win, so the first win lights
                // WinLights[0].
                WinLights[SubGamesWon].Show(true, true);
                // Blue pieces go back to normal so the next round can start on any free piece,
                // while completed pieces stay shown.
                for (int i = 0; i < Pieces.Length; ++i)
                {
                    AsylumDoorPuzzlePiece pc = Pieces[i];
                    if (AsylumDoorPuzzlePiece.State.blue == pc.PuzzleState)
                            SetState(pc, AsylumDoorPuzzlePiece.State.normal);
                }
                SubGamesWon++;
                Debug.Log("SubGamesOne " + SubGamesWon);
                // After the fourth won round, Game.Win and ActionOnWin run.
                if (4 == SubGamesWon)
                {
                    Debug.Log("Win!");
                    Game.Win();
                    ActionOnWin.RunAction();
                }
            }
            else
            {
                ResetGame();
            }
            
        }
    }

    /// <summary>
    /// Resets and returns true if any piece is red or blue. Completed pieces alone do not cause a
    /// reset.
    /// </summary>
    bool CheckResetGame()
    {
        bool needsReset = false;
        foreach (AsylumDoorPuzzlePiece pc in Pieces)
        {
            if (AsylumDoorPuzzlePiece.State.red == pc.PuzzleState ||
                AsylumDoorPuzzlePiece.State.blue == pc.PuzzleState)
            {
                needsReset = true;
                break;
            }
        }
        if (needsReset)
            ResetGame();
        return needsReset;
    }

    /// <summary>
    /// Reset the game pieces and hide the win lights.
    /// </summary>
    void ResetGame()
    {
        // Every piece goes back to normal, including completed ones, and the round count starts
        // again at zero.
        Debug.Log("Resetting game");
        foreach (AsylumDoorPuzzlePiece pc in Pieces)
        {
            SetState(pc, AsylumDoorPuzzlePiece.State.normal);
        }
        SubGamesWon = 0;
        foreach(ShowHide sh in WinLights)
        {
            sh.Hide(true, true);
        }
    }

    /// <summary>
    /// Switches the position's three visuals, fading them when bFade is set, then stores the new
    /// state on the piece.
    /// </summary>
    void SetState(AsylumDoorPuzzlePiece pc, AsylumDoorPuzzlePiece.State state)
    {
        if (AsylumDoorPuzzlePiece.State.normal == state)
        {
            RedObs[pc.Position].Hide(bFade, true);
            BlueObjs[pc.Position].Hide(bFade, true);
            Overlay[pc.Position].Hide(bFade, true);
        }

		if (AsylumDoorPuzzlePiece.State.blue == state)
        {
			RedObs[pc.Position].Hide(bFade, true);
			BlueObjs[pc.Position].Show(bFade, true);
			Overlay[pc.Position].Hide(bFade, true);
        }

		if (AsylumDoorPuzzlePiece.State.red == state)
        {
			RedObs[pc.Position].Show(bFade, true);
			BlueObjs[pc.Position].Hide(bFade, true);
			Overlay[pc.Position].Hide(bFade, true);
        }
		
		if (AsylumDoorPuzzlePiece.State.complete == state)
        {
			RedObs[pc.Position].Hide(bFade, true);
			BlueObjs[pc.Position].Hide(bFade, true);
			Overlay[pc.Position].Show(bFade, true);
        }

        pc.PuzzleState = state;
    }
}

/// <summary>
/// Holds the neighbor list for one board position. One constructor takes two neighbors and the
/// other takes three.
/// </summary>
class asylum_adj
{
    public int pos;
    public int [] adj;
    public asylum_adj(int _pos, int n, int n1)
    { 
        pos = _pos; 
        adj = new int[2];
        adj[0] = n;
        adj[1] = n1;
    }
    public asylum_adj(int _pos, int n, int n1, int n3)
    { 
        pos = _pos; 
        adj = new int[3];
        adj[0] = n;
        adj[1] = n1;
        adj[2] = n3;
    }    
}
