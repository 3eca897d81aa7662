// The stand-in for the Unity engine: scenes, built by code that the build settings name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal int handle;

		public string name { get; internal set; }

		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly List<(string name, Action build)> buildSettings = new List<(string, Action)>();
		static readonly List<Scene> loaded = new List<Scene>();
		static readonly List<Action> asked = new List<Action>();
		static Scene active;
		static int handles;
		internal static Scene? building;
		internal static readonly Scene dontDestroyOnLoad = new Scene { handle = -1, name = "DontDestroyOnLoad", buildIndex = -1 };

		// Not Unity's: adds a scene to the build settings, with the code that builds its objects.
		public static void AddToBuildSettings(string name, Action build) => buildSettings.Add((name, build));

		public static int sceneCount => loaded.Count;

		public static Scene GetSceneAt(int index) => loaded[index];

		public static Scene GetActiveScene() => active;

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
			LoadScene(buildSettings.FindIndex(s => s.name == sceneName), mode);

		// The load happens at the end of the frame.
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => asked.Add(() =>
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= buildSettings.Count)
			{
				Debug.LogError($"Scene {sceneBuildIndex} couldn't be loaded because it is not in the build settings");
				return;
			}
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject obj in GameObject.all.Where(o => o.scene.handle != dontDestroyOnLoad.handle).ToArray())
				{
					Player.Kill(obj);
				}
				loaded.Clear();
			}
			var scene = new Scene { handle = ++handles, name = buildSettings[sceneBuildIndex].name, buildIndex = sceneBuildIndex };
			loaded.Add(scene);
			if (mode == LoadSceneMode.Single)
			{
				active = scene;
			}
			building = scene;
			buildSettings[sceneBuildIndex].build();
			building = null;
		});

		/// <summary>
		/// This returns nothing, where Unity's UnloadSceneAsync returns an AsyncOperation.
		/// </summary>
		public static void UnloadSceneAsync(string sceneName) => asked.Add(() =>
		{
			int i = loaded.FindIndex(s => s.name == sceneName);
			if (i >= 0)
			{
				foreach (GameObject obj in GameObject.all.Where(o => o.scene.handle == loaded[i].handle).ToArray())
				{
					Player.Kill(obj);
				}
				loaded.RemoveAt(i);
			}
		});

		internal static void Apply()
		{
			Action[] now = asked.ToArray();
			asked.Clear();
			foreach (Action a in now)
			{
				a();
			}
		}

		internal static void Reset()
		{
			buildSettings.Clear();
			loaded.Clear();
			asked.Clear();
			active = default;
			building = null;
		}
	}
}
