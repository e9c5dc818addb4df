// Stand-in for UnityEngine's player services: Application, Time, Screen, Debug, PlayerPrefs,
// QualitySettings, AudioListener, SystemInfo and Caching. Not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// This stub always reports LinuxPlayer, whatever machine runs it, unlike Unity, which
		/// reports the platform it is running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLevelAsync(name); }
		public static void Quit() { Engine.QuitRequested = true; Engine.Log("Application.Quit"); }
		/// <summary>
		/// This stub only logs the address. Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.Log("OpenURL: " + url); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = Engine.FrameTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		/// <summary>A size of no pixels (DisplayMetricsAndroid's sizes off Android are 0) leaves the screen's size as it is.</summary>
		public static void SetResolution(int w, int h, bool full) { if (w > 0 && h > 0) { width = w; height = h; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// This stub logs it the same way as Debug.Log, while Unity marks the line as an error.
		/// </summary>
		public static void LogError(object message) { Log(message); }
	}

	/// <summary>Kept in a file in the folder that PLAYERPREFS_DIR names (or Folder, set before first use).</summary>
	public static class PlayerPrefs
	{
		public static string Folder = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ??
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "playerprefs");
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Folder, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		/// <summary>Forgets what was read, so the next call reads the file again (a new run of the player).</summary>
		public static void Reload() { values = null; }
		public static void Save()
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllLines(FilePath, Values.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
		}
		/// <summary>
		/// In this stub every set rewrites the whole file at once. Unity keeps changes in memory
		/// until Save is called or the player quits.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static string GetString(string key, string def = "") { return Values.TryGetValue(key, out var v) ? v : def; }
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = "host-" + Environment.MachineName;
	}

	public static class Caching
	{
		public static bool CleanCache() { return true; }
	}
}
