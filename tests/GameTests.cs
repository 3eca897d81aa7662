using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	static string Play(params string[] commands) => string.Concat(commands.Select(Program.Run));

	static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	static void Menu()
	{
		Program.Start(2);
		Play("wait 1");
	}

	static void Level(int number)
	{
		Menu();
		SceneManager.LoadScene("Level" + number);
		Play("wait 1");
	}

	[Fact]
	public void IntroLoadsTheCutsceneAfter300Frames()
	{
		Program.Start();
		Play("wait 299");
		Assert.Equal("Intro", SceneManager.GetActiveScene().name);
		Play("wait 1");
		Assert.Equal("Cinematic", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ShowUIButtonTurnsShowUIOffAndOn()
	{
		Menu();
		Play("click SettingsButton", "wait 1", "click ShowUIButton");
		Assert.False(Get<SoundController>("SoundController").showUI);
		Play("click ShowUIButton");
		Assert.True(Get<SoundController>("SoundController").showUI);
	}

	[Fact]
	public void EnginePitchFollowsTheCarsSpeed()
	{
		Level(1);
		Play("touch Soul Jumper", "hold space", "wait 1", "release space", "hold right", "wait 150");
		Assert.Equal(4f, Get<Rigidbody2D>("Jumper").velocity.x);
		Assert.Equal(1.16f, Get<SoundController>("SoundController").effectSource.pitch, 3);
	}

	[Fact]
	public void LevelSelectUnlocksTheLevelAfterOneWithStars()
	{
		StarController.levelOneStars = 1;
		StarController.levelTwoStars = 0;
		Menu();
		Play("click LevelSelectButton", "wait 1");
		Assert.True(Get<Button>("Level2Button").interactable);
		Assert.False(Get<Button>("Level3Button").interactable);
	}
}
