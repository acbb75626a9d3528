using UnityEngine;

/// <summary>
/// Safe game.
/// used in - WWE 2
/// last update chapter 3
/// </summary>
public class SafeGame : MonoBehaviour 
{
	
	/// <summary>
	/// The precondition states required for this game to be played
	/// </summary>
	public States_t PreconditionState;
	
	/// <summary>
	/// The hour clockRotator.
	/// </summary>
	public ClockRotator hr;

	/// <summary>
	/// The minutes clockRotator.
	/// </summary>
	public ClockRotator mn;
	
	/// <summary>
	/// The open button hotspot.
	/// </summary>
	public EZSimpleHotSpot openButton;

    public MiniGame Game;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
        Game.Initialize(this.gameObject);
	}

    private void Skip()
    {
        // The precondition state is added before the open button's action runs.
        ChapterData.instance.AddState(PreconditionState);
        hr.Skip();
        mn.Skip();
        // Marked won before the open action runs.
        Game.Win();
        openButton.ActionsOnClick.RunAction();
    }
}
