/*
 * Runs a locker puzzle: a rotating dial and three path-following pieces must all reach fixed
 * targets, and each piece's move handler caps another's MaxPt at its own current point, chaining
 * triangle to square to star and back.
 */
using UnityEngine;

public class LockerGame : MonoBehaviour
{
	public Rotator Dial;
	public MoveBezierPath Triangle;
	public MoveBezierPath Star;
	public MoveBezierPath Square;

	public ActionOnHelper ActionOnWin;
	public MiniGame Game;

	// Use this for initialization
	void Start()
	{
		Game.Initialize(gameObject);
	}

	public void CheckWin()
	{
		// The dial window is open, 205 to 215 degrees, so Skip's 210 passes.
		if( 205 < Dial.transform.localEulerAngles.z && Dial.transform.localEulerAngles.z < 215 &&
		    Triangle.CurrentPt == 24 &&
		    Star.CurrentPt == 9 &&
		    Square.CurrentPt == 21 )
		{
			Debug.Log("LockerGame: Win");
			Game.Win();
			ActionOnWin.RunAction();
		}
	}

	// Skip this minigame
	void Skip()
	{
		Dial.transform.localEulerAngles = new Vector3( 0, 0, 210 );
		Triangle.GoToPoint(24);
		Star.GoToPoint(9);
		Square.GoToPoint(21);
		CheckWin();
	}

	void OnMoveDial()
	{
		CheckWin();
	}
	void OnMoveTriangle()
	{
		Square.MaxPt = Triangle.CurrentPt;
		CheckWin();
	}
	void OnMoveSquare()
	{
		Star.MaxPt = Square.CurrentPt;
		CheckWin();
	}
	void OnMoveStar()
	{
		Triangle.MaxPt = Star.CurrentPt;
		CheckWin();
	}
}
