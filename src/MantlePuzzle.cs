/*
 * Drives a four-wheel combination. Each click method steps its ScrollList, bumps a per-wheel
 * counter and runs CheckWinner. CheckWinner wins when the wheels read 1, 5, 6 and 3. Skip forces
 * those positions and wins without checking.
 */
using UnityEngine;

public class MantlePuzzle : MonoBehaviour {
	
	static int[] Button01Moves = new int[]{1,2,3,4,5,6,7,8,9,10};			
	static int[] Button02Moves = new int[]{1,2,3,4,5,6,7,8,9,10};	
	static int[] Button03Moves = new int[]{1,2,3,4,5,6,7,8,9,10};	
	static int[] Button04Moves = new int[]{1,2,3,4,5,6,7,8,9,10};
	/// <summary>
	/// Every move table holds ten entries, so Moves[0].Length is 10.
	/// </summary>
	private int[][] Moves = new int[][]{Button01Moves,Button02Moves,Button03Moves,Button04Moves};
	
	private int[] Clicks = new int[4];
	public ActionOnHelper	ActionOnWin;
	public	ScrollList[] Scrollers;
	public	MiniGame		Game;

	public const int Button01Scroller =0;
	public const int Button02Scroller =1;
	public const int Button03Scroller =2;
	public const int Button04Scroller =3;
	
	void Start()
	{
	 	Game.Initialize(this.gameObject);
	}
	
	void Update ()
	{
		
	}

	
	void	ClickButton01Scroll()
	{
		ScrollStep(Button01Scroller);
	}
	void	ClickButton02Scroll()
	{
		ScrollStep(Button02Scroller);
	}
	void	ClickButton03Scroll()
	{
		ScrollStep(Button03Scroller);		
	}
	void	ClickButton04Scroll()
	{
		ScrollStep(Button04Scroller);		
	}
	
	void ScrollStep(int scrollId)
	{
		Scrollers[scrollId].Step();
		Clicks[scrollId]++;
		// The counter wraps from 9 back to 0; the win test reads the ScrollList positions rather
		// than this counter.
		if (Clicks[scrollId]>=Moves[0].Length)
		{
					Clicks[scrollId]=0;
		}
		CheckWinner();
	}
	
	void CheckWinner()
	{
			// All four positions must match at once: wheel 1 at 1, wheel 2 at 5, wheel 3 at 6,
			// wheel 4 at 3.
			if (Scrollers[Button01Scroller].Position==1)
			{
				if (Scrollers[Button02Scroller].Position==5)
				{
					if (Scrollers[Button03Scroller].Position==6)
					{
						if (Scrollers[Button04Scroller].Position==3)
						{
						Game.Win();
						ActionOnWin.RunAction();
						}
					}
				}
			}
	}
	
	
	void	SetWinCondition()
	{
		Scrollers[Button01Scroller].ScrollTo(1);
		// Both ScrollTo and ScrollPosition are set for each wheel.
		Scrollers[Button01Scroller].ScrollPosition = 1;
		Scrollers[Button02Scroller].ScrollTo(5);
		Scrollers[Button02Scroller].ScrollPosition = 5;
		Scrollers[Button03Scroller].ScrollTo(6);
		Scrollers[Button03Scroller].ScrollPosition = 6;
		Scrollers[Button04Scroller].ScrollTo(3);		
		Scrollers[Button04Scroller].ScrollPosition = 3;
	}
	
	public void Skip()
	{
		SetWinCondition();
		// The win is declared directly, without CheckWinner.
		Game.Win();
		ActionOnWin.RunAction();
	}
	

}
