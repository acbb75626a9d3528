/*
 * Picks the looping music: once LevelFader.currentLevel reaches 2, it stops the Camera source and
 * loops FinalLoop; otherwise it loops AmbientLoop.
 */
using UnityEngine;

public class CH7Music : MonoBehaviour {
    public AudioClip AmbientLoop;
    public AudioClip FinalLoop;
    public AudioSource Camera;
    public LevelFader LevelFader;

    public void MusicCheck() {
        if (LevelFader.currentLevel >= 2 ) {
            Camera.audio.Stop();
            audio.clip = FinalLoop;
            audio.loop = true;
            audio.Play();
        }
        else {
            audio.clip = AmbientLoop;
            audio.loop = true;
            audio.Play();
        }
    }
}
