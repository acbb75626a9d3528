/*
 * Checks a lion puzzle built from symbol and colour toggles. CheckLionWin compares each toggle's
 * 0-based image with the matching win index. When all match, it wins, runs the action and removes
 * the listed states. Skip sets every toggle to its winning image and then runs the same check.
 */
using UnityEngine;

public class LionPuzzle : MonoBehaviour
{
	public MultiStateToggle[] Colours;
	public MultiStateToggle[] Symbol;
	public int[] ColourWin;
	public int[] SymbolWin;
	public ActionOnHelper	ActionOnWin;
	public	MiniGame		Game;
	public States_t[] RemoveStates;
	
	// Use this for initialization
	void	Start()
	{
	 	Game.Initialize(this.gameObject);
	}
	
	
	public void CheckLionWin()
	{
		// Only pairs up to the shorter of each toggle array and its win array are compared. The
		// first mismatch stops the check with no effect.
		for (int i=0;i<Symbol.Length && i<SymbolWin.Length;i++)
		{
			Debug.Log("Current Symbol "+Symbol[i].ImageIndex0Based);
			if (Symbol[i].ImageIndex0Based != SymbolWin[i])
			{
				return;
			}
		}
		for (int i=0;i<Colours.Length && i<ColourWin.Length;i++)
		{
			Debug.Log("Current Colour  "+Colours[i].ImageIndex0Based);
			if (Colours[i].ImageIndex0Based != ColourWin[i])
			{
				return;
			}
		}
		
		Debug.Log("LionWin");
		Game.Win();
		ActionOnWin.RunAction();
		
		foreach (States_t state in RemoveStates) {
			ChapterData.instance.RemoveState (state);
		}
	}

	
	public void Skip()
	{
		for (int i=0;i<Symbol.Length && i<SymbolWin.Length;i++)
		{
				// Toggle receives the winning index directly.
				Symbol[i].Toggle(SymbolWin[i]);
		}
		for (int i=0;i<Colours.Length && i<ColourWin.Length;i++)
		{
				Colours[i].Toggle(ColourWin[i]);		
		}
		CheckLionWin();
	}
}
