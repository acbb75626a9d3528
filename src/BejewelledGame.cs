/*
 * Runs a 6x6 tile-swapping puzzle in which every tile must end up showing its own cell of the
 * picture. Start builds a shuffled layout with no tile in its solved place and creates the 36
 * pieces from the template. Clicks from BejewelledPiece select a piece and then swap its jewel
 * with another. LeverClicked grades the board and starts two animations, a lever and a lock.
 * Update steps both animations through eMoveStep and, once the whole board is solved, calls
 * OnSolved. While either animation is running, all input is ignored.
 */
using UnityEngine;

public class BejewelledGame : MonoBehaviour
{	
	private	class RowCol
	{
	}
	/// <summary>
	/// The lever and the lock each keep their own step: kGo while moving out, kPause once they
	/// arrive and are waiting for the other, kReturn while moving back, and kNone when idle, which
	/// is the only state that allows clicks.
	/// </summary>
	enum eMoveStep
	{
		kNone	= 0,
		kGo	= 1,
		kPause = 2,
		kReturn = 3
	}
	
	public 			int				NumRows	{get{return numRows;}}
	public 			int				NumCols {get{return numCols ;}}
	private const 	int				numRows	= 6;
	private const	int				numCols	= 6;
	
	public 			BejewelledPiece	pieceTemplate;
	
	/// <summary>
	/// Pieces are indexed row*numCols+col, and boardCorrect[i] is i, so piece i is solved exactly
	/// when its JewelType equals i.
	/// </summary>
	private BejewelledPiece[] pieces;
	private int[]			  boardInitial;
	private int[]			  boardCorrect;	
	
	private int				  	selectedPiece = -1;	
	private eMoveStep			LockMoveStep;
	private eMoveStep			LeverMoveStep;
	private MoveHelper			moverLock;
	private MoveHelper			moverLever;
	private Vector3				vecLockStartPos;
	private Vector3				vecLeverStartPos;
	public 	Vector3				LeverDownPosition;
	
	public	GameObject			goLock;
	public GameObject			goLever;
	
	private bool				bGameComplete;	
	public	ActionOnHelper		ActionOnWin;
	public	MiniGame		Game;
	
	void Start () {
		Game.Initialize(this.gameObject);
		pieces = new BejewelledPiece[numRows*numCols];
		boardInitial = new int[numRows*numCols];
		boardCorrect = new int[numRows*numCols];
		
		int i;
		int bi;
		int wi;
		bool bFound;
		int iTmp;

		//make the correct solution
		for (i=0;i<36;i++)
		{
			boardInitial[i] = i;
			boardCorrect[i] = i;
		}

		// randomize.
		for (bi=35;bi>=1;bi--)
		{
			bFound = false;
			do
			{
				// Random.Range with int arguments excludes the upper bound, so wi is in 0..bi-1.
				// The loop retries until the jewel pulled into slot bi is not bi's own. Later
				// passes only swap lower indices, so slots 1..35 all end unsolved, but slot 0 is
				// not covered by this.
				wi = Random.Range(0,bi);
				if (boardInitial[wi] != boardCorrect[bi])
					bFound = true;
			}
			while (!bFound);
			iTmp = boardInitial[bi];
			boardInitial[bi] = boardInitial[wi];
			boardInitial[wi] = iTmp;
		}
		
		// keep first jewel NOT solved:
		if (boardInitial[0] == boardCorrect[0])
		{
			Debug.Log("Switching element 0");
			// idx is in 1..34. Slot 0 takes that slot's jewel, which is neither 0 nor idx, and
			// slot idx receives jewel 0, so both slots stay unsolved.
			int idx = Random.Range(1,35);
			boardInitial[0] = boardInitial[idx];
			boardInitial[idx] = boardCorrect[0];
		}
			
		vecLockStartPos = goLock.transform.localPosition;
		vecLeverStartPos = goLever.transform.localPosition;
		
		int col = 0;
		int row = 0;
		for (i=0;i<36;i++)
		{
			BejewelledPiece newBJ;
			if (i==0)
			{
				// The template itself becomes piece 0. The other 35 are clones placed under the
				// same parent.
				newBJ = pieceTemplate;
			}
			else
			{
				newBJ = (BejewelledPiece)Instantiate(pieceTemplate);
				newBJ.transform.parent = pieceTemplate.transform.parent.transform;
			}
			pieces[i] = newBJ;
			newBJ.name = "piece"+i;
			newBJ.row = row;
			newBJ.col = col;
			newBJ.theGame = this;
			newBJ.SetDarkened(false);
			// For example, piece 7 is at row 1, column 1, which gives (3.705, -3.725); rows run
			// downward.
			newBJ.transform.localPosition = new Vector2(col*3.705f,row*-3.725f);
			newBJ.JewelType = boardInitial[i];
			col++;
			if (col>=numCols)
			{
				col = 0;
				row++;
			}
		}
	}
	
