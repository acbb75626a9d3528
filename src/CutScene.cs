using UnityEngine;

/// <summary>
/// Cut scene.
/// </summary>
public class CutScene : MonoBehaviour 
{
	
	/// <summary>
	/// The scene game plane.
	/// </summary>
	public GameObject theScene;
	
	/// <summary>
	/// The text game object frames.
	/// </summary>
	public GameObject TextObject;
	
	/// <summary>
	/// The text.
	/// </summary>
	public DisplayText[] theText;
	public float Delay = 5.0f;

	private float timeNext;
	/// <summary>
	/// Starts at -1 so the first advance in Update shows entry 0.
	/// </summary>
	public int TextIndex = -1;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// The first entry appears only after Delay seconds have passed.
		timeNext = Time.time + Delay;
	}

    public void Next()
    {
        // Zero is never later than Time.time, so the next Update advances at once.
        timeNext = 0;
    }
	
	/// <summary>
	/// Determines whether this instance is visible.
	/// </summary>
	/// <returns><c>true</c> if this instance is visible; otherwise, <c>false</c>.</returns>
	public bool IsVisible()
	{
		return base.GetComponent<ShowHide>().Visible;
	}
	
	/// <summary>
	/// Determines whether this instance is finished.
	/// </summary>
	/// <returns><c>true</c> if this instance is finished; otherwise, <c>false</c>.</returns>
	public bool IsFinished()
	{
		// Finished needs the index to have run past the last entry and that entry's duration to
		// have passed.
		return TextIndex >= theText.Length && ( Time.time > timeNext );
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// Advances at most one entry per frame and stops incrementing once TextIndex equals the
		// array length.
		if(TextIndex < theText.Length && Time.time >= timeNext)
		{
			TextIndex++;
			ShowText();
		}
	}
	
	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show()
	{
		timeNext = Time.time + Delay;
		
		base.GetComponent<ShowHide>().Show(true, true);
		// Restarts the sequence from its first entry after Delay.
		TextIndex = -1;
	}
	
	/// <summary>
	/// Hides the cutscene.
	/// </summary>
	public void Hide()
	{
		timeNext = Time.time + Delay;
		
		base.GetComponent<ShowHide>().Hide(true, true);
		TextObject.GetComponent<HeadsUpText>().ShowText( string.Empty );
	}
	
	/// <summary>
	/// Shows the text.
	/// </summary>
	private void ShowText()
	{
		// While hidden, the index still advances but timeNext is not renewed, so entries pass one
		// per frame unseen.
		if( base.GetComponent<ShowHide>().Visible == true &&
			TextIndex < theText.Length)
		{
			TextObject.GetComponent<HeadsUpText>().ShowText( theText[TextIndex].theText );
			timeNext = Time.time + theText[TextIndex].duration;
		}
	}
}
