// The stand-in for the Unity engine: the UI components and events that the scripts use.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// A plain field: setting it neither clamps nor fires onValueChanged, unlike Unity's
	/// Slider.value setter.
	/// </summary>
	public class Text : Component
	{
		public string text = "";
		public Color color = new Color(0.2f, 0.2f, 0.2f);
	}

	public class Image : Component
	{
		public Color color = new Color(1, 1, 1);
	}

	public class Slider : Component
	{
		public float value;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
	}

	public class Button : Component
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		UnityAction calls;

		public void AddListener(UnityAction call) => calls += call;

		public void Invoke() => calls?.Invoke();
	}

	public class UnityEvent<T0>
	{
		UnityAction<T0> calls;

		public void AddListener(UnityAction<T0> call) => calls += call;

		public void Invoke(T0 arg0) => calls?.Invoke(arg0);
	}
}
