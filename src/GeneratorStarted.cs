/*
 * Switches this object's audio source to the generator clip and plays it on a loop.
 */
using UnityEngine;

public class GeneratorStarted : MonoBehaviour {
	public AudioClip GeneratorLoop;
	
	public void StartGenerator() {
		audio.clip = GeneratorLoop;
		audio.loop = true;
		audio.Play();
	}
}
