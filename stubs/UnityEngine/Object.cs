// Stand-in for the Unity engine: objects, components and the transform hierarchy, written from the
// game's calls. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName = "";

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }

		private static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		/// <summary>Takes effect at the end of the current frame or host call.</summary>
		public static void Destroy(Object o) { Engine.Destroy(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			// This marks the topmost ancestor as persistent, while Unity keeps only root objects
			// and warns when given a child.
			Engine.Root(g).persistent = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			// Only GameObjects can be cloned here, and a component fails the cast; Unity would
			// clone the component's whole object and return the copy of that component.
			return (T)(Object)Engine.Clone((GameObject)(Object)original);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, persistent, prefab;
		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.Register(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Engine.Activate(this);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Engine.SerializedDefaults(c);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }

		/// <summary>This object and its active descendants, depth first.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			return Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}

		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.Live().FirstOrDefault(g => g.tag == tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		internal override string GetName() { return gameObject.name; }
		internal override void SetName(string value) { gameObject.name = value; }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		private bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				bool was = on;
				on = value;
				if (!was && value && this is MonoBehaviour m && gameObject.activeInHierarchy) Engine.Wake(m);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
	}

	/// <summary>position is world, localPosition relative to the parent; children move with it.</summary>
	public class Transform : Component
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }

		public Vector3 position
		{
			// World position is the parent's position plus localPosition, with no rotation or
			// scale, unlike Unity's Transform.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Keeps the world position, as Unity's parent setter does.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
			}
		}
	}
}
