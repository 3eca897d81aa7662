// The stand-in for the Unity engine: the built-in components that the scripts use. Bodies move by
// their velocity; there is no gravity, collision detection, picture or sound.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;

		// Mass 1: a force acts for one fixed step, an impulse at once.
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (!isKinematic)
			{
				velocity += mode == ForceMode2D.Impulse ? force : force * Player.step;
			}
		}
	}

	public class Collider2D : Component { }

	public class Collision2D
	{
		public GameObject gameObject { get; }

		public Collision2D(GameObject gameObject) => this.gameObject = gameObject;
	}

	public class Animator : Component
	{
		readonly Dictionary<string, (float seconds, string message)> events = new Dictionary<string, (float, string)>();
		float entered;
		bool sent;

		public string state { get; private set; }

		// Playing the state already playing doesn't restart it.
		public void Play(string stateName)
		{
			if (stateName != state)
			{
				state = stateName;
				entered = Player.time;
				sent = false;
			}
		}

		// Not Unity's: a clip event, sent to this object once the state has played for so long.
		public void AddEvent(string stateName, float seconds, string message) => events[stateName] = (seconds, message);

		internal void Tick()
		{
			if (!sent && state != null && events.TryGetValue(state, out var e) && Player.time - entered >= e.seconds - 0.001f)
			{
				sent = true;
				SendMessage(e.message);
			}
		}
	}

	public class Camera : Component
	{
		public float orthographicSize = 5f;
	}

	public class SpriteRenderer : Component
	{
		public Color color = new Color(1, 1, 1);
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) => this.name = name;
	}

	public class AudioSource : Component
	{
		public float volume = 1f;
		public float pitch = 1f;
		public AudioClip clip;

		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = clip != null;

		public void Stop() => isPlaying = false;

		public void PlayOneShot(AudioClip clip) { }
	}
}
