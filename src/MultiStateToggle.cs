using UnityEngine;

/// <summary>
/// Multi state toggle.
/// </summary>
public class MultiStateToggle : MonoBehaviour 
{
	/// <summary>
	/// The persist ImageIndex0Based.
	/// </summary>
	public bool Persist = false;

    public GameObject[] theImageList;

	/// <summary>
	/// -1 means no image is shown.
	/// </summary>
	public int ImageIndex0Based = -1;

    public ActionOnHelper ActionOnToggle;
	
	public string objGUID = System.Guid.NewGuid().ToString();
	
	Vector3 []	localPositions;
	int			bDestroyed = 0;

    public int TogglePosition
    {
        get
        {
            return ImageIndex0Based;
        }
    }

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		if( Persist == true )
		{
			ImageIndex0Based = GameSave.GetChapterInt(objGUID, ImageIndex0Based);
			bDestroyed = GameSave.GetChapterInt(objGUID+"destroyed", 0);
			// The destroyed flag wins over the saved index, so a disabled toggle always starts
			// with nothing shown.
			if( bDestroyed == 1 )
			{ ImageIndex0Based = -1; }
		}
		
		//	We want to duplicate the images so
		//	we have an original starting point
		for (int i = 0; i < theImageList.Length; i++)
		{
			// Each entry is replaced by a clone under the same parent at the same local position.
			// Later moves act on the clones and leave the originals where they were.
			GameObject old = theImageList[i];
			
			theImageList[i] = Instantiate(old) as GameObject;
			theImageList[i].transform.parent = old.transform.parent;
			theImageList[i].transform.localPosition = old.transform.localPosition;
		}

		// These are the clones' resting spots; an image is sent back here when another one is
		// chosen.
		localPositions = new Vector3[theImageList.Length];
		for( int i = 0; i < theImageList.Length; i++)
		{
			localPositions[i] = theImageList[i].transform.localPosition;
		}
		
		if( ImageIndex0Based != -1 )
		{
			ShowIt();
		}
	}
	
	public void DisableToggle()
	{
		ImageIndex0Based = -1;
		// Only the destroyed flag is saved here. The stored index is left alone, and Start ignores
		// it while the flag is set.
		bDestroyed = 1;
		if( Persist == true )
		{ GameSave.SetChapterInt(objGUID+"destroyed", bDestroyed); }
	}
	
	/// <summary>
	/// Toggle the specified ImageIndex.
	/// </summary>
	/// <param name='imageIndex'>
	/// Image index based at zero
	/// </param>
	public void Toggle( int imageIndex )
	{
        if (theImageList == null)
            return;

		//	Hide the old image if it exists
		if(imageIndex != ImageIndex0Based )
		{

			if( ImageIndex0Based != -1 )
			{
				theImageList[ImageIndex0Based].transform.localPosition = localPositions[ImageIndex0Based];
			}
		
				// The index is saved before the image is shown. Passing -1 hides the current image
				// without running ActionOnToggle.
				ImageIndex0Based = imageIndex;
				if( Persist == true )
				{ GameSave.SetChapterInt(objGUID, imageIndex); }
			
			if( ImageIndex0Based != -1 )
			{	
				ShowIt();

                if (ActionOnToggle != null)
                {
                    ActionOnToggle.RunAction();
                }
			}
		}
	}
	
	/// <summary>
	/// Toggles to the next image.
	/// </summary>
	public void ToggleNext()
	{
		int newImageIndex = ImageIndex0Based;
		// This wraps from the last image to 0. From -1 the next image is also 0.
		if( ImageIndex0Based + 1 == theImageList.Length )
		{
			newImageIndex = 0;
		}
		else
		{
			newImageIndex++;
		}
		
		Toggle(newImageIndex);
	}
	
	private void ShowIt()
	{
		GameObject theImage = theImageList[ImageIndex0Based];
		// The image moves to this object's x and y but keeps its own z, so its draw depth is
		// unchanged.
		Vector3 pos = gameObject.transform.position;
		pos.z = theImage.transform.position.z;
		theImage.transform.position = pos;
	}
}
