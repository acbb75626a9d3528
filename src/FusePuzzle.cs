/*
 * Checks a set of rotating fuses and calls Game.Win and ActionOnWin once every fuse's rotator sits
 * on step 0, 2 or 4. Skip turns every fuse to step 0, then forces the win.
 */
using UnityEngine;

public class FusePuzzle : MonoBehaviour
{
    public MiniGame Game;
    public Rotator [] Fuses;
    public ActionOnHelper ActionOnWin;

    // Use this for initialization
    void Start()
    {
        Game.Initialize(gameObject);
    }

  

    public void CheckFuseGameWin()
    {
        Debug.Log("In the Fuse Game Check");
        for (int i = 0; i < Fuses.Length; i++)
        {
            // Any one fuse on a step other than 0, 2 or 4 ends the check without a win.
            if (Fuses[i].currentStep != 2 &&
                Fuses[i].currentStep != 4 &&
                Fuses[i].currentStep != 0)
            {
                Debug.Log("Current Step " + Fuses[i].name + " " + Fuses[i].currentStep);
                return;
            }
        }

        Game.Win();
        ActionOnWin.RunAction();
    }
    bool compare_angles(float expected, GameObject go)
    {
        float minAngle = expected - 5;
        float maxAngle = expected + 5;

        float angle = go.transform.localEulerAngles.z;

        return ( angle >= minAngle && angle <= maxAngle);
    }
    void solvePuzzle()
    {

        for (int i = 0; i < Fuses.Length; i++)
        {
            Fuses[i].RotateTo(0);
            CheckFuseGameWin();
        }
    }

    public void Skip()
    {
        solvePuzzle();
        Game.Win();
        ActionOnWin.RunAction();
    }
}
