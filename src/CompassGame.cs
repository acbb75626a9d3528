/*
 * Wins when the green, red and white chips sit on path points 9, 3 and 6. CompassGameCheckWin
 * tests this, and Skip moves the chips to those points before testing.
 */
using UnityEngine;

public class CompassGame : MonoBehaviour {
	
	public MoveBezierPath GreenChip;
	public MoveBezierPath RedChip;
	public MoveBezierPath WhiteChip;
	public ActionOnHelper ActionOnWin;
	
	public MiniGame Game;
	
	// Use this for initialization
	void Start () {
		Game.Initialize(gameObject);
	}
	
	public void CompassGameCheckWin() {
		if(GreenChip.CurrentPt == 9 && RedChip.CurrentPt == 3 && WhiteChip.CurrentPt == 6) {
			Game.Win();
			ActionOnWin.RunAction();
		}
	}
	
	public void Skip() {
		GreenChip.GoToPoint(9);
		RedChip.GoToPoint(3);
		WhiteChip.GoToPoint(6);
		
		CompassGameCheckWin();
	}
}
