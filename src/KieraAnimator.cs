using UnityEngine;

public class KieraAnimator : MonoBehaviour
{
    public Rotator KieraArm;
    public Mover WitchTimer;
    public Rotator Hair01;
    public Rotator Hair02;
    public ShowHide theWitch;
    public ShowHide flashLight;
    public bool witchCapable = false;
    public Mover resetTimer;

    
// Animates Kiera's hair: each hair Rotator swings to step 4 and back to step 0,
// taking 0.5 seconds per swing.
    
    public void Start()
    {
        Hair01.RotateToTime(4, 0.5f, true);
        Hair02.RotateToTime(4, 0.5f, true);
    }
    
    public void Update()
    {
        // A new swing starts only when the hair is at step 4 or 0, so a swing already running is
        // left alone.
        if (Hair01.currentStep == 4)
        {
            Hair01.RotateToTime(0, 0.5f, true);
        }
        else if (Hair01.currentStep == 0)
        {
            Hair01.RotateToTime(4, 0.5f, true);
        }
        
        if (Hair02.currentStep == 4)
        {
            Hair02.RotateToTime(0, 0.5f, true);
        }
        else if (Hair02.currentStep == 0)
        {
            Hair02.RotateToTime(4, 0.5f, true);
        }
    }

    public void rotateHerArm()
    {
        // Turn off the flashlight when rotating
        flashLight.Hide(true, true);

        // Turns the arm to step 0 over 4 seconds.
        KieraArm.RotateToTime(0,4f, false);

        // show the witch after a certain amount of time
        WitchTimer.Move();

        // Only after this has run does hideWitch restart the timer.
        witchCapable = true;
    }
    
    public void hideWitch()
    {
        // Before rotateHerArm has run, hiding the witch does nothing.
        if (witchCapable == true)
        {
            // reset the timer to show the witch again, no matter
            // where we were in the time.
            resetTimer.Move();
        }
    }    
}
