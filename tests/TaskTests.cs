/*
 * Runs an IEnumerator counter as a Task under the engine's frame loop. It checks that Start,
 * Pause, Unpause and Stop control whether the counter advances, and that Finished reports whether
 * the task was stopped by hand.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class TaskTests
{
	/// <summary>
	/// Each step adds one and yields a frame, so n[0] counts the frames run, up to upTo.
	/// </summary>
	static IEnumerator Count(int[] n, int upTo)
	{
		while (n[0] < upTo) { n[0]++; yield return null; }
	}

	[Fact]
	public void StartPauseUnpauseStopAndFinished()
	{
		var n = new int[1];
		bool? manual = null;
		// Passing false leaves the task unstarted until Start is called.
		var task = new Task(Count(n, 1000), false);
		task.Finished += m => manual = m;
		Assert.False(task.Running);

		task.Start();
		Engine.Run(0.1f);
		Assert.True(task.Running);
		int counted = n[0];
		Assert.True(counted > 1);

		task.Pause();
		Engine.Run(0.1f);
		Assert.True(task.Paused);
		Assert.Equal(counted, n[0]);

		task.Unpause();
		Engine.Run(0.1f);
		Assert.True(n[0] > counted);

		task.Stop();
		counted = n[0];
		Engine.Run(0.1f);
		Assert.False(task.Running);
		Assert.Equal(counted, n[0]);
		// Finished receives true after Stop.
		Assert.True(manual == true);

		var m2 = new int[1];
		bool? manual2 = null;
		// With the default argument the task runs without Start. It finishes after three steps and
		// passes false to Finished.
		var done = new Task(Count(m2, 3));
		done.Finished += m => manual2 = m;
		Engine.Run(0.2f);
		Assert.Equal(3, m2[0]);
		Assert.False(done.Running);
		Assert.True(manual2 == false);
	}
}
