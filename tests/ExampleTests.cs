/*
 * Each test starts an example level with Examples.Start and then feeds console lines such as wait,
 * type, target, hold, click and button to Examples.Execute, as a user at the console would. The
 * assertions then read the shared log, the GUI.Controls list and components found with Play.Find.
 * Every test goes through Run, which clears the log before the level starts, so a test sees only
 * the messages from its own run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Each example's level, driven through its console as its user would.</summary>
public class ExampleTests
{
	/// <summary>
	/// This is the same list object as Play.Log, so clearing it here also clears the log that the
	/// game writes to.
	/// </summary>
	static readonly List<string> log = Play.Log;

	static void Run(string name, params string[] lines)
	{
		log.Clear();
		Assert.True(Examples.Start(name));
		foreach (var l in lines) Examples.Execute(l);
	}
	/// <summary>
	/// This message is logged when a level asks for StartMenu, which is not in this build's level
	/// list. The GuiLayer and ExitButton tests check that it appears only after the click or button
	/// press.
	/// </summary>
	const string NoStartMenu = "Level 'StartMenu' (-1) couldn't be loaded because it has not been added to the build settings.";

	[Fact]
	public void KeyboardDrawsItsKeysAndKeepsTypedText()
	{
		Run("keyboard", "wait 0.1", "type 51 salam", "wait 0.1");
		var c = GUI.Controls;
		Assert.Equal(51, c.Count);
		Assert.Equal("q", c[11].text);
		Assert.Equal("\u2190", c[21].text);
		Assert.Equal("\u263a", c[43].text);
		Assert.Equal("TextField", c[50].kind);
		Assert.Equal("salam", c[50].text);
		// The test types 120 characters into the text field and expects it to keep only 100 once
		// the next frame has run.
		Examples.Execute("type 51 " + new string('x', 120));
		Examples.Execute("wait 0.1");
		Assert.Equal(100, GUI.Controls[50].text.Length);
	}

	[Fact]
	public void ArrowPointsTowardsTheTarget()
	{
		Run("GUI_Arrow", "wait 0.1");
		var arrow = Play.Find<GUI_Arrow>();
		Assert.Equal(0f, arrow.ArrowAngle, 1);
		Examples.Execute("target 5 0 10");
		Assert.Equal(41.6f, arrow.ArrowAngle, 1);
		Examples.Execute("target -5 0 -10");
		Assert.Equal(-139.8f, arrow.ArrowAngle, 1);
		Assert.Contains("GUI_Arrow: target (-5.0, 0.0, -10.0) on screen (844.6, 384.0, -10.0), ArrowAngle -139.8", log);
	}

	[Fact]
	public void LookatTurnsCameraAndSoldierTowardsTheTarget()
	{
		Run("lookat", "wait 0.1", "target 10 1.6 0", "wait 0.5");
		var look = Play.Find<lookat>();
		float half = look.transform.eulerAngles.y;
		Assert.InRange(half, 30f, 80f);
		Examples.Execute("wait 3");
		Assert.Equal(90f, look.transform.eulerAngles.y, 0);
		Assert.Equal(90f, look.soldier_fps.eulerAngles.y, 0);
		Assert.Equal("[1] Texture (487, 359, 50, 50) \"<hadaf 64x64>\"", "[1] " + GUI.Controls.Single());
	}

	[Fact]
	public void SpacePlaysJumpAndReleasePlaysStay()
	{
		Run("test_anim", "wait 0.1", "hold space 1");
		var anim = Play.Find<Animation>();
		Assert.Equal(WrapMode.Loop, anim["jump"].wrapMode);
		Assert.True(anim.IsPlaying("stay"));
		Assert.Contains(log, l => l.EndsWith("test_anim: playing jump (Loop)"));
		Examples.Execute("wait 0.3");
		Assert.False(anim.IsPlaying("jump"));
		Assert.True(anim.IsPlaying("stay"));
	}

	[Fact]
	public void GuiLayerMainMenuAsksForStartMenu()
	{
		Run("GuiLayer", "wait 0.1");
		Assert.Equal("Main menu", GUI.Controls[2].text);
		Assert.DoesNotContain(NoStartMenu, log);
		Examples.Execute("click 3");
		Assert.Contains(NoStartMenu, log);
		Assert.Equal("GuiLayer", Application.loadedLevelName);
	}

	[Fact]
	public void ExitButtonReleaseAsksForStartMenu()
	{
		Run("ExitButton", "wait 0.1");
		Assert.DoesNotContain(NoStartMenu, log);
		Examples.Execute("button Exit");
		Assert.Contains(NoStartMenu, log);
	}

	[Fact]
	public void ReuseParticleStopsAtStart()
	{
		// No wait comes before the first check, because the system is already playing when the
		// level starts. After one second the level has stopped it and its time reads 0.
		Run("reuse_particle");
		var ps = Play.Find<ParticleSystem>();
		Assert.True(ps.isPlaying);
		Examples.Execute("wait 1");
		Assert.False(ps.isPlaying);
		Assert.Equal(0f, ps.time);
		Assert.Equal("reuse_particle: particle stopped, time 0.00", log.Last());
	}
}
