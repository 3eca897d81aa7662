/*
 * Runs the game from text commands read on stdin. Start registers every scene in build order, each
 * with a builder that creates its objects and wires their scripts, then asks for build index 0.
 * Scene loads apply only when a frame settles, so nothing exists until the first wait. Main hands
 * each line to Run, which acts through the engine: wait steps Player.Frame, hold and release set
 * Input keys, click and slide fire UI callbacks, and touch, leave and hit send contact messages.
 * The contacts list carries touched pairs across commands, so each waited frame sends them
 * OnTriggerStay2D until leave or destruction.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the Unity host's part. Registers the build settings and their scenes, loads
/// build index 0, then plays the frames, keys, clicks and contacts that stdin asks for.
/// </summary>
public static class Program
{
	/// <summary>
	/// Only these names pass hold and release. The arrows feed Input.GetAxisRaw's Horizontal and
	/// Vertical, and escape is what GetKeyDown(KeyCode.Escape) looks up after lowercasing.
	/// </summary>
	static readonly string[] keys = { "left", "right", "up", "down", "space", "e", "escape" };
	// Trigger contacts that began and have not ended: each frame both get OnTriggerStay2D.
	static readonly List<(GameObject a, GameObject b)> contacts = new List<(GameObject, GameObject)>();

	static void Main()
	{
		// Start only queues the first load, so a show before any wait lists no scenes and no
		// objects.
		Start();
		string line;
		// Quitting clears Application.isPlaying, which ends the loop even when input remains.
		while (Application.isPlaying && (line = Console.ReadLine()) != null)
		{
			Console.Write(Run(line));
		}
	}

	public static void Start(int buildIndex = 0)
	{
		// Reset comes first so that a second Start doesn't append a second copy of the build
		// settings. Contacts are cleared because their objects are no longer live.
		Player.Reset();
		contacts.Clear();
		// The order of these calls fixes the build indexes: Intro 0, Cinematic 1, Main Menu 2,
		// Settings 3, Level1 to Level8 at 4 to 11, LevelComplete 12, LevelFailed 13, GameComplete
		// 14 and LevelSelect 15.
		SceneManager.AddToBuildSettings("Intro", Intro);
		SceneManager.AddToBuildSettings("Cinematic", Cutscene);
		SceneManager.AddToBuildSettings("Main Menu", MainMenu);
		SceneManager.AddToBuildSettings("Settings", Settings);
		for (int i = 1; i <= 8; i++)
		{
			// Each pass needs its own copy, or every lambda would capture the shared loop variable
			// and build level 9.
			int number = i;
			SceneManager.AddToBuildSettings("Level" + number, () => Level(number));
		}
		// The three overlays share one builder. The selectors pick which loadscene methods Retry
		// and Menu call, and only LevelComplete gets a NextButton.
		SceneManager.AddToBuildSettings("LevelComplete", () => Overlay("LevelComplete", true, o => o.RetryLevel, o => o.GetMenu));
		SceneManager.AddToBuildSettings("LevelFailed", () => Overlay("LevelFailed", false, o => o.FailedRetryLevel, o => o.FailedGetMenu));
		SceneManager.AddToBuildSettings("GameComplete", () => Overlay("GameComplete", false, o => o.CompleteRetryLevel, o => o.CompleteGetMenu));
		SceneManager.AddToBuildSettings("LevelSelect", LevelSelect);
		SceneManager.LoadScene(buildIndex);
	}

	// Runs one command and returns what it prints.
	public static string Run(string line)
	{
		var output = new StringWriter();
		// Runs of spaces collapse, so "click  QuitButton" still works, but a name holding two
		// spaces in a row can never match.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			if (words.Length > 0)
			{
				// rest rejoins everything after the command word, so hold, click and a
				// one-argument show can take names with spaces, such as Main Camera.
				Run(words, string.Join(" ", words.Skip(1)), output);
			}
		}
		catch (Exception e)
		{
			// A malformed command, such as wait without a number, throws and is logged to stderr.
			// Any text written before the throw is still returned.
			Debug.LogException(e);
		}
		return output.ToString();
	}

	static void Run(string[] words, string rest, TextWriter output)
	{
		switch (words[0])
		{
			case "wait":
				// Each pass is one fixed step of 0.02 s, so wait 50 advances one second of game
				// time. A quit stops the wait early.
				for (int i = int.Parse(words[1]); i > 0 && Application.isPlaying; i--)
				{
					// Pairs with a destroyed object compare equal to null and are dropped. Stay
					// for the rest goes out before the frame's FixedUpdate.
					contacts.RemoveAll(c => c.a == null || c.b == null);
					contacts.ForEach(c => Contact(c.a, c.b, "OnTriggerStay2D"));
					Player.Frame();
				}
				return;
			case "hold":
			case "release":
				if (!keys.Contains(rest))
				{
					output.WriteLine($"no key {rest}: keys are {string.Join(", ", keys)}");
				}
				else if (words[0] == "hold")
				{
					// Holding a key already held does nothing, so GetKeyDown fires once per press.
					Input.Hold(rest);
				}
				else
				{
					Input.Release(rest);
				}
				return;
			case "click":
				// This matches the GameObject name across every live object, and the first match
				// wins when names repeat.
				Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == rest);
				if (button == null)
				{
					output.WriteLine($"no button {rest}");
				}
				else if (!button.interactable)
				{
					// Level2Button to Level8Button are built non-interactable, so they give this
					// message while they stay that way.
					output.WriteLine($"{rest} isn't interactable");
				}
				else
				{
					// The handler runs at once, between frames, but any scene load it asks for
					// waits for the next wait.
					button.onClick.Invoke();
				}
				return;
			case "slide":
				// Unlike click, the name is words[1], so slider names can't hold spaces. The value
				// is read in the invariant culture, as in slide MasterSlide 0.5.
				Slider slider = Object.FindObjectsOfType<Slider>().FirstOrDefault(s => s.name == words[1]);
				if (slider == null)
				{
					output.WriteLine($"no slider {words[1]}");
					return;
				}
				slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
				slider.onValueChanged.Invoke(slider.value);
				return;
			case "touch":
			case "leave":
			case "hit":
				GameObject a = Find(words[1], output), b = Find(words[2], output);
				if (a == null || b == null)
				{
					return;
				}
				if (words[0] == "hit")
				{
					// A hit is a one-off: no pair is stored and no exit follows. Each side gets a
					// Collision2D naming the other.
					a.SendMessage("OnCollisionEnter2D", new Collision2D(b), SendMessageOptions.DontRequireReceiver);
					b.SendMessage("OnCollisionEnter2D", new Collision2D(a), SendMessageOptions.DontRequireReceiver);
				}
				else if (words[0] == "touch")
				{
					// Touching the same pair twice stores it twice, which doubles its Stay
					// messages. Leave removes every copy, in either order.
					contacts.Add((a, b));
					Contact(a, b, "OnTriggerEnter2D");
				}
				else
				{
					contacts.RemoveAll(c => c.a == a && c.b == b || c.a == b && c.b == a);
					Contact(a, b, "OnTriggerExit2D");
				}
				return;
			case "show":
				if (words.Length == 1)
				{
					IEnumerable<Scene> scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(SceneManager.GetSceneAt);
					Scene active = SceneManager.GetActiveScene();
					output.WriteLine("scenes: " + string.Join(", ", scenes.Where(s => s.name == active.name).Concat(scenes.Where(s => s.name != active.name)).Select(s => s.name)));
					output.WriteLine("objects: " + string.Join(", ", Object.FindObjectsOfType<GameObject>().Select(g => g.name)));
				}
				else if (Find(rest, output) is GameObject shown)
				{
					output.WriteLine($"{shown.name}: tag {shown.tag}, position {shown.transform.position}");
					foreach (Component c in shown.GetComponents<Component>())
					{
						var type = c.GetType();
						// Only public instance members declared by the component's own class are
						// listed. A Transform shows position, localScale and rotation, as in
						// position (3.00, 0.00, 0.00), but not its inherited gameObject.
						var fields = type.GetFields().Where(f => f.DeclaringType == type && !f.IsStatic).Select(f => f.Name + " " + Show(f.GetValue(c)));
						var properties = type.GetProperties().Where(p => p.DeclaringType == type && p.GetMethod.IsStatic == false).Select(p => p.Name + " " + Show(p.GetValue(c)));
						output.WriteLine($"  {type.Name}: {string.Join(", ", fields.Concat(properties))}");
					}
				}
				return;
			default:
				output.WriteLine($"unknown command {words[0]}: wait N, hold KEY, release KEY, click NAME, slide NAME VALUE, touch A B, leave A B, hit A B, show [NAME]");
				return;
		}
	}

	static GameObject Find(string name, TextWriter output)
	{
		// Only live objects are searched, so prefabs never match: show Soul reaches the scene soul
		// at x 0.
		GameObject found = GameObject.Find(name);
		if (found == null)
		{
			output.WriteLine($"no object {name}");
		}
		return found;
	}

	// Both get the message with the other's collider, as the physics engine sends it.
	static void Contact(GameObject a, GameObject b, string message)
	{
		a.SendMessage(message, b.GetComponent<Collider2D>(), SendMessageOptions.DontRequireReceiver);
		b.SendMessage(message, a.GetComponent<Collider2D>(), SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The string case must come before IEnumerable, or text would print as a list of chars.
	/// Destroyed engine objects print null through the engine's equality, and a float 0.5 prints as
	/// 0.5 under any locale.
	/// </summary>
	static string Show(object value) => value switch
	{
		null => "null",
		Object o => o == null ? "null" : o.name,
		string s => '"' + s + '"',
		System.Collections.IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]",
		IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
		_ => value.ToString(),
	};

	// The scenes' objects. Art and sound are blank placeholders.

	static GameObject At(string name, float x, string tag = "Untagged")
	{
		var obj = new GameObject(name) { tag = tag };
		obj.transform.position = new Vector3(x, 0, 0);
		return obj;
	}

	static Button MakeButton(string name, UnityAction onClick, bool interactable = true)
	{
		var button = new GameObject(name).AddComponent<Button>();
		button.interactable = interactable;
		button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>
	/// The listener drops the slider value, so the submit action receives nothing from it.
	/// </summary>
	static void MakeSlider(string name, UnityAction submit) =>
		new GameObject(name).AddComponent<Slider>().onValueChanged.AddListener(value => submit());

	/// <summary>
	/// Clips("carEffect", 11) gives clips named carEffect0 to carEffect10.
	/// </summary>
	static AudioClip[] Clips(string name, int count) =>
		Enumerable.Range(0, count).Select(i => new AudioClip(name + i)).ToArray();

	static void Intro()
	{
		var transition = new GameObject("Transition").AddComponent<Image>();
		new GameObject("Timer").AddComponent<ggjtimer>().transition = transition;
	}

	static void Cutscene()
	{
		var camera = new GameObject("Main Camera").AddComponent<Camera>();
		var yellow = At("Yellow", 0);
		yellow.AddComponent<Animator>();
		yellow.AddComponent<Rigidbody2D>();
		var transmission = At("Transmission", 0);
		transmission.AddComponent<Animator>();
		var sky = new GameObject("SkyOverlay").AddComponent<SpriteRenderer>();
		sky.color = new Color(1, 1, 1, 0);
		var story = new GameObject("StoryText").AddComponent<Text>();
		var reaper = At("Reaper", -5);
		// Once Reaper-Attack has played for 1 s (50 frames), the animator sends AddToEventState to
		// the reaper's own components, which include the Cinematic added next.
		reaper.AddComponent<Animator>().AddEvent("Reaper-Attack", 1f, "AddToEventState");
		// Cinematic moves the reaper through its own transform, so it sits on the reaper.
		var cinematic = reaper.AddComponent<Cinematic>();
		cinematic.mainCamera = camera;
		cinematic.rimReaper = reaper;
		cinematic.playerCar = yellow;
		cinematic.playerSoul = transmission;
		cinematic.skyOverlay = sky.gameObject;
		cinematic.storyText = story;
	}

	static void MainMenu()
	{
		var sound = new GameObject("SoundController");
		var controller = sound.AddComponent<SoundController>();
		sound.AddComponent<DontDestroy>();
		controller.musicSource = sound.AddComponent<AudioSource>();
		controller.effectSource = sound.AddComponent<AudioSource>();
		controller.music = Clips("music", 1);
		controller.menuEffects = Clips("menuEffect", 2);
		controller.carEffects = Clips("carEffect", 11);
		controller.mainCharacter = Clips("mainCharacter", 1);
		var menu = new GameObject("Menu").AddComponent<loadscene>();
		MakeButton("SettingsButton", menu.GetSettings);
		MakeButton("LevelSelectButton", menu.GetLevelSelect);
		MakeButton("QuitButton", menu.QUIT);
	}

	static void Settings()
	{
		var panel = new GameObject("SettingsPanel");
		panel.AddComponent<getsoundvalues>();
		var sliders = panel.AddComponent<updatesliderinfo>();
		var close = panel.AddComponent<closescene>();
		MakeSlider("MasterSlide", sliders.SubmitMasterSlider);
		MakeSlider("SoundSlide", sliders.SubmitEffectSlider);
		MakeSlider("MusicSlide", sliders.SubmitMusicSlider);
		MakeButton("ShowUIButton", sliders.ChangeUI);
		MakeButton("BackButton", close.closesettings);
	}

	static GameObject MakeSoul(GameObject soul, GameObject healthBar, GameObject particle)
	{
		var controller = soul.AddComponent<SoulController>();
		controller.healthdisplay = healthBar;
		controller.soulparticles = particle;
		soul.AddComponent<Rigidbody2D>();
		soul.AddComponent<Collider2D>();
		return soul;
	}

	static GameObject MakeCar(string name, float x)
	{
		var car = At(name, x, name);
		car.AddComponent<Rigidbody2D>();
		car.AddComponent<Animator>();
		car.AddComponent<Collider2D>();
		return car;
	}

	static GameObject MakeParticle(string name)
	{
		var particle = GameObject.Prefab(name);
		particle.AddComponent<SpriteRenderer>();
		particle.AddComponent<ParticleScript>();
		return particle;
	}

	static void Level(int number)
	{
		new GameObject("Main Camera").AddComponent<Camera>().gameObject.AddComponent<CameraController>();
		var healthBar = new GameObject("HealthBar");
		var soulParticle = MakeParticle("SoulParticle");
		var carParticle = MakeParticle("CarParticle");
		// The prefab soul isn't live, so it gets no frames or messages. The cars' soul fields
		// point at it, while touch, hit and show reach the live Soul made on the next line.
		var soul = MakeSoul(GameObject.Prefab("Soul"), healthBar, soulParticle);
		MakeSoul(At("Soul", 0), healthBar, soulParticle);
		// Cars sit at x 3, 6 and 9, and the hazards, wave end and goal follow every 3 units up to
		// 24. Each car is tagged with its own name.
		var booster = MakeCar("Booster", 3).AddComponent<BoosterController>();
		booster.soul = soul;
		booster.carparticles = carParticle;
		var jumper = MakeCar("Jumper", 6).AddComponent<JumperController>();
		jumper.soul = soul;
		jumper.carparticles = carParticle;
		var bumper = MakeCar("Bumper", 9);
		// The bumper gets DoneBumping 0.5 s (25 frames) after its animator enters BumperBump.
		bumper.GetComponent<Animator>().AddEvent("BumperBump", 0.5f, "DoneBumping");
		var bumperController = bumper.AddComponent<BumperController>();
		bumperController.soul = soul;
		bumperController.carparticles = carParticle;
		At("Ground", 0, "Platform").AddComponent<Collider2D>();
		At("Hole", 12).AddComponent<HoleController>().gameObject.AddComponent<Collider2D>();
		var bridge = At("Bridge", 15);
		bridge.AddComponent<BridgeFall>();
		bridge.AddComponent<Rigidbody2D>();
		bridge.AddComponent<Collider2D>();
		At("Wave", 18).AddComponent<WaveAvalanche>().gameObject.AddComponent<Collider2D>();
		At("WaveEnd", 21, "destroyWaveAva").AddComponent<Collider2D>();
		var goal = At("Goal", 24).AddComponent<GoalController>();
		goal.gameObject.AddComponent<Collider2D>();
		goal.level = number;
		goal.threeStarWin = 20;
		goal.twoStarWin = 40;
		goal.timerText = new GameObject("TimerText").AddComponent<Text>();
	}

	// LevelComplete, LevelFailed and GameComplete: bolts for the stars, and their buttons.
	static void Overlay(string name, bool next, Func<loadscene, UnityAction> retry, Func<loadscene, UnityAction> menu)
	{
		var overlay = new GameObject(name).AddComponent<loadscene>();
		overlay.bolts = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			overlay.bolts[i] = new GameObject("Bolt" + (i + 1)).AddComponent<Image>();
			overlay.bolts[i].color = new Color(1, 1, 1, 0);
		}
		if (next)
		{
			MakeButton("NextButton", overlay.LoadNextLevel);
		}
		MakeButton("RetryButton", retry(overlay));
		MakeButton("MenuButton", menu(overlay));
	}

	static void LevelSelect()
	{
		var select = new GameObject("LevelSelect");
		var levels = select.AddComponent<loadscene>();
		var close = select.AddComponent<closescene>();
		UnityAction[] loads = { levels.LoadLevel1, levels.LoadLevel2, levels.LoadLevel3, levels.LoadLevel4, levels.LoadLevel5, levels.LoadLevel6, levels.LoadLevel7, levels.LoadLevel8 };
		// Only Level1Button, at index 0, starts interactable.
		Button[] buttons = loads.Select((load, i) => MakeButton($"Level{i + 1}Button", load, i == 0)).ToArray();
		// Skip(1) leaves the seven locked buttons, so levelSelectionButtons[0] is Level2Button.
		levels.levelSelectionButtons = buttons.Skip(1).ToArray();
		MakeButton("BackButton", close.closeselect);
	}
}
