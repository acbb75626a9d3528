/*
 * Runs a ring puzzle of pieces that are lit or darkened. Clicking a lit piece darkens it and flips
 * both neighbours, wrapping at the ends; if that leaves no piece lit, all are lit again. The
 * puzzle is solved when the pieces alternate darkened, lit, darkened from index 0. Solving opens
 * both doors, wins the mini game and blocks further clicks.
 */
using UnityEngine;

public class SunMoonGame : MonoBehaviour 
{
	public SunMoonGamePiece[] pieces;
	public Mover moverDoorLeft;
	public Mover moverDoorRight;
	private bool bGameSolved = false;
	
	public AudioClip buttonClick;
	public ActionOnHelper ActionOnWin;
	public MiniGame Game;
	
	void Start()
	{
		int index = 0;
		Game.Initialize(gameObject);
		foreach(SunMoonGamePiece piece in pieces)
		{
			piece.theGame = this;
			piece.index = index;
			++index;
		}
		
		Debug.Log("START!");
	}
	
	public void Click(int piece)
	{
		// Darkened pieces can't be clicked.
		if(bGameSolved || pieces[piece].IsDarkened)
		{
			return;
		}
		
		// With 6 pieces, clicking piece 0 flips pieces 5 and 1, and clicking piece 5 flips pieces
		// 4 and 0.
		int left = piece-1;
		if(left < 0)
		{	
			left = pieces.Length - 1;
		}
		
		int right = piece+1;
		if(right == pieces.Length)
		{
			right = 0;
		}
		
		pieces[left].IsDarkened = !pieces[left].IsDarkened;
		pieces[right].IsDarkened = !pieces[right].IsDarkened;
		// The clicked piece is set rather than flipped, so it ends darkened even when it is also a
		// neighbour, as with two pieces.
		pieces[piece].IsDarkened = true;
		Camera.main.audio.PlayOneShot(buttonClick);

		
		bool anyGlowing = false;
		foreach(SunMoonGamePiece p in pieces)
		{
			if (!p.IsDarkened)
			{
				anyGlowing = true;
				break;
			}
		}
		
		if (!anyGlowing)
		{
			foreach(SunMoonGamePiece p in pieces)
			{
				p.IsDarkened = false;
			}
		}
		
		if (Solved())
		{
			OnSolved();
		}
	}
	
	private bool Solved()
	{
		// Index 0 must be darkened and each following piece the opposite of the one before; the
		// last and first pieces are not compared with each other.
		bool darkened = true;
		foreach(SunMoonGamePiece piece in pieces)
		{	
			if(piece.IsDarkened != darkened)
			{
				return false;
			}
			darkened = !darkened;
		}
		
		return true;
	}
	
	private void OnSolved()
	{
		Debug.Log("Solved");
		bGameSolved = true;
		moverDoorLeft.Move();
		moverDoorRight.Move();

		Game.Win();
		ActionOnWin.RunAction();
	}
	
	// Cheat to skip
	public void Skip()	
	{
		OnSolved();
	}	
}
