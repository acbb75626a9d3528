/*
 * Wins the mini game when each rotator stands at its SlotRotation step, or at an alternative step
 * listed for its index in ExtraRotations.
 */
using UnityEngine;

[System.Serializable]
public class IndexValue {
	public int Index;
	public int StepPosition;
}

public class FloorPuzzle : MonoBehaviour 
{
	public Rotator[] SlotRotators;
	public int[] SlotRotation;
	public IndexValue[] ExtraRotations;
	public ActionOnHelper ActionOnWin;
	public MiniGame Game;

	// Use this for initialization
	void Start () 
	{
		Game.Initialize(gameObject);
	}
	
	public void CheckFloorPuzzleWin () 
	{
		for (int i = 0; i < SlotRotators.Length; i++) {
			if (SlotRotators[i].currentStep != SlotRotation[i]){
				// Check for exceptions
				bool thisException = false;
				for (int j=0; j < ExtraRotations.Length; j++) {
					// If slot 2 targets step 3 and ExtraRotations holds {Index 2, StepPosition 1},
					// step 1 on slot 2 is accepted too; several entries may name the same slot.
					if (ExtraRotations[j].Index == i && ExtraRotations[j].StepPosition == SlotRotators[i].currentStep) {
						thisException = true;
					}
				}
				if (!thisException) {
					return;
				}
			}
		}
		Game.Win();
		ActionOnWin.RunAction();
	}
	
	// Cheat to skip
	public void Skip()	
	{
		for (int i = 0; i < SlotRotators.Length; i++) {
			SlotRotators[i].RotateTo(SlotRotation[i]);
		}
		// The win is checked at once, so it succeeds only if RotateTo has already updated
		// currentStep.
		CheckFloorPuzzleWin();
	}
	
}
