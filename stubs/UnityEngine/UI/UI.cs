// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// images, texts whose box holds a set number of characters, buttons with their click events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		/// <summary>Text layout is worked out when it is read, so the canvases are always up to date.</summary>
		public static void ForceUpdateCanvases() { }
	}

	public class TextGenerator
	{
		private readonly UI.Text text;
		internal TextGenerator(UI.Text text) { this.text = text; }
		/// <summary>How many characters of the text fit the box.</summary>
		public int characterCountVisible { get { return Math.Min(text.text.Length, text.boxCharacters); } }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
		/// <summary>Set by whoever builds the canvas: how many characters the box shows.</summary>
		public int boxCharacters = int.MaxValue;
		public TextGenerator cachedTextGenerator { get { return new TextGenerator(this); } }
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	internal sealed class PersistentCall
	{
		internal readonly Object target;
		internal readonly string method;
		internal readonly object[] args;
		internal PersistentCall(Object target, string method, object[] args) { this.target = target; this.method = method; this.args = args; }
	}

	/// <summary>Persistent calls (saved with the object, set by the host) run first, then added listeners.</summary>
	public class UnityEvent
	{
		internal List<PersistentCall> persistent = new List<PersistentCall>();
		private List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			foreach (PersistentCall call in persistent.ToArray())
				if (call.target) Engine.Send(call.target, call.method, call.args);
			foreach (UnityAction call in listeners.ToArray()) call();
		}

		internal UnityEvent Copy(Dictionary<Object, Object> map)
		{
			UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
			copy.persistent = persistent.Select(c => new PersistentCall(map.TryGetValue(c.target, out Object t) ? t : c.target, c.method, c.args)).ToList();
			return copy;
		}
	}
}
