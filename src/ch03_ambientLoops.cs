/*
 * Keeps one ambient clip going by replaying it whenever its source falls silent. The inside clip
 * plays while level 5 is current, and the outside clip otherwise.
 */
using UnityEngine;

public class ch03_ambientLoops : MonoBehaviour {
	public AudioClip ch03Outside, ch03Inside;
	
	public GameObject outsideAmb;
	public GameObject insideAmb;
	
	public LevelFader LevelController;
	
	void Update () {	
		if (LevelController.currentLevel == 5)
		{
			if (!insideAmb.audio.isPlaying)
				insideAmb.audio.PlayOneShot(ch03Inside);
		}
		else if (!outsideAmb.audio.isPlaying)
		{
			outsideAmb.audio.PlayOneShot(ch03Outside);
		}
	}
}
