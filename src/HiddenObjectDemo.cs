using UnityEngine;

/// <summary>
/// HiddenObjectDemo
/// used in - WWE 2
/// last update chapter 3
/// </summary>
public class HiddenObjectDemo : MonoBehaviour 
{
	public int demoTimeOut = 0;
	public int demoClicks = 0;
	public ActionOnHelper ActionOnWin;
    public MiniGame Game;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
        Game.Initialize(this.gameObject);
	}	
	
	/// <summary>
	/// Demos the counter.
	/// </summary>
	private void demoCounter()
	{
		demoClicks++;
		
		// Equality makes the win fire once; with demoTimeOut at 0 it never fires, since clicks
		// start at 1.
		if( demoClicks == demoTimeOut )
		{
            Game.Win();

			if( ActionOnWin != null )
			{	ActionOnWin.RunAction(); }
		}
	}

    private void Skip()
    {
        EZSimpleHotSpot[] hotSpots = GetComponentsInChildren<EZSimpleHotSpot>();
        int iCounter = 0;
        foreach (EZSimpleHotSpot hs in hotSpots)
        {
            hs.ActionsOnClick.RunAction();
            iCounter++;
            // At most the first 10 hotspots found are clicked.
            if (iCounter == 10)
            {
                break;
            }
        }
    }
}
