/*
 * Drives the options screen: it steps the music and sound volumes stored in PlayerPrefs, moves an
 * indicator to match, and toggles the handedness flag in GameSave. Each volume step reads the
 * stored value (default 1), moves it by 1/numSliderSteps, clamps it to 0..1, saves it, has the
 * VolumeReader reapply it and repositions the indicator. Start only places the indicators from the
 * stored values.
 */
using UnityEngine;

public class OptionsMenu : MonoBehaviour
{
    public VolumeReader MusicVolumeReader;
    public VolumeReader SoundVolumeReader;
    /// <summary>
    /// With the default 10, each press moves the volume by 0.1, so about ten presses cover the full
    /// range. At 0 the step becomes infinite in float math, and the clamp snaps the volume straight
    /// to 1 or 0.
    /// </summary>
    public int numSliderSteps = 10;
    /// <summary>
    /// Keys under which the volumes are stored; each must match the VolumeName of its VolumeReader,
    /// since Read looks the value up by that name.
    /// </summary>
    public string MusicVolumeName = "MusicVolume";
    public string SoundVolumeName = "SoundVolume";
    public GameObject MusicVolumeIndicator;
    public GameObject SoundVolumeIndicator;

    public ShowHide HandidnessCheck;

    /// <summary>
    /// Flips GameSave.Handidness: true is logged as left-handed and shows the check, false is
    /// logged as right-handed and hides it.
    /// </summary>
    public void setHandidness()
    {
        if (GameSave.Handidness)
        {
            GameSave.Handidness = false;
            HandidnessCheck.Hide(true, true);
            Debug.Log("Set to RIGHT Handed");
        }
        else if ( !GameSave.Handidness )
        {
            GameSave.Handidness = true;
            HandidnessCheck.Show(true, true);
            Debug.Log("Set to LEFT Handed");
        }
    }
	public void MusicVolumeUp()
    {
        float volume = PlayerPrefs.GetFloat(this.MusicVolumeName, 1f);
        volume = volume + (1f / numSliderSteps);
        if (volume > 1f)
            volume = 1f;

        Debug.Log("Music volume: " + volume);

        PlayerPrefs.SetFloat(MusicVolumeName, volume);

        if (MusicVolumeReader != null)
        {
            // Read pulls the value just saved back into the AudioSource, so the change takes
            // effect immediately.
            MusicVolumeReader.Read();
        }

        if (MusicVolumeIndicator != null)
        {
            Vector3 temp = MusicVolumeIndicator.transform.localPosition;
            // Maps volume 0..1 onto x from -0.6 to 0.6; e.g. 0.5 gives -0.6 + 0.6 = 0, the middle
            // of the track.
            temp.x = (-0.6f) + (volume * 1.2f);
            MusicVolumeIndicator.transform.localPosition = temp;
        }
    }

    public void MusicVolumeDown()
    {
        float volume = PlayerPrefs.GetFloat(MusicVolumeName, 1f);
        volume = volume - (1f / numSliderSteps);

        if (volume < 0f)
            volume = 0f;

        Debug.Log("Music volume: " + volume);

        PlayerPrefs.SetFloat(MusicVolumeName, volume);

        if (MusicVolumeReader != null)
        {
            MusicVolumeReader.Read();
        }

        if (MusicVolumeIndicator != null)
        {
            Vector3 temp = MusicVolumeIndicator.transform.localPosition;
            temp.x = (-0.6f) + (volume * 1.2f);
            MusicVolumeIndicator.transform.localPosition = temp;
        }
    }

    public void SoundVolumeUp()
    {
        float volume = PlayerPrefs.GetFloat(this.SoundVolumeName, 1f);
        volume = volume + (1f / numSliderSteps);
        if (volume > 1f)
            volume = 1f;

        Debug.Log("Music volume: " + volume);

        PlayerPrefs.SetFloat(SoundVolumeName, volume);

        if (SoundVolumeReader != null)
        {
            SoundVolumeReader.Read();
        }

        // screw it - just set it here. We loose localization if I do it the proper way
        if (SoundVolumeIndicator != null)
        {
            Vector3 temp = SoundVolumeIndicator.transform.localPosition;
            temp.x = (-0.6f) + (volume * 1.2f);
            SoundVolumeIndicator.transform.localPosition = temp;
        }
    }

    public void SoundVolumeDown()
    {
        float volume = PlayerPrefs.GetFloat(SoundVolumeName, 1f);
        volume = volume - (1f / numSliderSteps);

        if (volume < 0f)
            volume = 0f;

        Debug.Log("Music volume: " + volume);

        PlayerPrefs.SetFloat(SoundVolumeName, volume);

        if (SoundVolumeReader != null)
        {
            SoundVolumeReader.Read();
        }

        if (SoundVolumeIndicator != null)
        {
            Vector3 temp = SoundVolumeIndicator.transform.localPosition;
            temp.x = (-0.6f) + (volume * 1.2f);
            SoundVolumeIndicator.transform.localPosition = temp;
        }
    }
    
	// Use this for initialization
	void Start () 
    {
        // Unset preferences default to 1, the same default the volume steps use, so a fresh
        // install shows both indicators at x = 0.6.
        float mvolume = PlayerPrefs.GetFloat(this.MusicVolumeName, 1f);
        float svolume = PlayerPrefs.GetFloat(this.SoundVolumeName, 1f);
        
        // screw it - just set it here. We loose localization if I do it the proper way
        if (MusicVolumeIndicator != null)
        {
            Vector3 temp = MusicVolumeIndicator.transform.localPosition;
            temp.x = (-0.6f) + (mvolume * 1.2f);
            MusicVolumeIndicator.transform.localPosition = temp;
        }

        if (SoundVolumeIndicator != null)
        {
            Vector3 temp = SoundVolumeIndicator.transform.localPosition;
            temp.x = (-0.6f) + (svolume * 1.2f);
            SoundVolumeIndicator.transform.localPosition = temp;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
