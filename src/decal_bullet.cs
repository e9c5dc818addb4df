/*
 * Shows the decal object and plays one clip picked at random from audio_clips on its AudioSource;
 * the array needs at least one clip.
 */
using UnityEngine;

public class decal_bullet : MonoBehaviour {
	
	public AudioClip[] audio_clips;
	public float destroy_time=1;
	
	public void play(){
		gameObject.SetActiveRecursively(true);
		audio.clip=audio_clips[Random.RandomRange(0,audio_clips.Length)];
		audio.Play();
	}
}