	public void LeverClicked()
	{
		if (LeverMoveStep != eMoveStep.kNone)
			return;
		if (LockMoveStep != eMoveStep.kNone)
			return;
		
		LeverMoveStep = eMoveStep.kGo;
		LockMoveStep = eMoveStep.kGo;
		selectedPiece = -1;
				
		bool[] bColumns = new bool[numCols];
		int i;
		
		for (i=0;i<bColumns.Length;i++)
			bColumns[i] = true;
		
		for (i=0;i<pieces.Length;i++)
		{
			// Solved pieces are darkened as feedback. Any wrong piece marks its column (i%numCols)
			// as unsolved.
			if (pieces[i].JewelType == boardCorrect[i])
			{
				pieces[i].SetDarkened(true);
			}
			else
			{
				bColumns[i%numCols] = false;
				pieces[i].SetDarkened(false);
			}
		}
		
		int numRight = 0;
		// Counts solved columns in an unbroken run starting from the rightmost. If columns 5 and 4
		// are solved and column 3 is not, the count is 2; a solved column to the left of an
		// unsolved one does not count.
		for (i=bColumns.Length-1;i>=0;i--)
		{
			if (bColumns[i])
				numRight++;
			else
				break;
		}
		
		if (numRight == numCols)
			bGameComplete = true;
		
		moverLever = new MoveHelper(goLever , vecLeverStartPos , LeverDownPosition , 0.5f);
		// The lock slides left 0.8+3.7*numRight units over 0.3+0.2*numRight seconds. With numRight
		// 2 that is 8.2 units in 0.7 s; with all 6 columns it is 23.0 units in 1.5 s.
		moverLock = new MoveHelper(goLock , vecLockStartPos ,
					vecLockStartPos - new Vector3(0.8f + 3.7f*numRight,0,0) , 0.3f + 0.2f*numRight);
	}
	
	public void Click(int row , int col)
	{
		if (bGameComplete)	return;
		if (LockMoveStep != eMoveStep.kNone)
			return;
		if (LeverMoveStep != eMoveStep.kNone)
			return;
		
		
		Debug.Log("Clicked piece ("+row+","+col+")");
			
		// The first click selects and darkens a piece. The second click swaps the jewel types of
		// the two pieces, a piece with itself included, and clears the selection; the piece
		// objects do not move.
		if (selectedPiece == -1)
		{
			// Select a new piece:
			selectedPiece = row*numCols+col;
			pieces[selectedPiece].SetDarkened(true);
		}
		else
		{
			// Swap these pieces:
			int p2 = row*numCols+col;
			pieces[selectedPiece].SetDarkened(false);
			int iTmp;
			iTmp = pieces[selectedPiece].JewelType;
			pieces[selectedPiece].JewelType = pieces[p2].JewelType;
			pieces[p2].JewelType = iTmp;
			selectedPiece = -1;
		}
			
	}
	
	void Update()
	{
		// Each side advances only on frames where its MoveHelper.Update() returns true. Sequence:
		// both move out; unless the board is complete, each pauses; the lock returns once the
		// lever is paused; the lever returns once the lock is back at kNone; then all darkening is
		// cleared.
		if (moverLever != null)
		{
			if (moverLever.Update())
			{
				if (LeverMoveStep == eMoveStep.kGo)
				{
					if (bGameComplete)
					{
						LeverMoveStep = eMoveStep.kNone;
						moverLever = null;
					}
					else
					{
						LeverMoveStep = eMoveStep.kPause;
					}
				}
				if (LeverMoveStep == eMoveStep.kPause)
				{
					if (LockMoveStep == eMoveStep.kNone)
					{
						LeverMoveStep = eMoveStep.kReturn;
						moverLever = new MoveHelper(goLever , LeverDownPosition , vecLeverStartPos , 0.5f);
					}
				}
				else if (LeverMoveStep == eMoveStep.kReturn)
				{
					foreach (BejewelledPiece bj in pieces)
					{
						bj.SetDarkened(false);
					}
					LeverMoveStep = eMoveStep.kNone;
					moverLever = null;
				}
			}
			
		}
		
		if (moverLock != null)
		{
			if (moverLock.Update())
			{
				// When the board is complete, the lever stays down and the lock's arrival calls
				// OnSolved, the only call of it in this class.
				if (LockMoveStep == eMoveStep.kGo)
				{
					if (bGameComplete)
					{
						moverLock = null;
						LockMoveStep = eMoveStep.kNone;
						OnSolved();
					}
					else
					{
						LockMoveStep = eMoveStep.kPause;
					}
				}
				if (LockMoveStep == eMoveStep.kPause)
				{
					if (LeverMoveStep == eMoveStep.kPause)
					{
						LockMoveStep = eMoveStep.kReturn;
						// The lock goes back from wherever it stands now, using the same duration
						// as its trip out.
						moverLock = new MoveHelper(goLock , goLock.transform.localPosition ,
							vecLockStartPos , moverLock.Duration);
					}
				}
				else if (LockMoveStep == eMoveStep.kReturn)
				{
					LockMoveStep = eMoveStep.kNone;
					moverLock = null;
				}
			}
			
		}
	}
	
	private void OnSolved()
	{
		Game.Win();
		ActionOnWin.RunAction();
	}
	
	void	Skip()
	{
		for (int i =0;i<pieces.Length;i++)
		{
			pieces[i].JewelType = boardCorrect[i];
		}
		// With every type correct, LeverClicked finds all six columns solved, so the lock run that
		// follows ends in OnSolved, provided no lever or lock movement is already running.
		LeverClicked();
	}
}
