/*
 * A button whose skip becomes available after a timed fill. Update grows SkipSlider's y scale from
 * 0 toward 0.8 over skipTime seconds and shows skipReady once the scale passes 0.8. A tap sends
 * Skip to Game when the slider is full, cheats_on is 1 or the game runs in the editor, then clears
 * the slider and restarts the timer. Otherwise the tap restores the y scale saved on press.
 */
using UnityEngine;

public class SkipButton : Button
{
    float skipTime = 30;
    public GameObject   SkipSlider;
    float               savedSliderY;
    float               skipStartTime;
    Vector3             skipFill;
    Vector3             skipFillFull;

    public ShowHide     skipReady;
    public GameObject   Game;

    
	// Use this for initialization
	void Start ()
    {
        skipStartTime = Time.time;
        
        skipFillFull.y = 0.8f;
	}

    void Update()
    {
        if (SkipSlider.transform.localScale.y <= 0.8f)
        {
            if (Time.time >= skipStartTime + 1.0f)
            {
                // perc counts from skipStartTime, not from the end of the one-second wait; e.g. at
                // 15 s, perc is 0.5 and y is 0.4.
                float perc = (Time.time - skipStartTime) / skipTime;

                float fillamountY = perc * skipFillFull.y;

                Vector3 local = SkipSlider.transform.localScale;
                local.y = fillamountY;

                SkipSlider.transform.localScale = local;
            }
        }
        else
        {
            skipReady.Show(true, true);
        }
    }

    public void SetGame(GameObject theGame)
    {
        Game = theGame;
    }

    public virtual void PressOverride()
    {
        savedSliderY = ClearSlider();
    }
    
    /// <summary>
    /// Hides skipReady, zeroes the y scale and returns the previous y so the caller can put it
    /// back.
    /// </summary>
    float ClearSlider()
    {
        skipReady.Hide(true, true);

        Vector3 local = SkipSlider.transform.localScale;
        float temp = local.y;
        local.y = 0f;

        SkipSlider.transform.localScale = local;

        return temp;
    }

    public override bool TapOverride()
    {
        if (PlayerPrefs.GetInt("cheats_on") == 1 ||
            (SkipSlider.transform.localScale.y >= 0.8f ||            // full slider
            Application.isEditor ) )                        // in editor
        {
            if (Game != null)
            {
                Game.SendMessage("Skip");
                PlayerPrefs.SetInt("skipused", 1);
            }
            ClearSlider();

            skipStartTime = Time.time;

            PressedToUnpressed();

            return true;
        }
        else
        {
            // restore slider
            Vector3 local = SkipSlider.transform.localScale;
            local.y = savedSliderY;

            SkipSlider.transform.localScale = local;

            PressedToUnpressed();
            return false;
        }
    }
	
}
