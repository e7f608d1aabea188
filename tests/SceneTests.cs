/*
 * Runs the program's entry point with argument "3" and checks its console output, and supplies the
 * fixed-step frame runner shared by the other tests; parallelization is off because tests swap the
 * global Console.Out.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
	// Runs frames of the scene; the host's part of the example.
	internal static void Run(float seconds)
	{
		// Rounds up to whole 0.02 s frames, so 0.05 s runs three frames.
		for (float t = 0; t < seconds; t += 0.02f)
			UnityHost.Step(0.02f);
	}

	[Fact]
	public void ExampleRunsItsSceneFrameAfterFrame()
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			typeof(GameScene).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "3" } });
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("  3s hp", output.ToString());
	}
}
