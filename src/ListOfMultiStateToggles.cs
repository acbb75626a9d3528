using UnityEngine;

public class ListOfMultiStateToggles : MonoBehaviour 
{
	/// <summary>
	/// The persist toggle positions.
	/// </summary>
	public bool Persist = false;
	
	/// <summary>
	/// The toggles in series required to complete this step.
	/// </summary>
	public MultiStateToggle[] Toggles = null;
	
	/// <summary>
	/// The current position of the toggle series.
	/// </summary>
	public int CurrentPosition = 0;
	
	/// <summary>
	/// The cursor.
	/// </summary>
	public GameObject Cursor = null;
	
	/// <summary>
	/// The cursor positions.
	/// </summary>
	public Vector3[] CursorPositions = null;
	
	public ActionOnHelper ActionOnComplete = null;
	
	/// <summary>
	/// Save key for CurrentPosition when Persist is set; changing it loses the saved position.
	/// </summary>
	public string objGUID = System.Guid.NewGuid().ToString();
	
	private void Start()
	{
		if( Persist == true )
		{
			CurrentPosition = GameSave.GetChapterInt(objGUID, CurrentPosition);
		}

		if( Cursor != null && CurrentPosition < CursorPositions.Length )
		{
			Cursor.transform.localPosition = CursorPositions[CurrentPosition];
		}
	}
	
	/// <summary>
	/// Toggle the specified index of the multistate object
	/// </summary>
	/// <param name='toggleIndex'>
	/// Index.
	/// </param>
	public void Toggle( int toggleIndex )
	{
		Toggles[CurrentPosition].Toggle(toggleIndex);
		// On the last toggle the position stays put, so later calls toggle it again and rerun
		// ActionOnComplete.
		if( CurrentPosition+1 == Toggles.Length )
		{
			if( ActionOnComplete != null )
			{	ActionOnComplete.RunAction();
			}
		}
		else
		{
			CurrentPosition++;
			if( Persist == true )
			{
				// Saved only when the position advances, not on completion.
				GameSave.SetChapterInt(objGUID, CurrentPosition);
			}
			
			if( Cursor != null && CursorPositions != null && CurrentPosition < CursorPositions.Length )
			{
				Cursor.transform.localPosition = CursorPositions[CurrentPosition];
			}
		}
	}

    public void SetCurrentPosition(int index)
    {
        // Not range-checked; Toggle later indexes Toggles with this value, so it must be below
        // Toggles.Length.
        CurrentPosition = index;
        if (Cursor != null && CurrentPosition < CursorPositions.Length)
        {
            Cursor.transform.localPosition = CursorPositions[CurrentPosition];
        }

        if (Persist == true)
        {
            GameSave.SetChapterInt(objGUID, CurrentPosition);
        }
    }
}
