// Examples: one small level for each component that the game's scenes do not place.
// `Examples NAME` registers a level holding that component with the fields it reads, loads it and
// runs Host's console loop (Program.Execute). Where the component prints nothing itself, a line of
// what it computes follows each command (test_anim: each frame its playing clips change).
// GUI_Arrow and lookat take one more command, `target X Y Z`, which moves their target and runs a frame.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Examples
{
	public static readonly string[] Names = { "keyboard", "GUI_Arrow", "lookat", "test_anim", "GuiLayer", "ExitButton", "reuse_particle" };
	static Func<string> report;
	static Transform target;

	public static int Main(string[] args)
	{
		if (args.Length != 1 || !Start(args[0]))
		{
			Console.Error.WriteLine("usage: Examples " + string.Join(" | ", Names));
			return 2;
		}
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Execute(line);
		return 0;
	}

	/// <summary>A fresh start with only the named component's level, loaded; false for an unknown name.</summary>
	public static bool Start(string name)
	{
		Action build = name switch
		{
			"keyboard" => Keyboard, "GUI_Arrow" => Arrow, "lookat" => LookAt, "test_anim" => TestAnim,
			"GuiLayer" => () => new GameObject("GuiLayer").AddComponent<GuiLayer>(),
			"ExitButton" => Exit, "reuse_particle" => Particle, _ => null,
		};
		if (build == null) return false;
		Engine.Reset();
		report = null; target = null;
		Engine.RegisterLevel(name, build);
		Engine.LoadLevel(name);
		if (report != null) Engine.Log("(at load, before Start) " + report());
		return true;
	}

	/// <summary>One console line: `target X Y Z` here, the rest through Host; then the report line.</summary>
	public static void Execute(string line)
	{
		var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 4 && a[0] == "target" && target != null)
		{
			try { target.position = new Vector3(Program.Number(a[1]), Program.Number(a[2]), Program.Number(a[3])); Engine.Frame(); }
			catch (FormatException) { Engine.Log("bad command: " + line); }
		}
		else Program.Execute(line);
		if (a.Length > 0 && a[0] != "show" && a[0] != "#") Report();
	}

	static void Report() { if (report != null) Engine.Log(report()); }
	static string F(float f) { return f.ToString("0.0", CultureInfo.InvariantCulture); }

	static Camera MainCamera(Vector3 at)
	{
		var go = new GameObject("Main Camera") { tag = "MainCamera" };
		go.transform.position = at;
		return go.AddComponent<Camera>();
	}

	static Transform Target(Vector3 at)
	{
		target = new GameObject("target").transform;
		target.position = at;
		return target;
	}

	static void Keyboard()
	{
		var k = new GameObject("keyboard").AddComponent<keyboard>();
		k.font = new Font { name = "keyboard_font" };
		k.skin = new GUISkin { name = "keyboard_skin" };
		k.skin.button.normal.background = Texture2D.Blank("key");
	}

	static void Arrow()
	{
		var cam = MainCamera(Vector3.zero);
		var arrow = cam.gameObject.AddComponent<GUI_Arrow>();
		arrow.cam = cam;
		arrow.target = Target(new Vector3(0, 0, 10));
		report = () => "GUI_Arrow: target " + target.position + " on screen " + arrow.targetPos + ", ArrowAngle " + F(arrow.ArrowAngle);
	}

	static void LookAt()
	{
		var cam = MainCamera(new Vector3(0, 1.6f, 0));
		var look = cam.gameObject.AddComponent<lookat>();
		look.cam = cam;
		look.hadaf = Texture2D.Blank("hadaf");
		look.soldier_fps = new GameObject("soldier_fps").transform;
		look.target = Target(new Vector3(0, 1.6f, 10));
		report = () => "lookat: camera euler " + cam.transform.eulerAngles + ", soldier_fps euler " + look.soldier_fps.eulerAngles
			+ ", camera " + F(Vector3.Angle(cam.transform.forward, target.position - cam.transform.position)) + " degrees off the target";
	}

	static void TestAnim()
	{
		var go = new GameObject("soldier");
		var anim = go.AddComponent<Animation>();
		anim.clip = new AnimationClip { name = "stay", wrapMode = WrapMode.Loop };
		anim.AddClip(anim.clip, "stay");
		anim.AddClip(new AnimationClip { name = "jump" }, "jump");
		go.AddComponent<test_anim>();
		go.AddComponent<Watch>().line = () =>
		{
			var playing = new[] { "jump", "stay" }.Select(n => anim[n]).Where(s => s != null && s.enabled).Select(s => s.name + " (" + s.wrapMode + ")").ToList();
			return "test_anim: " + (playing.Count > 0 ? "playing " + string.Join(", ", playing) : "nothing playing");
		};
	}

	/// <summary>Prints its line, with the game time, in each frame where the line changes.</summary>
	sealed class Watch : MonoBehaviour
	{
		internal Func<string> line;
		string last;
		void LateUpdate() { var s = line(); if (s != last) Engine.Log("t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " " + (last = s)); }
	}

	static void Exit()
	{
		var go = new GameObject("exit");
		go.AddComponent<EasyButton>().ButtonName = "Exit";
		go.AddComponent<ExitButton>();
	}

	static void Particle()
	{
		var go = new GameObject("particle");
		var ps = go.AddComponent<ParticleSystem>();
		go.AddComponent<reuse_particle>();
		report = () => "reuse_particle: particle " + (ps.isPlaying ? "playing" : "stopped") + ", time " + ps.time.ToString("0.00", CultureInfo.InvariantCulture);
	}
}
