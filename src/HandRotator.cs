/*
 * Checks four rotating hands against fixed target steps and wins the mini game when all match.
 * Each RotateHandNStart/End pair drives one hand: the End call finishes the current turn, starts
 * another and checks the win. Skip wins straight away and then turns the hands to the targets.
 */
using UnityEngine;

public class HandRotator : MonoBehaviour
{
	public Rotator[] Hands;
	public ActionOnHelper ActionOnWin;
	public MiniGame Game;

    // Use this for initialization
    void Start()
    {
        Game.Initialize(gameObject);
    }

    /// <summary>
    /// The numbering is offset: RotateHand0 drives Hands[3], and RotateHandN drives Hands[N-1] for
    /// N from 1 to 3.
    /// </summary>
    public void RotateHand0Start()
    {
        Hands[3].Rotate(false);
    }

	public void RotateHand0End()
	{
        Hands[3].FinishRotation();
        Hands[3].Rotate(false);

        CheckWin();
	}
	
	public void RotateHand1Start()
	{
		Hands[0].Rotate(false);
	}
	
	public void RotateHand1End()
	{
		Hands[0].FinishRotation();
		Hands[0].Rotate(false);
		CheckWin();
	}
	
	public void RotateHand2Start()
	{
		Hands[1].Rotate(false);
	}
	
	public void RotateHand2End()
	{
        Hands[1].FinishRotation();
		Hands[1].Rotate(false);
		CheckWin();
	}
	
	public void RotateHand3Start()
	{
		Hands[2].Rotate(false);
	}
	
	public void RotateHand3End()
	{
		Hands[2].FinishRotation();
		Hands[2].Rotate(false);
		CheckWin();
	}
	
	public bool CheckWin()
	{
		// There is no already-won guard, so each call that finds the targets runs Game.Win and
		// ActionOnWin again.
		if (Hands[0].currentStep == 2 &&
			Hands[1].currentStep == 7 &&
			Hands[2].currentStep == 3 &&
			Hands[3].currentStep == 6 )
		{
			Game.Win();
			ActionOnWin.RunAction();
			return true;
		}
		return false;
	}

    bool bSkipping;
    float skipCheckTime;
    private void Update()
    {
        // After Skip, polling starts one second later, after the 0.5-second turns. It stops at the
        // first CheckWin that finds the targets, and that call wins and runs ActionOnWin once
        // more.
        if (bSkipping && Time.time > skipCheckTime)
        {
            if (CheckWin())
            {
                bSkipping = false;
            }
        }
    }

    // Cheat to skip
	public void Skip()
	{
		Game.Win();
		ActionOnWin.RunAction();
        Hands[0].RotateToTime(2, 0.5f, false);
        Hands[1].RotateToTime(7, 0.5f, false);
        Hands[2].RotateToTime(3, 0.5f, false);
        Hands[3].RotateToTime(6, 0.5f, false);
        bSkipping = true;
        skipCheckTime = Time.time + 1.0f;
	}
	
	public void Rotate()
	{
		Game.Win();
		ActionOnWin.RunAction();
	}
}
