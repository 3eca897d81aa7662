// The stand-in for the Unity engine: the player's frame loop, messages, coroutines, input and log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	// Not Unity's: runs the frames that Unity's player runs, for the start and the tests.
	public static class Player
	{
		internal const float step = 0.02f;
		internal static int frames;
		internal static float time => frames * step;
		internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame, float due)> routines = new List<(MonoBehaviour, IEnumerator, int, float)>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		// Forgets every object, scene, key and the build settings, as a new start of the player.
		public static void Reset()
		{
			GameObject.all.Clear();
			destroys.Clear();
			routines.Clear();
			SceneManager.Reset();
			Input.Reset();
			frames = 0;
			Application.isPlaying = true;
		}

		// One fixed step of 0.02 s.
		public static void Frame()
		{
			Settle();
			frames++;
			Component[] components = GameObject.all.SelectMany(g => g.components).ToArray();
			foreach (Component c in components)
			{
				Call(c, "FixedUpdate", false, null);
			}
			foreach (Rigidbody2D body in components.OfType<Rigidbody2D>().Where(b => !b.isKinematic))
			{
				body.transform.position += (Vector3)(body.velocity * step);
			}
			foreach (Component c in components)
			{
				Call(c, "Update", false, null);
			}
			foreach (var r in routines.ToArray())
			{
				if (r.owner == null)
				{
					routines.Remove(r);
				}
				else if (frames > r.frame && time >= r.due - 0.001f)
				{
					routines.Remove(r);
					Resume(r.owner, r.routine);
				}
			}
			foreach (Animator animator in components.OfType<Animator>())
			{
				animator.Tick();
			}
			Settle();
			Input.EndFrame();
		}

		// Destroys that are due, the scene loads and unloads asked for, then Awake and Start for
		// the components that have not had them (every Awake before any Start), so that the
		// player's clicks and contacts between frames meet started objects.
		static void Settle()
		{
			foreach (var d in destroys.ToArray().Where(d => d.time <= time + 0.001f))
			{
				destroys.Remove(d);
				Kill((GameObject)d.obj);
			}
			SceneManager.Apply();
			Component[] components = GameObject.all.SelectMany(g => g.components).ToArray();
			foreach (Component c in components.Where(c => !c.awoken))
			{
				c.awoken = true;
				Call(c, "Awake", false, null);
			}
			foreach (Component c in components.Where(c => !c.started))
			{
				c.started = true;
				Call(c, "Start", false, null);
			}
		}

		internal static void Kill(GameObject obj)
		{
			obj.destroyed = true;
			GameObject.all.Remove(obj);
		}

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds game time.
		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			try
			{
				if (routine.MoveNext())
				{
					routines.Add((owner, routine, frames, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		// Calls a script's method by name, public or private, taking nothing or the value, as
		// Unity's messages do. False when the component has no method of that name.
		internal static bool Call(Component c, string name, bool hasValue, object value)
		{
			if (!(c is MonoBehaviour))
			{
				return false;
			}
			Type type = c.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				methods[(type, name)] = found = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
					.Where(m => m.Name == name && m.DeclaringType.IsSubclassOf(typeof(MonoBehaviour))).ToArray();
			}
			if (found.Length == 0)
			{
				return false;
			}
			foreach (MethodInfo m in found)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0 || ps.Length == 1 && hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
				{
					try
					{
						m.Invoke(c, ps.Length == 0 ? null : new[] { value });
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
					}
					return true;
				}
			}
			Debug.LogError($"Failed to call function {name} of class {type.Name}: no form of it takes {value?.GetType().Name ?? "no value"}");
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

		// Horizontal is right less left; Vertical is up less down.
		public static float GetAxisRaw(string axisName) =>
			axisName == "Horizontal" ? Held("right") - Held("left") : Held("up") - Held("down");

		static float Held(string key) => held.Contains(key) ? 1 : 0;

		public static bool GetKeyDown(string name) => down.Contains(name);

		public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLowerInvariant());

		public static bool GetKeyUp(string name) => up.Contains(name);

		// Not Unity's: the player holds or releases a key.
		public static void Hold(string key)
		{
			if (held.Add(key))
			{
				down.Add(key);
			}
		}

		public static void Release(string key)
		{
			if (held.Remove(key))
			{
				up.Add(key);
			}
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void Reset()
		{
			held.Clear();
			EndFrame();
		}
	}

	// Each frame here is one fixed step.
	public static class Time
	{
		public static float deltaTime => Player.step;

		public static float fixedDeltaTime => Player.step;
	}

	public static class Application
	{
		// False once the game has quit.
		public static bool isPlaying { get; internal set; } = true;

		public static void Quit() => isPlaying = false;
	}

	// The player log, on stderr.
	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);

		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

		public static void LogException(Exception exception) =>
			Console.Error.WriteLine($"{exception.GetType().Name}: {exception.Message} {exception.StackTrace?.Split('\n')[0].Trim()}");
	}
}
