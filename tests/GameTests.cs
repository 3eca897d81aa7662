using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	static string Play(params string[] commands) => string.Concat(commands.Select(Program.Run));

	[Fact]
	public void IntroLoadsTheCutsceneAfter300Frames()
	{
		Program.Start();
		Play("wait 299");
		Assert.Equal("Intro", SceneManager.GetActiveScene().name);
		Play("wait 1");
		Assert.Equal("Cinematic", SceneManager.GetActiveScene().name);
	}
}
