/*
 * Switches between scenes and tracks the play mode chosen by two checkboxes. Each load method
 * shows an Android progress dialog with a message picked by language from LoaderText, then asks
 * Unity to load a named scene; most also unload unused assets first. The two private click
 * handlers toggle the timed and hard checkboxes so that at most one is visible, and write the
 * matching mode to GameSave.GamePlayMode. resetGameMode clears both. Start may replace LoaderText
 * with a component found in the scene, and every loader reads its de, fr or en text.
 */
using UnityEngine;
using System;

public class LevelLoader : MonoBehaviour
{
    /// <summary>
    /// Checkbox whose visibility marks timed mode; read by checkLoadType and toggled by
    /// timedCheatClick.
    /// </summary>
    public ShowHide TimedCheck;
    /// <summary>
    /// Checkbox whose visibility marks hard mode; the click handlers keep it from being visible at
    /// the same time as TimedCheck.
    /// </summary>
    public ShowHide HardCheck;
    /// <summary>
    /// Source of the loading message; its de, fr and en fields are passed to the progress dialog.
    /// </summary>
    public SpriteTextlLocalized LoaderText;

    public void Start()
    {
        // If an object named Strings_Loader exists, its SpriteTextlLocalized replaces whatever
        // LoaderText held; otherwise the assigned value stays.
        GameObject o =  GameObject.Find("Strings_Loader");
        if (o != null)
        {
            LoaderText= o.GetComponent<SpriteTextlLocalized>();
        }

    }

    /// <summary>
    /// Returns to normal mode and hides both checkboxes by setting Visible directly, so the next
    /// click on either starts from the off state.
    /// </summary>
    public void resetGameMode()
    {
        GameSave.GamePlayMode = PlayMode.Normal;

        TimedCheck.Visible = false;
        HardCheck.Visible = false;
    }

    /// <summary>
    /// Only logs the mode the checkboxes imply; timed wins when both are visible, nothing is logged
    /// when neither is, and GameSave is not changed.
    /// </summary>
    public void checkLoadType()
    {
        if (TimedCheck.Visible == true)
        {
            Debug.Log("Running in timed mode");
        }
        else if (HardCheck.Visible == true)
        {
            Debug.Log("Running in Hard Mode");
        }
    }

    /// <summary>
    /// Loads the first chapter scene; unlike the other loaders it also logs the checkbox mode and
    /// forces a garbage collection.
    /// </summary>
    public void loadChapter01()
    {
        checkLoadType();


        // Releases assets no longer referenced and then runs the .NET garbage collector before the
        // new scene is requested.
        Resources.UnloadUnusedAssets();
        GC.Collect();
        
        // German is checked first, then French; any other language falls through to the en text.
        if (Utils.IsGerman())
        {
            // The dialog title stays the fixed word Loading in every language; only the message is
            // localized.
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }

        // The name must match a scene in the build settings for the load to succeed.
        Application.LoadLevel("chapter_01");
    }

