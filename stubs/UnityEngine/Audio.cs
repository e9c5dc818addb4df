// Stand-in for UnityEngine's AudioSource: playback state only (clip, time, loop, playing); no sound is made. Not Unity.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Time advances with game time (times pitch) while playing and not paused by AudioListener.pause;
	/// the clip stops at its end unless loop. Becoming active and enabled plays it when playOnAwake;
	/// becoming inactive or disabled stops it.
	/// </summary>
	public class AudioSource : Behaviour
	{
		AudioClip clipValue;
		public float volume = 1f, pitch = 1f, maxDistance = 500f;
		public bool loop, playOnAwake = true;
		// Playback state is not copied by Instantiate.
		[NonSerialized] float position;
		[NonSerialized] bool playing, seek, wasActive;

		public AudioClip clip
		{
			get { return clipValue; }
			set { if (value != clipValue) { Sync(); playing = seek = false; position = 0f; } clipValue = value; }
		}
		public float time { get { Sync(); return position; } set { Sync(); position = Mathf.Max(0f, value); seek = true; } }
		public bool isPlaying { get { Sync(); return playing; } }

		/// <summary>Plays from a time set since the last Play or from where Pause left it; otherwise from the start.</summary>
		public void Play()
		{
			Sync();
			if (!isActiveAndEnabled || gameObject.isPrefab) { Engine.Log("Can not play a disabled audio source"); return; }
			if (clipValue == null) return;
			if ((playing && !seek) || position >= clipValue.length) position = 0f;
			playing = true; seek = false;
		}
		public void Stop() { Sync(); playing = seek = false; position = 0f; }
		public void Pause() { Sync(); if (playing) { playing = false; } }

		// Follows enabling and activation as Unity's OnEnable and OnDisable would.
		internal void Sync()
		{
			bool active = isActiveAndEnabled && !gameObject.isPrefab;
			if (active == wasActive) return;
			wasActive = active;
			if (!active) { playing = false; position = 0f; }
			else if (playOnAwake && clipValue != null) { playing = true; position = 0f; }
		}

		internal void Advance(float dt)
		{
			Sync();
			if (!playing || AudioListener.pause) return;
			position += dt * Mathf.Abs(pitch);
			float len = clipValue != null ? clipValue.length : 0f;
			if (position < len) return;
			if (loop && len > 0f) position %= len;
			else { playing = false; position = 0f; }
		}
	}
}
