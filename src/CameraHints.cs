/*
 * Shows camera hint images, each tied to a game state, and lets the player step through the hints
 * whose states are currently held. HintStates and CameraImages are parallel arrays, and image b is
 * shown only while state b is held. startCamera opens on the first held hint, and nextImage and
 * prevImage move forward or back with wrap-around. ActionOnStateChange triggers CameraAction
 * through the callback, and hard play mode suppresses the hints.
 */
using UnityEngine;

public class CameraHints : MonoBehaviour
{
    /// <summary>
    /// Parallel to CameraImages: entry b decides whether image b may be shown.
    /// </summary>
    public States_t[] HintStates;
    public Mover CameraController;  // this goes up when the camera hint is up. Makes it look like the inventory is gone, and pops up when we bring onscreen
    public ShowHide CameraFlash;
    public ShowHide[] CameraImages;
    public States_t[] StartingStates;


    public ActionOnHelper CameraAction;
    GameObject CameraGO;
    GameObject PDAGO;

	public void ActionOnStateChangeCallback(States_t state)
	{
		if (GameSave.GamePlayMode == PlayMode.HardMode)
		{
			return;
		}
		// The hint action runs only while the state is held.
		if (ChapterData.instance.HasState(state))
		{
			CameraAction.RunAction();
		}

    }
    public void moveCamera()
    {
    }

    public void startCamera()
    {

        // The inventory is hidden before the hard-mode check, so it is hidden in every mode.
        InventoryController.instance.HideInventory();

		if (GameSave.GamePlayMode == PlayMode.HardMode)
		{
			return;
		}

        int i = 0;
        int visibleIndex = -1;
        for (i = 0; i < CameraImages.Length; i++)
        {
            if (CameraImages[i].Visible)
            {
                visibleIndex = i;
                break;
            }
        }
        if (visibleIndex != -1 )
        {
            CameraImages[visibleIndex].Hide(true, true);
        }

        visibleIndex = -1;
        // Shows the first hint whose state is held and hides the images before it; images after it
        // are left as they were.
        for (int b=0;b<HintStates.Length;b++)
        {
            if (ChapterData.instance.HasState(HintStates[b]))
            {

				UnityEngine.Debug.Log("State is Active");
				CameraImages[b].Show(true, true);
                return;
            }
            else
            {
                CameraImages[b].Hide(true, true);
            }
        }

       
    }

    public void nextImage()
    {
        int i = 0;
        int visibleIndex = -1;


        for (i = 0; i < CameraImages.Length; i++)
        {
            if (CameraImages[i].Visible)
            {
                visibleIndex = i;
                break;
            }
		}
		if (visibleIndex != -1 )
		{
			CameraImages[visibleIndex].Hide(true, true);
		}

        // Searches forward from the image after the visible one. With no image visible, the search
        // starts at 0.
        for (int b = visibleIndex+1; b < HintStates.Length; b++)
        {
            if (ChapterData.instance.HasState(HintStates[b]))
            {

				UnityEngine.Debug.Log("State is Active");
				CameraImages[b].Show(true, true);
                return;
            }
        }

        // Wraps around to search from the start. Example: with image 2 visible out of 4 and only
        // state 0 held, the search at 3 fails and image 0 is shown.
        visibleIndex = -1;
        for (int b = visibleIndex + 1; b < HintStates.Length; b++)
        {
            if (ChapterData.instance.HasState(HintStates[b]))
            {

				UnityEngine.Debug.Log("State is Active");
				CameraImages[b].Show(true, true);
                return;
            }
        }
    }

    public void prevImage()
    {
        int i = 0;
        int visibleIndex = -1;


        for (i = 0; i < CameraImages.Length; i++)
        {
            if (CameraImages[i].Visible)
            {
                visibleIndex = i;
                break;
            }
        }

        if (visibleIndex != -1)
        {
            CameraImages[visibleIndex].Hide(true, true);
        }
        // Searches backward. With no image visible this loop is skipped, and the wrap below starts
        // from the last hint.
        for (int b = visibleIndex-1; b >= 0; b--)
        {
            if (ChapterData.instance.HasState(HintStates[b]))
            {

				UnityEngine.Debug.Log("State is Active");
				CameraImages[b].Show(true, true);
                return;
            }
        }

        visibleIndex = -1;

        // Wraps to the last held hint when none lies before the current one.
        for (int b = HintStates.Length- 1; b >= 0; b--)
        {
            if (ChapterData.instance.HasState(HintStates[b]))
            {

				UnityEngine.Debug.Log("State is Reset");
				CameraImages[b].Show(true, true);
                return;
            }
        }
    }
}
