/*
 * Plays the ambience AudioSource at start in every level except "S3".
 */
using UnityEngine;

public class audio_ambience : MonoBehaviour {
	public AudioSource ambience;
	
	void Start () {
		if(Application.loadedLevelName!="S3"){
			ambience.audio.Play();
		}
	}
}
