/*
 * Runs a seven-slot hopping puzzle. Three red birds start on slots 0-2 and three blue birds on
 * slots 4-6, with slot 3 open. Each click calls TryMove, which moves the bird by its legal step
 * into the open slot and then calls CheckWin. CheckWin either declares the win, with red on 4-6
 * and blue on 0-2, or resets the board when no bird can move. The win is saved as a chapter flag
 * and restored in Start.
 */
using UnityEngine;

public class BirdCheckersGame : MonoBehaviour {
	
	public GameObject[]				Pts;
	public	ActionOnHelper  		ActionOnWin;
	public	GameObject				RedBird;
	public	GameObject				BlueBird;		
	/// <summary>
	/// Entries 0-2 hold the red clones and 3-5 the blue clones; the templates themselves are not in
	/// the array.
	/// </summary>
	public	BirdCheckersPiece[]   		Birds;
	
	
	public	bool					bWon;
	/*
	r=0, r=1, r=2, open=3, b=4, b=5, b=6    
	*/
	public	MiniGame		Game;
	
	void Start () {
		Game.Initialize(this.gameObject);
		Birds = new BirdCheckersPiece[6];
		GameObject go;
		go = (GameObject)Instantiate(RedBird);
		go.transform.parent = RedBird.transform.parent;
		go.transform.localPosition = Pts[0].transform.localPosition;
		go.GetComponent<BirdCheckersPiece>().Position = 0;
		Birds[0] = go.GetComponent<BirdCheckersPiece>();
		
		go = (GameObject)Instantiate(RedBird);
		go.transform.parent = RedBird.transform.parent;
		go.transform.localPosition = Pts[1].transform.localPosition;
		go.GetComponent<BirdCheckersPiece>().Position = 1;
		Birds[1] = go.GetComponent<BirdCheckersPiece>();
		
		go = (GameObject)Instantiate(RedBird);
		go.transform.parent = RedBird.transform.parent;
		go.transform.localPosition = Pts[2].transform.localPosition;
		go.GetComponent<BirdCheckersPiece>().Position = 2;
		Birds[2] = go.GetComponent<BirdCheckersPiece>();

		go = (GameObject)Instantiate(BlueBird);
		go.transform.parent = RedBird.transform.parent;
		go.transform.localPosition = Pts[4].transform.localPosition;
		go.GetComponent<BirdCheckersPiece>().Position = 4;
		Birds[3] = go.GetComponent<BirdCheckersPiece>();
		
		go = (GameObject)Instantiate(BlueBird);
		go.transform.parent = RedBird.transform.parent;
		go.transform.localPosition = Pts[5].transform.localPosition;
		go.GetComponent<BirdCheckersPiece>().Position = 5;
		Birds[4] = go.GetComponent<BirdCheckersPiece>();

		go = (GameObject)Instantiate(BlueBird);
		go.transform.parent = RedBird.transform.parent;
		go.transform.localPosition = Pts[6].transform.localPosition;
		go.GetComponent<BirdCheckersPiece>().Position = 6;
		Birds[5] = go.GetComponent<BirdCheckersPiece>();
		
		// A saved win reloads the solved layout, and bWon blocks any further moves.
		if (GameSave.GetChapterInt("birdcheckerswin",0) != 0)
		{
		 bWon = true;
		 SetWinPositions();
		}
	
	}
	
	public void TryMove(BirdCheckersPiece pc)
	{
		if (bWon)
			return;
		// move is the slot offset, or 0 when the bird cannot move. CheckWin runs on every click,
		// whether or not a bird moved.
		int move = GetMove(pc);
		if (move != 0)
		{
			pc.Position += move;
			pc.transform.localPosition = Pts[pc.Position].transform.localPosition; 
		}
		CheckWin();
	}
	
