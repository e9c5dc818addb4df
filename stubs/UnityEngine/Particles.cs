// Stand-in for UnityEngine's ParticleSystem and the legacy ParticleEmitter: play state only; no particles exist. Not Unity.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Play, Stop and Clear change the state; time advances while playing and a system that does not
	/// loop stops after its duration. Becoming active plays it when playOnAwake.
	/// </summary>
	public class ParticleSystem : Component
	{
		public bool loop = true, playOnAwake = true;
		public float duration = 5f;
		[NonSerialized] float position;
		[NonSerialized] bool playing, wasActive;

		public bool isPlaying { get { Sync(); return playing; } }
		public float time { get { Sync(); return position; } }

		public void Play() { Sync(); if (!playing) position = 0f; playing = true; }
		public void Stop() { Sync(); playing = false; }
		public void Clear() { Sync(); }

		internal void Sync()
		{
			bool active = !gameObject.isPrefab && gameObject.activeInHierarchy;
			if (active == wasActive) return;
			wasActive = active;
			playing = active && playOnAwake;
			position = 0f;
		}

		internal void Advance(float dt)
		{
			Sync();
			if (!playing) return;
			position += dt;
			if (position >= duration) { if (loop) position %= Mathf.Max(duration, 1e-6f); else playing = false; }
		}
	}

	public class ParticleEmitter : Component { }
}
