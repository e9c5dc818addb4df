// Stand-in for UnityEngine's Input, touches and TouchScreenKeyboard: keys, touches and keyboard
// text come from the host's console commands (key, hold, touch, keyboard). Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}
	public enum TouchPhase { Began, Moved, Ended = 3 }
	public enum TouchScreenKeyboardType { Default }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly Dictionary<KeyCode, float> heldUntil = new Dictionary<KeyCode, float>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<KeyValuePair<KeyCode, float>> queued = new List<KeyValuePair<KeyCode, float>>();
		static readonly List<Touch> queuedTouches = new List<Touch>();
		static Touch[] current = new Touch[0];

		/// <summary>Parses a key as the console names it: a KeyCode name or Unity's string name ("r", "mouse 0", "space").</summary>
		public static KeyCode ParseKey(string name)
		{
			var n = name.Trim().ToLowerInvariant().Replace(" ", "");
			if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
			if (n == "enter") return KeyCode.Return;
			if (n == "esc") return KeyCode.Escape;
			foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
				if (k.ToString().ToLowerInvariant() == n) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		/// <summary>Console input: the key goes down in the next frame and is held for the given seconds (at least a frame).</summary>
		public static void Press(KeyCode key, float seconds) { queued.Add(new KeyValuePair<KeyCode, float>(key, seconds)); }
		/// <summary>Console input: a finger that touches down at a screen point (origin bottom left) in the next frame,
		/// moves by delta each frame for the given number of frames, then lifts (0 frames: a tap).</summary>
		public static void Drag(Vector2 position, Vector2 delta, int frames)
		{
			queuedTouches.Add(new Touch { position = position, phase = TouchPhase.Began });
			for (int i = 0; i < frames; i++) queuedTouches.Add(new Touch { position = position += delta, deltaPosition = delta, phase = TouchPhase.Moved });
			queuedTouches.Add(new Touch { position = position, phase = TouchPhase.Ended });
		}

		internal static void BeginFrame()
		{
			foreach (var k in heldUntil.Where(k => k.Value < Time.time - 1e-4f).Select(k => k.Key).ToList()) { heldUntil.Remove(k); up.Add(k); }
			foreach (var q in queued) { down.Add(q.Key); heldUntil[q.Key] = Time.time + q.Value; }
			queued.Clear();
			current = new Touch[0];
			if (queuedTouches.Count > 0) { current = new[] { queuedTouches[0] }; queuedTouches.RemoveAt(0); }
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }

		public static bool GetKey(KeyCode key) { return heldUntil.ContainsKey(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(ParseKey(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(ParseKey(name)); }
		public static float GetAxis(string name) { return 0f; }

		public static Touch[] touches { get { return current.ToArray(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
	}

	public class TouchScreenKeyboard
	{
		/// <summary>The keyboard open now, which the console's `keyboard TEXT` types into.</summary>
		public static TouchScreenKeyboard Current { get; private set; }
		public string text;
		public bool done, wasCanceled;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection = true, bool multiline = false, bool secure = false)
		{
			return Current = new TouchScreenKeyboard { text = text ?? "" };
		}

		/// <summary>Console input: the open keyboard gets this text and closes as done.</summary>
		public static void Enter(string text)
		{
			if (Current == null) { Engine.Log("no on-screen keyboard is open"); return; }
			Current.text = text;
			Current.done = true;
			Current = null;
		}
	}
}