	private int GetMove(BirdCheckersPiece pc)
	{
		int iOpen = GetOpenPosition();
		if (pc.birdType == BirdCheckersPiece.type.red)
		{
			// Red only moves up, blue only down, by one slot or by jumping one bird. Example: red
			// at 1 with slot 3 open returns 2.
			if (iOpen == pc.Position+1)
			{
				return 1;
			}
			if (iOpen == pc.Position+2)
			{
				return 2;
			}
		}
		else
		{
			if (iOpen == pc.Position-1)
			{
				return -1;
			}
			if (iOpen == pc.Position-2)
			{
				return -2;
			}
		}
		return 0;			
	}
	
	private void CheckWin()
	{
		bool bWin = true;
		foreach(BirdCheckersPiece b in Birds)
		{
			// A bird counts as home if it is blue on slots 0-2 or red on slots 4-6. Any other bird
			// is logged and fails the check.
			if ((b.Position==0 || b.Position==1 || b.Position==2) && (b.birdType == BirdCheckersPiece.type.blue))
			{
				continue;
			}
			if ((b.Position==4 || b.Position==5 || b.Position==6) && (b.birdType == BirdCheckersPiece.type.red))
			{
				continue;
			}
			Debug.Log("bird "+b.Position+" "+b.birdType);
			bWin = false;
		}
		if (bWin)
		{
			Debug.Log("Birdgame win");
			bWon = true;
			Game.Win();
			GameSave.SetChapterInt("birdcheckerswin",1);
			Game.Win();
			ActionOnWin.RunAction();
		}
		else
		{
			// If the game is not won and no bird has a legal move, all six birds return to their
			// start slots and slot 3 is open again.
			bool bAnyValid = false;
			foreach(BirdCheckersPiece b in Birds)
			{
				int move = GetMove(b);
				if (move !=0)
				{
					bAnyValid = true;
				}
			}
			if (bAnyValid == false)
			{
				Birds[0].transform.localPosition = Pts[0].transform.localPosition;
				Birds[0].Position = 0;		
				Birds[1].transform.localPosition = Pts[1].transform.localPosition;
				Birds[1].Position = 1;		
				Birds[2].transform.localPosition = Pts[2].transform.localPosition;
				Birds[2].Position = 2;
				Birds[3].transform.localPosition = Pts[4].transform.localPosition;
				Birds[3].Position = 4;
				Birds[4].Position = 5;
				Birds[5].Position = 6;
				Birds[4].transform.localPosition = Pts[5].transform.localPosition;
				Birds[5].transform.localPosition = Pts[6].transform.localPosition;
			}
		}
	}
	
	public void SetWinPositions()
	{
		// Puts reds on 4-6 and blues on 0-2, leaving slot 3 open. It does not set bWon; Skip
		// follows with CheckWin to register the win.
		Birds[0].Position = 4;
		Birds[0].transform.localPosition = Pts[4].transform.localPosition;
		Birds[1].Position = 5;
		Birds[1].transform.localPosition = Pts[5].transform.localPosition;
		Birds[2].Position = 6;
		Birds[2].transform.localPosition = Pts[6].transform.localPosition;		
		Birds[3].Position = 0;
		Birds[3].transform.localPosition = Pts[0].transform.localPosition;
		Birds[4].Position = 1;
		Birds[4].transform.localPosition = Pts[1].transform.localPosition;
		Birds[5].Position = 2;
		Birds[5].transform.localPosition = Pts[2].transform.localPosition;		
	}
	
	public void	Skip()
	{
		SetWinPositions();
		CheckWin();
	}
	
	private int GetOpenPosition()
	{
		// With six birds on distinct slots, exactly one of the seven is free. The method returns
		// the lowest free index, or 0 if none is free.
		bool[] bPosOccupied = new bool[7];
		foreach(BirdCheckersPiece b in Birds)
		{
			bPosOccupied[b.Position] = true;
		}
		for (int i=0;i<bPosOccupied.Length;i++)
		{
			if (bPosOccupied[i] == false)
				return i;
		}
		return 0;
	}	

}
