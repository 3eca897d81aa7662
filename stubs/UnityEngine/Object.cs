// The stand-in for the Unity engine: objects, components and their messages, with no rendering.
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		internal virtual bool dead => destroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.dead, bNull = b is null || b.dead;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => other is Object o && this == o;

		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Only GameObject originals work here, and Awake waits for a frame to settle. Unity also
		/// clones components and runs Awake during Instantiate.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject clone = ((GameObject)(Object)original).Clone();
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return (T)(Object)clone;
		}

		public static void Destroy(Object obj, float t = 0f) => Player.destroys.Add((obj, Player.time + t));

		/// <summary>
		/// Only a GameObject argument works here. Unity also takes a component and keeps its whole
		/// GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).scene = SceneManager.dontDestroyOnLoad;

		public static T[] FindObjectsOfType<T>() where T : Object =>
			GameObject.all.Cast<Object>().Concat(GameObject.all.SelectMany(g => g.components)).OfType<T>().ToArray();
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		internal override bool dead => gameObject.dead;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);

		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);

		internal Component CloneFor(GameObject owner)
		{
			var clone = (Component)MemberwiseClone();
			clone.gameObject = owner;
			return clone;
		}
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine) => Player.Resume(this, routine);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
	}

	public class GameObject : Object
	{
		// The live objects: those of the loaded scenes and those DontDestroyOnLoad keeps.
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public string tag = "Untagged";

		public Transform transform { get; private set; }

		public Scene scene { get; internal set; }

		public GameObject(string name) : this(name, true) { }

		GameObject(string name, bool live)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			if (live)
			{
				scene = SceneManager.building ?? SceneManager.GetActiveScene();
				all.Add(this);
			}
		}

		// Not Unity's: a prefab, which belongs to no scene and is not live.
		public static GameObject Prefab(string name) => new GameObject(name, false);

		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name);

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake waits here for the next settle. Unity calls Awake on an active object's new
			// component inside AddComponent.
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public bool CompareTag(string tag) => this.tag == tag;

		public void SendMessage(string methodName) => Send(methodName, false, null, SendMessageOptions.RequireReceiver);

		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			Send(methodName, true, value, options);

		void Send(string methodName, bool hasValue, object value, SendMessageOptions options)
		{
			bool taken = false;
			foreach (Component component in components.ToArray())
			{
				taken |= Player.Call(component, methodName, hasValue, value);
			}
			if (!taken && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError($"SendMessage {methodName} has no receiver!");
			}
		}

		internal GameObject Clone()
		{
			var clone = new GameObject(name + "(Clone)") { tag = tag };
			clone.components.Clear();
			clone.components.AddRange(components.Select(c => c.CloneFor(clone)));
			clone.transform = clone.GetComponent<Transform>();
			return clone;
		}
	}
}
