/*
 * Drives the game through text commands such as wait, hold, release, touch, leave, hit, click and
 * slide, then checks scenes, components and static fields. Helpers build up states in order: Menu
 * starts the program, Level loads a level after the menu, Enter puts the soul in a car, and
 * StarsAfter drives the Jumper to the goal. The engine state and star fields are static, so tests
 * run one at a time, and tests that depend on stars set them first. Play joins the text that each
 * command returns, so a test can assert on messages.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Commands run in order through Program.Run, and their outputs are concatenated into one
	/// string, as LevelSelectLoadsAnUnlockedLevelOnly compares.
	/// </summary>
	static string Play(params string[] commands) => string.Concat(commands.Select(Program.Run));

	/// <summary>
	/// The lookup is done anew on each call, so it sees the objects present now; Click keeps a
	/// reference instead when it needs one object across a scene change.
	/// </summary>
	static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	static void Menu()
	{
		Program.Start(2);
		Play("wait 1");
	}

	static void Level(int number)
	{
		Menu();
		// Level 3 loads "Level3". The menu comes first: level tests find a SoundController after
		// this, and Click shows that only the menu brings a new one.
		SceneManager.LoadScene("Level" + number);
		Play("wait 1");
	}

	// The soul enters the car with e, in one frame.
	static void Enter(string car) => Play("touch Soul " + car, "hold e", "wait 1", "release e");

	/// <summary>
	/// The key is held for exactly one frame, and the release comes after the wait so that frame
	/// sees it held.
	/// </summary>
	static void Press(string key) => Play("hold " + key, "wait 1", "release " + key);

	// Level 1's goal reached by the Jumper when its timer has counted so many frames.
	static int StarsAfter(int frames, int level = 1)
	{
		Level(level);
		Enter("Jumper");
		// StarsAfter(1200) waits 1198 frames here; the two subtracted frames are counted elsewhere
		// in the sequence, and Enter's wait is one of them.
		Play($"wait {frames - 2}", "touch Jumper Goal");
		// The stars of the level just finished are read from a static field, so level 8 works the
		// same as level 1.
		return loadscene.currentLevelStars;
	}

	/// <summary>
	/// Scenes are listed in load order, so an overlay such as Settings follows Main Menu.
	/// </summary>
	static string[] Scenes => Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray();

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
		// Space, held for one frame, enters the car here as e does in Enter.
		Play("touch Soul Jumper", "hold space", "wait 1", "release space", "hold right", "wait 150");
		Assert.Equal(4f, Get<Rigidbody2D>("Jumper").velocity.x);
		Assert.Equal(1.16f, Get<SoundController>("SoundController").effectSource.pitch, 3);
	}

	[Fact]
	public void LevelSelectUnlocksTheLevelAfterOneWithStars()
	{
		// Star counts are static and outlive a test, so both are set before the menu reads them.
		StarController.levelOneStars = 1;
		StarController.levelTwoStars = 0;
		Menu();
		Play("click LevelSelectButton", "wait 1");
		Assert.True(Get<Button>("Level2Button").interactable);
		Assert.False(Get<Button>("Level3Button").interactable);
	}

	[Fact]
	public void CutsceneDrivesTheCarUntilTheReaperTakesItThenOpensTheMenu()
	{
		Program.Start(1);
		Play("wait 100");
		Assert.Equal(8f, Get<Transform>("Yellow").position.x, 1);
		// The camera takes the car's x before the car moves on in the same step.
		Assert.Equal(Get<Transform>("Yellow").position.x - 0.08f, Get<Transform>("Main Camera").position.x, 3);
		Play("wait 300");
		Assert.Equal("\"Fear the Rim Reaper!\"", Get<Text>("StoryText").text);
		Play("wait 200");
		Assert.Equal("\"Muah hah hah hah hah!\"", Get<Text>("StoryText").text);
		Assert.Equal(new Vector2(12, 8), Get<Rigidbody2D>("Yellow").velocity);
		Assert.True(Get<Transform>("Reaper").position.x > 16);
		Play("wait 500");
		Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void MenuOpensAndClosesSettingsAndLevelSelectOverItAndQuits()
	{
		Menu();
		foreach (var (button, scene) in new[] { ("SettingsButton", "Settings"), ("LevelSelectButton", "LevelSelect") })
		{
			Play("click " + button, "wait 1");
			// The overlay loads beside the menu: Main Menu stays the active scene and the overlay
			// follows it in the list.
			Assert.Equal(new[] { "Main Menu", scene }, Scenes);
			Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
			Play("click BackButton", "wait 1");
			Assert.Equal(new[] { "Main Menu" }, Scenes);
		}
		Play("click QuitButton");
		Assert.False(Application.isPlaying);
	}

	[Fact]
	public void SettingsSetTheVolumesAndShowThemAgain()
	{
		Menu();
		Play("click SettingsButton", "wait 1", "slide MasterSlide 0.5", "slide MusicSlide 0.4", "slide SoundSlide 0.8");
		var sound = Get<SoundController>("SoundController");
		// Each volume is the master value times its own slider: 0.5 × 0.4 = 0.2 for music and 0.5
		// × 0.8 = 0.4 for effects.
		Assert.Equal(0.2f, sound.musicSource.volume, 3);
		Assert.Equal(0.4f, sound.effectSource.volume, 3);
		Play("click BackButton", "wait 1", "click SettingsButton", "wait 1");
		// Reopened, the sliders show the stored values, paired in order with MasterSlide,
		// SoundSlide and MusicSlide.
		Assert.Equal(new[] { 0.5f, 0.8f, 0.4f }, new[] { "MasterSlide", "SoundSlide", "MusicSlide" }.Select(s => Get<Slider>(s).value));
	}

	[Fact]
	public void LevelSelectLoadsAnUnlockedLevelOnly()
	{
		StarController.levelOneStars = 0;
		Menu();
		Play("click LevelSelectButton", "wait 1");
		// Removing carriage returns keeps the comparison the same whatever line ending the output
		// uses.
		Assert.Equal("Level2Button isn't interactable\n", Play("click Level2Button").Replace("\r", ""));
		Play("wait 1", "click Level1Button", "wait 1");
		Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(new[] { "Level1" }, Scenes);
	}

	[Fact]
	public void SoulMovesDrainsAndFailsTheLevelAtZero()
	{
		Level(1);
		Play("hold right", "hold up", "wait 10");
		// The velocity follows the keys one step late: 9 steps of 0.06.
		Assert.Equal(0.54f, Get<Transform>("Soul").position.x, 3);
		Assert.Equal(0.54f, Get<Transform>("Soul").position.y, 3);
		// 989 health remains after these frames, and the 990 further frames below bring it to the
		// failure.
		Assert.Equal(989f, Get<SoulController>("Soul").health);
		Play("wait 990");
		Assert.Equal(new[] { "Level1", "LevelFailed" }, Scenes);
		// The soul is gone once the level has failed.
		Assert.Null(GameObject.Find("Soul"));
	}

	[Fact]
	public void SoulEntersOnlyACarItStillTouches()
	{
		Level(1);
		Press("space");
		// The soul touches and then leaves the car before e is pressed, so entering needs contact
		// at the moment of the press.
		Play("touch Soul Booster", "leave Soul Booster");
		Press("e");
		Assert.NotNull(GameObject.Find("Soul"));
		Assert.False(Get<BoosterController>("Booster").incontrol);
		Play("touch Soul Booster");
		Press("space");
		// After the key's own frame, one more frame passes before the soul is gone.
		Play("wait 1");
		Assert.Null(GameObject.Find("Soul"));
		Assert.True(Get<BoosterController>("Booster").incontrol);
		// Once the soul is in the car, the camera sits on the car's x.
		Assert.Equal(Get<Transform>("Booster").position.x, Get<Transform>("Main Camera").position.x);
	}

	[Fact]
	public void BoosterAnswersAfterItsDelaySpeedsToTenAndBoostsOnce()
	{
		Level(1);
		Enter("Booster");
		Play("hold right", "wait 60");
		// 60 frames of holding right still leave the car at rest; on the 61st frame it starts
		// moving.
		Assert.Equal(0f, Get<Rigidbody2D>("Booster").velocity.x);
		Play("wait 1");
		Assert.True(Get<Rigidbody2D>("Booster").velocity.x > 0);
		Play("wait 200");
		// The speed stops growing at 10.
		Assert.Equal(10f, Get<Rigidbody2D>("Booster").velocity.x);
		var booster = Get<BoosterController>("Booster");
		Play("hold space", "wait 1");
		Assert.True(booster.boosted);
		Play("release space", "wait 1", "hold space", "wait 1");
		// After the release, a second press does not boost again.
		Assert.False(booster.boosted);
	}

	[Fact]
	public void CarLeavesWithASoulTheCameraFollowsButNotDuringItsEntryDelay()
	{
		Level(1);
		Enter("Booster");
		Play("wait 60");
		Press("e");
		Assert.False(Get<BoosterController>("Booster").incontrol);
		Play("hold left", "wait 20", "release left");
		// The soul comes out at x 3 and its velocity lags one step, so 20 frames give 19 steps of
		// 0.06 to the left: 1.86.
		Assert.Equal(3f - 19 * 0.06f, Get<Transform>("Soul").position.x, 3);
		Assert.Equal(Get<Transform>("Soul").position.x, Get<Transform>("Main Camera").position.x);
		Enter("Booster");
		Play("wait 58");
		// Enter's frame plus 58 more is still inside the delay, so e does not take the soul out
		// and the car stays in control.
		Press("e");
		Assert.True(Get<BoosterController>("Booster").incontrol);
		// Left while a direction is held, the car gets no more push and no boost.
		Play("hold right", "wait 10");
		Press("e");
		var body = Get<Rigidbody2D>("Booster");
		float speed = body.velocity.x;
		Press("space");
		Play("wait 5", "release right");
		// Once the soul has left, neither the held right key nor space changes the car's speed,
		// and the boost stays unused.
		Assert.Equal(speed, body.velocity.x);
		Assert.True(Get<BoosterController>("Booster").canboost);
	}

	[Fact]
	public void JumperJumpsAgainOnlyAfterHittingAPlatform()
	{
		Level(1);
		Enter("Jumper");
		Play("wait 60");
		Press("space");
		Assert.Equal(5f, Get<Rigidbody2D>("Jumper").velocity.y);
		Play("hit Jumper Bumper");
		Press("space");
		// The Bumper is not a platform, so this press does not jump again.
		Assert.Equal(5f, Get<Rigidbody2D>("Jumper").velocity.y);
		Play("hit Jumper Ground");
		Press("space");
		// The value 10 shows a second push of 5 added to the 5 still held from the first jump.
		Assert.Equal(10f, Get<Rigidbody2D>("Jumper").velocity.y);
	}

	[Fact]
	public void BumperStopsDrivingUntilItsBumpEnds()
	{
		// The bump flag is static, so it is reset before this test relies on it.
		BumperController.bumping = false;
		Level(1);
		Enter("Bumper");
		Play("hold right", "wait 70");
		Press("space");
		float speed = Get<Rigidbody2D>("Bumper").velocity.x;
		Play("wait 20");
		Assert.True(BumperController.bumping);
		// While the bump lasts, which is between 20 and 25 frames after space, the speed does not
		// change.
		Assert.Equal(speed, Get<Rigidbody2D>("Bumper").velocity.x);
		Play("wait 5");
		Assert.False(BumperController.bumping);
		Play("wait 1");
		// Once the bump has ended, driving speeds the car up again.
		Assert.True(Get<Rigidbody2D>("Bumper").velocity.x > speed);
	}

	[Fact]
	public void HoleBridgeAndWaveActOnCars()
	{
		Level(1);
		Enter("Booster");
		Play("touch Booster Hole", "wait 1");
		Assert.Null(GameObject.Find("Booster"));
		// The Hole destroys the car and puts the soul at (3, 0, 0).
		Assert.Equal(new Vector3(3, 0, 0), Get<Transform>("Soul").position);
		Play("touch Bumper Bridge", "wait 1");
		// A Bumper's touch makes the Bridge non-kinematic.
		Assert.False(Get<Rigidbody2D>("Bridge").isKinematic);
		Play("touch Jumper Wave", "touch Wave WaveEnd", "wait 1");
		Assert.Null(GameObject.Find("Jumper"));
		// At WaveEnd the Wave destroys itself, and it has already taken the Jumper.
		Assert.Null(GameObject.Find("Wave"));
	}

	[Fact]
	public void GoalStopsTheTimerStoresStarsAndOpensTheOverlay()
	{
		StarController.levelOneStars = 0;
		Assert.Equal(3, StarsAfter(130));
		Play("wait 120");
		Assert.Equal("2", Get<Text>("TimerText").text);
		Assert.Equal(3, StarController.levelOneStars);
		Assert.False(Get<JumperController>("Jumper").incontrol);
		Assert.Equal(new[] { "Level1", "LevelComplete" }, Scenes);
		// Level 8 opens GameComplete instead of LevelComplete, one frame later.
		StarsAfter(10, 8);
		Play("wait 1");
		Assert.Equal(new[] { "Level8", "GameComplete" }, Scenes);
	}

	[Fact]
	public void StarThresholdsAreStrict()
	{
		// 1200 frames give only 2 stars and 2400 only 1, so a time equal to a threshold falls into
		// the lower band.
		Assert.Equal(2, StarsAfter(1200));
		Assert.Equal(1, StarsAfter(2400));
	}

	[Fact]
	public void BoltsLightOneByOneForTheStarsWon()
	{
		StarsAfter(1200);
		float[] Alphas() => new[] { "Bolt1", "Bolt2", "Bolt3" }.Select(b => Get<Image>(b).color.a).ToArray();
		Play("wait 45");
		// The bolts light one at a time: the first after 45 frames, the second after 85, and the
		// third stays dark because only 2 stars were won.
		Assert.Equal(new[] { 1f, 0f, 0f }, Alphas());
		Play("wait 40");
		Assert.Equal(new[] { 1f, 1f, 0f }, Alphas());
		Play("wait 40");
		Assert.Equal(new[] { 1f, 1f, 0f }, Alphas());
	}

	// Clicks an overlay's button; the level or menu it loads stands alone, and only the menu
	// brings a new SoundController.
	static string Click(string button, Action reach)
	{
		// The SoundController is captured before the click so the test can tell whether the scene
		// change destroyed it.
		reach();
		Play("wait 1");
		var sound = GameObject.Find("SoundController");
		Play("click " + button, "wait 1");
		Assert.Equal(1, SceneManager.sceneCount);
		// The == operator of UnityEngine.Object counts a destroyed object as null, and only
		// MenuButton destroys the old SoundController.
		Assert.Equal(button == "MenuButton", sound == null);
		Assert.NotNull(GameObject.Find("SoundController"));
		return SceneManager.GetActiveScene().name;
	}

	[Fact]
	public void OverlayButtonsLoadTheNextLevelTheSameOrTheMenu()
	{
		// The failed overlay is reached through escape in Level 3.
		Action complete = () => StarsAfter(10, 2), gameComplete = () => StarsAfter(10, 8), failed = () => { Level(3); Press("escape"); };
		Assert.Equal("Level3", Click("NextButton", complete));
		Assert.Equal("Level2", Click("RetryButton", complete));
		Assert.Equal("Main Menu", Click("MenuButton", complete));
		Assert.Equal("Level3", Click("RetryButton", failed));
		Assert.Equal("Main Menu", Click("MenuButton", failed));
		Assert.Equal("Level8", Click("RetryButton", gameComplete));
		Assert.Equal("Main Menu", Click("MenuButton", gameComplete));
	}

	[Fact]
	public void EngineLoopPlaysWhileACarIsDrivenAndEscapeFailsTheLevel()
	{
		Level(1);
		Enter("Jumper");
		Play("wait 61");
		var effects = Get<SoundController>("SoundController").effectSource;
		Assert.True(effects.isPlaying);
		Assert.Equal("carEffect3", effects.clip.name);
		Play("hold right", "wait 80", "release right");
		Assert.True(effects.pitch > 1f);
		Press("e");
		Assert.False(effects.isPlaying);
		// Leaving the car stops the engine loop and resets its pitch to 1.
		Assert.Equal(1f, effects.pitch);
		Press("escape");
		Assert.Equal(new[] { "Level1", "LevelFailed" }, Scenes);
	}

	[Fact]
	public void CarParticlesFadeAndGoAfter55Frames()
	{
		Level(1);
		Enter("Booster");
		Play("wait 61");
		var particle = GameObject.Find("CarParticle(Clone)");
		Play("wait 54");
		// The particle fades by 0.01 a frame: after 54 frames its alpha is 0.46.
		Assert.Equal(1f - 0.54f, particle.GetComponent<SpriteRenderer>().color.a, 3);
		Play("wait 1");
		// == is used rather than Assert.Null so that the destroyed-object comparison of
		// UnityEngine.Object applies.
		Assert.True(particle == null);
	}
}
