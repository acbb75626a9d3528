using UnityEngine;

public class VolumeReader : MonoBehaviour 
{
    public string VolumeName;

    public float Volume
    {
        // Reads the current source volume, not the saved value.
        get { return this.audio.volume; }
    }
	// Use this for initialization
	void Start () 
    {
        Read();
	}

    public void Read()
    {
        // Falls back to full volume 1 when nothing is saved under VolumeName.
        this.audio.volume = PlayerPrefs.GetFloat(VolumeName, 1f);
    }
	// Update is called once per frame
	void Update () 
    {
	
	}
}
