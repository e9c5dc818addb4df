// The start: plays the Unity player's part for the game's scripts on the engine stand-in.
// Registers the levels, loads the splash level, then runs frames and takes console commands from
// standard input, one a line:
//   wait S | show | click N | type N TEXT | key NAME | hold NAME S | touch X Y
//   button NAME | stick NAME X Y S | keyboard TEXT | pause
// The run ends at the end of input or on Application.Quit.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Start();
		string line;
		while (!Engine.QuitRequested && (line = System.Console.ReadLine()) != null) Execute(line);
		return 0;
	}

	/// <summary>Registers the levels and loads the first one, as the player does at launch.</summary>
	public static void Start()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.LoadLevel("Splash");
	}

	/// <summary>A number as the console commands write it.</summary>
	public static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one console command.</summary>
	public static void Execute(string line)
	{
		var parts = line.Trim().Split(new[] { ' ' }, 2);
		string cmd = parts[0], rest = parts.Length > 1 ? parts[1] : "";
		var a = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (cmd)
			{
				case "": case "#": break;
				case "wait": Engine.Run(Number(a[0])); break;
				case "show": Show(); break;
				case "click": GUI.Click(int.Parse(a[0])); Engine.Frame(); break;
				case "type":
					var t = rest.Split(new[] { ' ' }, 2);
					GUI.Type(int.Parse(t[0]), t.Length > 1 ? t[1] : ""); Engine.Frame(); break;
				case "key": Input.Press(Input.ParseKey(rest), 0); Engine.Run(2 * Engine.FrameTime); break;
				case "hold":
					Input.Press(Input.ParseKey(string.Join(" ", a.Take(a.Length - 1))), Number(a.Last()));
					Engine.Run(Number(a.Last()) + 2 * Engine.FrameTime); break;
				case "touch": Input.Drag(new Vector2(Number(a[0]), Number(a[1])), Vector2.zero, 0); Engine.Run(2 * Engine.FrameTime); break;
				case "button": EasyButton.Press(a[0], 0); Engine.Run(3 * Engine.FrameTime); break;
				case "stick":
					EasyJoystick.Drive(a[0], Number(a[1]), Number(a[2]), Number(a[3]));
					Engine.Run(Number(a[3]) + 3 * Engine.FrameTime); break;
				case "keyboard": TouchScreenKeyboard.Enter(rest); Engine.Frame(); break;
				case "pause":
					// The player goes to the background (Home, sleep) and comes back.
					Engine.Broadcast("OnApplicationPause", true); Engine.Frame();
					Engine.Broadcast("OnApplicationPause", false); Engine.Frame(); break;
				default: System.Console.WriteLine("unknown command: " + cmd); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			System.Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
		}
	}

	/// <summary>Prints the level name and every control drawn in the last frame, numbered.</summary>
	public static void Show()
	{
		Engine.Log("level " + Application.loadedLevelName);
		int n = 0;
		foreach (var c in GUI.Controls) Engine.Log("[" + ++n + "] " + c);
	}
}
