// Stand-in for the Unity engine: the UI components and events that the game's scripts use; not Unity's code.
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls;

		public void AddListener(UnityAction call)
		{
			calls += call;
		}

		// a click, as the engine's input makes one
		public void Invoke()
		{
			if(calls != null)
				calls();
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);

		public RectTransform rectTransform
		{
			get
			{
				return (RectTransform)transform;
			}
		}
	}

	public class Text : Component
	{
		public string text;
	}

	/// <summary>
	/// onClick has no setter in this stub, while Unity's Button lets the event be replaced
	/// </summary>
	public class Button : Component
	{
		// a property, so that a copied button gets listeners of its own
		public UnityEvent onClick { get; } = new UnityEvent();
	}
}