    /// <summary>
    /// Loads chapter_02a; unlike loadChapter01 it neither logs the mode nor calls GC.Collect.
    /// </summary>
    public void loadChapter02()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }
        

        Application.LoadLevel("chapter_02a");
    }

    /// <summary>
    /// Chapters three and four load their a-suffixed scenes.
    /// </summary>
    public void loadChapter03()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }         

        Application.LoadLevel("chapter_03a");
    }

    public void loadChapter04()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }         

        Application.LoadLevel("chapter_04a");
    }

    /// <summary>
    /// Chapters five, six and seven use scene names without a suffix.
    /// </summary>
    public void loadChapter05()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }         

        Application.LoadLevel("chapter_05");
    }

    public void loadChapter06()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }         

        Application.LoadLevel("chapter_06");
    }

    public void loadChapter07()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }

        Application.LoadLevel("chapter_07");
    }

    /// <summary>
    /// The loadCine methods target scenes whose names end in _cs and follow the same unload,
    /// dialog, load order as the chapter loaders.
    /// </summary>
    public void loadCineChapter01()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }


        Application.LoadLevel("chapter_01_cs");
    }

    public void loadCineChapter02()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }


        Application.LoadLevel("chapter_02_cs");
    }

    /// <summary>
    /// chapter_02a_cs is a separate scene from chapter_02_cs, each with its own loader.
    /// </summary>
    public void loadCineChapter02a()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }


        Application.LoadLevel("chapter_02a_cs");
    }

    public void loadCineChapter03()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }

        Application.LoadLevel("chapter_03_cs");
    }

    public void loadCineChapter04()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }         

        Application.LoadLevel("chapter_04_cs");
    }

    public void loadCineChapter05()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }         

        Application.LoadLevel("chapter_05_cs");
    }

    public void loadCineChapter06()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }         

        Application.LoadLevel("chapter_06_cs");
    }

    /// <summary>
    /// Loads the b variant of the chapter six _cs scene.
    /// </summary>
    public void loadCineChapter06b()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }

        Application.LoadLevel("chapter_06b_cs");
    }

    public void loadCineChapter07()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }

        Application.LoadLevel("chapter_07_cs");
    }

    /// <summary>
    /// This loader does not call Resources.UnloadUnusedAssets before loading.
    /// </summary>
    public void loadCineChapter07b()
    {
        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }

        Application.LoadLevel("chapter_07b_cs");
    }

    /// <summary>
    /// Stores 1 under the BeatGame preference, then shows the dialog and loads chapter_07c_cs.
    /// </summary>
    public void loadCineChapter07c()
    {
        Debug.Log("Setting game as Won and resetting player parameters");
        PlayerPrefs.SetInt("BeatGame", 1);

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }

        Application.LoadLevel("chapter_07c_cs");

        // Here assets are unloaded after LoadLevel is requested rather than before.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Returns to the title scene with the same unload, dialog, load order.
    /// </summary>
    public void loadTitle()
    {
        Resources.UnloadUnusedAssets();

        if (Utils.IsGerman())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.de);
        }
        else if (Utils.IsFrench())
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.fr);
        }
        else
        {
            EtceteraAndroid.showProgressDialog("Loading", LoaderText.en);
        }

        Application.LoadLevel("title");
    }

    /// <summary>
    /// Toggles timed mode. Turning it on shows TimedCheck, sets TimeMode and hides HardCheck.
    /// Turning it off hides TimedCheck and falls back to Normal only when HardCheck is also hidden.
    /// </summary>
    private void timedCheatClick()
    {
        if (TimedCheck.Visible == true)
        {
            TimedCheck.Hide(true, true);
            if (HardCheck.Visible == false)
            {
                // reset play moe to default
                GameSave.GamePlayMode = PlayMode.Normal;
                Debug.Log("Normal Play Mode");
            }
            
        }
        else if (TimedCheck.Visible == false) // it's turned off
        {
            TimedCheck.Show(true, true);
            GameSave.GamePlayMode = PlayMode.TimeMode;
            Debug.Log("Running in timed mode");
            // Hiding HardCheck keeps at most one mode checkbox visible, matching the single mode
            // stored in GameSave.
            if (HardCheck.Visible == true)
            {
                HardCheck.Hide(true, true);
            }
        }
    }

    /// <summary>
    /// Mirror of timedCheatClick for hard mode. For example, with TimedCheck visible, a click shows
    /// HardCheck, sets HardMode and hides TimedCheck; a second click hides HardCheck and restores
    /// Normal because TimedCheck is now hidden.
    /// </summary>
    private void hardCheatClick()
    {
        if (HardCheck.Visible == true)
        {
            HardCheck.Hide(true, true);
            if (TimedCheck.Visible == false)
            {
                // reset play mode to default
                GameSave.GamePlayMode = PlayMode.Normal;
                Debug.Log("Normal Play Mode");
            }
            
        }
        else if (HardCheck.Visible == false) // it's turned off
        {
            HardCheck.Show(true, true);
            GameSave.GamePlayMode = PlayMode.HardMode;
            Debug.Log("Running in Hard Mode");
            if (TimedCheck.Visible == true)
            {
                TimedCheck.Hide(true, true);
            }
        }
        else if (TimedCheck.Visible == false && HardCheck.Visible == false)
        {
            // reset play mode to default
            GameSave.GamePlayMode = PlayMode.Normal;

            Debug.Log("Normal Play Mode");
        }
    }
}
