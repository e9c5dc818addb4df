// Stand-in for UnityEngine's legacy Animation, AnimationState and AnimationClip: named clip states with time, speed, weight and layer; no pose is sampled. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	/// <summary>A blank clip: only its name, length and wrap mode.</summary>
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	/// <summary>
	/// Like Unity's, time keeps growing past the length for Loop (it is
	/// wrapped only when sampled); a Once state stops and rewinds at its end.
	/// </summary>
	public class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float time, speed = 1f, weight;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 0f; } }
		internal float fadeTarget, fadeRate;
		internal bool fading, stopWhenFaded;

		internal void Stop() { enabled = fading = stopWhenFaded = false; time = weight = 0f; }
		internal void FadeTo(float target, float length, bool stop)
		{
			if (length <= 0f) { weight = target; fading = false; if (stop && target <= 0f) Stop(); return; }
			fadeTarget = target; fadeRate = 1f / length; fading = true; stopWhenFaded = stop;
		}
	}

	/// <summary>
	/// Clips added with AddClip (and the default clip) become named states. Time advances once a frame
	/// by deltaTime times speed for enabled states while the component is enabled on an active object;
	/// becoming enabled and active plays the default clip when playAutomatically.
	/// </summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		List<AnimationClip> clips = new List<AnimationClip>();
		List<string> names = new List<string>();
		[NonSerialized] List<AnimationState> states;
		[NonSerialized] bool wasActive;

		List<AnimationState> States()
		{
			if (states != null) return states;
			states = new List<AnimationState>();
			for (int i = 0; i < clips.Count; i++) MakeState(clips[i], names[i]);
			if (clip != null && states.All(s => s.clip != clip)) MakeState(clip, clip.name);
			return states;
		}
		AnimationState MakeState(AnimationClip c, string name)
		{
			var s = new AnimationState { name = name, clip = c, wrapMode = c != null ? c.wrapMode : WrapMode.Default };
			states.Add(s);
			return s;
		}
		AnimationState Find(string name) { return States().FirstOrDefault(s => s.name == name); }
		AnimationState Require(string name)
		{
			Sync();
			var s = Find(name);
			if (s == null) Engine.Log("The animation state " + name + " could not be played because it couldn't be found!");
			return s;
		}

		/// <summary>The state of that name, or null.</summary>
		public AnimationState this[string name] { get { return Find(name); } }
		public bool IsPlaying(string name) { Sync(); var s = Find(name); return s != null && s.enabled; }

		public void AddClip(AnimationClip clip, string newName)
		{
			int i = names.IndexOf(newName);
			if (i >= 0) { clips[i] = clip; names[i] = newName; }
			else { clips.Add(clip); names.Add(newName); }
			if (states == null) return;
			var s = Find(newName);
			if (s != null) s.clip = clip; else MakeState(clip, newName);
		}

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode)
		{
			Sync();
			if (clip == null) return false;
			var s = States().FirstOrDefault(x => x.clip == clip);
			return s != null && Play(s.name, mode);
		}
		/// <summary>Stops the other states of its layer (or all) and plays it; a playing state is not rewound.</summary>
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			var s = Require(animation);
			if (s == null) return false;
			foreach (var o in States()) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.Stop();
			s.enabled = true; s.weight = 1f; s.fading = false;
			return true;
		}
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			var s = Require(animation);
			if (s == null) return;
			foreach (var o in States()) if (o != s && o.enabled && (mode == PlayMode.StopAll || o.layer == s.layer)) o.FadeTo(0f, fadeLength, true);
			s.enabled = true;
			s.FadeTo(1f, fadeLength, false);
		}

		// Follows enabling and activation as Unity's OnEnable would.
		internal void Sync()
		{
			bool active = isActiveAndEnabled && !gameObject.isPrefab;
			if (active == wasActive) return;
			wasActive = active;
			if (active && playAutomatically && clip != null) Play();
		}

		internal void Advance(float dt)
		{
			Sync();
			if (!wasActive || states == null) return;
			foreach (var s in states)
			{
				if (!s.enabled) continue;
				if (s.fading)
				{
					s.weight = Mathf.MoveTowards(s.weight, s.fadeTarget, s.fadeRate * dt);
					if (s.weight == s.fadeTarget)
					{
						s.fading = false;
						if (s.stopWhenFaded && s.weight <= 0f) { s.Stop(); continue; }
					}
				}
				s.time += dt * s.speed;
				var mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : WrapMode.Once;
				if (mode == WrapMode.Once && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f)) s.Stop();
			}
		}
	}

	// Advances animation, audio and particle state once a frame (called from Engine.Frame).
	internal static class Playback
	{
		internal static void Step(float dt)
		{
			foreach (var g in Engine.Objects.ToList())
				foreach (var c in g.components.ToList())
				{
					if (c.destroyed) continue;
					if (c is Animation a) a.Advance(dt);
					else if (c is AudioSource s) s.Advance(dt);
					else if (c is ParticleSystem p) p.Advance(dt);
				}
		}
	}
}
