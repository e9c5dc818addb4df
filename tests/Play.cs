// Test helpers: one GameWeb for the whole run (WWW reaches it through http_proxy), and Host
// started afresh for each test, driven by the same console commands a player types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using GameWeb;
using UnityEngine;

public static class Play
{
	public static WebServer Web;
	public static readonly List<string> Log = new List<string>();

	[ModuleInitializer]
	internal static void Init()
	{
		Web = WebServer.Start(0);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Web.Port);
		Engine.Output = Log.Add;
	}

	/// <summary>Starts Host as a player does; a new PlayerPrefs folder unless the last one is kept (a restart).</summary>
	public static void Start(bool keepPrefs = false)
	{
		Fresh(keepPrefs);
		Program.Start();
	}

	/// <summary>A cleared log and, unless kept, a new PlayerPrefs folder.</summary>
	static void Fresh(bool keepPrefs)
	{
		Log.Clear();
		if (!keepPrefs) PlayerPrefs.Folder = Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid().ToString("N"));
	}

	public static void Run(string commands)
	{
		foreach (var line in commands.Split('\n')) Program.Execute(line);
	}

	/// <summary>Starts Host, lets the menu fetch its lists (adverts and their pictures, host lists), then
	/// joins the level's open host as the menu's connect does: menu_details keeps the host, the level loads.</summary>
	public static Server Enter(string level, int levelDetails = 1)
	{
		Start();
		Run("wait 7");
		var details = GameObject.Find("menu_details").GetComponent<Menu_Details>();
		details.name = "ali";
		details.mail = "ali@example.com";
		details.level_details_setting = levelDetails;
		details.server_data = MapScenes.Servers.HostList("127.0.0.1", 23466, MapScenes.Servers.Settings.GameTypes[0])[0];
		Application.LoadLevel(level);
		Run("wait 1");
		return GameObject.Find("server").GetComponent<Server>();
	}

	/// <summary>Persian text as the menu shows it, shaped by the game's own ToFarsi.</summary>
	public static string Farsi(string text) { return new ToFarsi().tabdilfarsi(true, text); }

	/// <summary>The number `click` takes for the first control of the last frame showing this text (or its shaped form).</summary>
	public static int Control(string text)
	{
		var shaped = Farsi(text);
		var i = GUI.Controls.FindIndex(c => c.text == text || c.text == shaped);
		if (i < 0) throw new InvalidOperationException("no control \"" + text + "\" on screen:\n" + Screen());
		return i + 1;
	}

	/// <summary>The number of the k-th text field on screen (from 1).</summary>
	public static int Field(int k)
	{
		int seen = 0;
		for (int i = 0; i < GUI.Controls.Count; i++) if (GUI.Controls[i].kind == "TextField" && ++seen == k) return i + 1;
		throw new InvalidOperationException("no text field " + k + " on screen:\n" + Screen());
	}

	/// <summary>The number `click` takes for the first control of the last frame that matches.</summary>
	public static int Control(Func<GuiControl, bool> match)
	{
		var i = GUI.Controls.FindIndex(c => match(c));
		if (i < 0) throw new InvalidOperationException("no such control on screen:\n" + Screen());
		return i + 1;
	}

	/// <summary>The map S2 loaded as the menu leaves it: menu_details kept, with host `host` of the Anbar list.</summary>
	public static Server Join(int host)
	{
		Fresh(false);
		Engine.Reset();
		Scenes.Register();
		var details = new GameObject("menu_details").AddComponent<Menu_Details>();
		UnityEngine.Object.DontDestroyOnLoad(details);
		details.name = "ali";
		details.mail = "ali@example.com";
		details.masters_ip.Add(new Menu_Details.masters_details { ip = "127.0.0.1" });
		for (int i = 0; i < 4; i++) details.advers_pics.Add(new Menu_Details.advertisement_detail());
		details.server_data = MapScenes.Servers.HostList("127.0.0.1", 23466, "NHBServerGamesBlackAndWhiteSAnbar")[host];
		Engine.LoadLevel("S2");
		Run("wait 1");
		return GameObject.Find("server").GetComponent<Server>();
	}

	/// <summary>Joins the open host and picks team 1 (black) or 2 (white) in the team menu; the round counts down 3 s later.</summary>
	public static Server JoinTeam(int group)
	{
		var server = Join(0);
		Run("button menu");
		Run("click " + Control(c => c.kind == "Button" && c.rect.x == (group == 1 ? 779 : 894)));
		Run("wait 1");
		return server;
	}

	/// <summary>Whether a script threw since the log was last cleared (Unity's console prints the exception).</summary>
	public static bool Threw { get { return Log.Any(l => l.Contains("Exception:")); } }

	public static void Click(string text) { Run("click " + Control(text)); }
	public static bool Shows(string text) { var s = Farsi(text); return GUI.Controls.Any(c => c.text.Contains(text) || c.text.Contains(s)); }
	public static string Screen() { return string.Join("\n", GUI.Controls.Select((c, i) => "[" + (i + 1) + "] " + c)); }
	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
}
