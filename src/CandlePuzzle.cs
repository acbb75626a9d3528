/*
 * Handles a rotating candle holder. Each RotateItem advances mainRotator, and the puzzle is
 * complete when the slot holds correctCandle at step correctPosition; any other combination
 * removes WinState. Dropping a red or blue candle resets the displayed candle's rotation and
 * scale, then runs the same win check.
 */
using UnityEngine;

public class CandlePuzzle : MonoBehaviour {
	
	public Rotator				mainRotator;
	public SceneInventoryHotSpot	emptyCandle;
	public GameObject				blueCandle;
	public GameObject				redCandle;
	public ActionOnHelper		ActionOnComplete;
	public Inventory_Items_t			correctCandle;
	public int							correctPosition;
	public States_t						WinState;
	private bool						Initialized;
	
	void Start () {
		
	}
	
	public void Update ()
	{
		// Runs once, on the first Update, to match a candle that is already in the slot.
		if (!Initialized)
		{
			Initialized = true;
			if(emptyCandle.CurrentInventory == Inventory_Items_t.BlueCandle)
			{
				setBlueCandle();
			}
			if(emptyCandle.CurrentInventory == Inventory_Items_t.RedCandle)
			{
				setRedCandle();
			}
		}
	}
	
	
	public void RotateItem ()
	{
		// Step 3 wraps back to step 0 over 0.7 s, so the steps cycle 0-1-2-3.
		if (mainRotator.currentStep == 3)
		{
			mainRotator.RotateToTime(0,0.7f,true);
		}
		else
		{
			mainRotator.Rotate();
		}
		// This repeats checkWin: it completes on the right candle and step, and otherwise clears
		// WinState.
		if(correctCandle == emptyCandle.CurrentItem && mainRotator.currentStep == correctPosition)
		{
			ActionOnComplete.RunAction();
		}
		else
		{
			ChapterData.instance.RemoveState(WinState);
		}
	}
	
	
	public void checkCandleColour()
	{
		if(emptyCandle.CurrentInventory == Inventory_Items_t.BlueCandle)
		{
			setBlueCandle();
		}
		if(emptyCandle.CurrentInventory == Inventory_Items_t.RedCandle)
		{
			setRedCandle();
		}
	}

	public void checkWin(){
		if(correctCandle == emptyCandle.CurrentItem && mainRotator.currentStep == correctPosition)
		{
			ActionOnComplete.RunAction();
		}
		else
		{
			ChapterData.instance.RemoveState(WinState);
		}
	}
	public void setBlueCandle()
	{
		Debug.Log("Working with the BLUE candle "+emptyCandle.DisplayObject);
		// Zero rotation and unit scale leave the candle upright and at full size.
		emptyCandle.DisplayObject.transform.localEulerAngles = Vector3.zero;
		Debug.Log("Rotating "+emptyCandle.DisplayObject+" to 0, 0, 0");
		
		emptyCandle.DisplayObject.transform.localScale = Vector3.one;
		checkWin();
	}

	public void setRedCandle()
	{
		Debug.Log("Working with the RED Candle");
		emptyCandle.DisplayObject.transform.localEulerAngles = Vector3.zero;
		Debug.Log("Rotating "+emptyCandle.DisplayObject+" to 0, 0, 0");
		
		emptyCandle.DisplayObject.transform.localScale = Vector3.one;
		checkWin();
	}
	
}
