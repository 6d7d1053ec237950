// Stand-in for the Unity engine: the host side. The host program and the tests play the engine's and the
// editor's part through these calls: scenes, prefabs, serialized fields, frames, input and the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each Frame runs FixedUpdate and Update exactly once with this step; in Unity,
		/// FixedUpdate runs zero or more times a frame, as the fixed timestep and the frame time
		/// require.
		/// </summary>
		public const float FrameLength = 0.02f;
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Object> doomed = new List<Object>();
		private static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
		private static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		private static List<GameObject> built;
		private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		private static int busy, pendingLevel = -1;

		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static int frameCount { get; private set; }
		public static bool quitRequested { get; internal set; }
		public static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
		public static Vector3 mousePosition;
		public static int screenWidth = 640, screenHeight = 360;

		/// <summary>Destroys every object, prefabs included, and forgets scenes, time and input.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			doomed.Clear();
			toStart.Clear();
			scenes.Clear();
			touching.Clear();
			frameCount = 0;
			pendingLevel = -1;
			quitRequested = false;
			mousePosition = Vector3.zero;
			RenderTexture.active = null;
			foreach (string axis in new[] { "Horizontal", "Vertical", "Fire1", "Cancel" }) axes[axis] = 0;
		}

		public static void AddScene(int number, string name, Action build) { scenes[number] = new KeyValuePair<string, Action>(name, build); }

		public static void SetAxis(string axis, float value)
		{
			if (!axes.ContainsKey(axis)) throw new ArgumentException("Input axis " + axis + " is not set up");
			axes[axis] = value;
		}

		/// <summary>Objects made inside build all exist before the first of their Awake calls runs.</summary>
		public static void Build(Action build)
		{
			Call(() =>
			{
				List<GameObject> outer = built;
				built = new List<GameObject>();
				try { build(); }
				finally
				{
					List<GameObject> mine = built;
					built = outer;
					if (outer != null) outer.AddRange(mine);
					else foreach (GameObject g in mine) if (!g.destroyed && !Root(g).prefab && g.activeInHierarchy) Wake(g);
				}
			});
		}

		/// <summary>Marks an object made inside Build as a prefab: outside every scene, never woken or found.</summary>
		public static GameObject Prefab(GameObject g) { g.prefab = true; return g; }

		/// <summary>Sets a serialized field, private ones too, as the inspector does.</summary>
		public static void Set(object target, string field, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, Fields);
				if (f != null) { f.SetValue(target, value); return; }
			}
			throw new MissingFieldException(target.GetType().Name, field);
		}

		/// <summary>A listener saved with the event, as the inspector adds it: cloned with its target.</summary>
		public static void Listen(UnityEvent e, Object target, string method, params object[] args) { e.persistent.Add(new PersistentCall(target, method, args)); }

		/// <summary>Runs a host action between frames; what it destroys goes at its end.</summary>
		public static void Call(Action action)
		{
			busy++;
			try { action(); }
			finally { busy--; }
			if (busy == 0) FlushDestroyed();
		}

		/// <summary>One frame: Start, FixedUpdate, the physics step, Update, then destruction and level loads.</summary>
		public static void Frame()
		{
			LoadPendingLevel();
			Call(() =>
			{
				frameCount++;
				MonoBehaviour[] starting = toStart.ToArray();
				toStart.Clear();
				foreach (MonoBehaviour m in starting)
				{
					if (!m.destroyed && !m.started && m.enabled && m.gameObject.activeInHierarchy) { m.started = true; Send(m, "Start"); }
				}
				Each("FixedUpdate");
				Physics2D.Step(FrameLength);
				Each("Update");
			});
			LoadPendingLevel();
		}

		internal static void RequestLevel(int level)
		{
			if (!scenes.ContainsKey(level)) throw new ArgumentException("Scene " + level + " is not in the build");
			pendingLevel = level;
			if (busy == 0) LoadPendingLevel();
		}

		private static void LoadPendingLevel()
		{
			if (pendingLevel < 0) return;
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null && !g.persistent && !g.prefab) DestroyNow(g);
			Application.loadedLevel = level;
			Application.loadedLevelName = scenes[level].Key;
			Build(scenes[level].Value);
		}

		internal static void Register(GameObject g)
		{
			objects.Add(g);
			built?.Add(g);
		}

		internal static GameObject Root(GameObject g)
		{
			while (g.transform.parent != null) g = g.transform.parent.gameObject;
			return g;
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform child in g.transform.children.ToArray())
				foreach (GameObject d in Tree(child.gameObject)) yield return d;
		}

		/// <summary>Active objects of the loaded scenes, prefabs left out.</summary>
		internal static IEnumerable<GameObject> Live()
		{
			return objects.ToArray().Where(g => !g.destroyed && g.activeInHierarchy && !Root(g).prefab);
		}

		internal static void Added(Component c)
		{
			if (built == null && c is MonoBehaviour m && c.gameObject.activeInHierarchy && !Root(c.gameObject).prefab) Wake(m);
		}

		internal static void Activate(GameObject g)
		{
			if (built != null || Root(g).prefab) return;
			foreach (GameObject d in Tree(g)) if (d.activeInHierarchy) Wake(d);
		}

		private static void Wake(GameObject g)
		{
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray()) Wake(m);
		}

		/// <summary>Awake the first time the object is active, then OnEnable while enabled.</summary>
		internal static void Wake(MonoBehaviour m)
		{
			if (m.destroyed || !m.gameObject.activeInHierarchy) return;
			if (!m.awoken) { m.awoken = true; Send(m, "Awake"); }
			if (m.enabled && m.gameObject.activeInHierarchy)
			{
				Send(m, "OnEnable");
				if (!m.started && !toStart.Contains(m)) toStart.Add(m);
			}
		}

		private static void Each(string message)
		{
			foreach (GameObject g in Live().ToArray())
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
					if (!m.destroyed && m.started && m.enabled && g.activeInHierarchy) Send(m, message);
		}

		/// <summary>Sends a message to the scripts of an object, as the physics callbacks are sent.</summary>
		internal static void SendAll(GameObject g, string message, object arg)
		{
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
				if (!m.destroyed && g.activeInHierarchy) Send(m, message, arg);
		}

		private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Method(Type type, string name, int arguments)
		{
			if (!methods.TryGetValue((type, name, arguments), out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
					found = t.GetMethods(Fields).FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == arguments);
				methods[(type, name, arguments)] = found;
			}
			return found;
		}

		internal static void Send(object target, string message, params object[] args)
		{
			MethodInfo mi = Method(target.GetType(), message, args.Length);
			if (mi == null) return;
			// An exception thrown by a script method is rethrown with its own stack and ends the
			// frame or host call; Unity logs such exceptions and goes on calling the other
			// scripts.
			try { mi.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		/// <summary>An added script's serialized strings start as "" and its arrays empty, as the inspector gives.</summary>
		internal static void SerializedDefaults(Component c)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null) continue;
					if (f.FieldType == typeof(string)) f.SetValue(c, "");
					else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
		}

		/// <summary>
		/// Clones a hierarchy with every component's fields; references inside it point at the clones,
		/// others (sprites) stay. The clones wake when the copy is done.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> copies = new List<Component>();
			GameObject root = null;
			Build(() =>
			{
				root = CloneTree(original, null, map, copies);
				root.name = original.name + "(Clone)";
				foreach (Component c in copies)
					for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(Fields))
						{
							object v = f.GetValue(c);
							if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
							else if (v is UnityEvent e) f.SetValue(c, e.Copy(map));
						}
			});
			return root;
		}

		private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
		{
			GameObject g = new GameObject(original.name) { tag = original.tag, active = original.active };
			g.transform.parent = parent;
			// Of the transform, only the local position is taken from the original; Unity's
			// Instantiate copies rotation and scale as well.
			g.transform.localPosition = original.transform.localPosition;
			map[original] = g;
			map[original.transform] = g.transform;
			foreach (Component c in original.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component copy = (Component)c.ShallowCopy();
				copy.gameObject = g;
				if (copy is MonoBehaviour m) { m.awoken = false; m.started = false; }
				g.components.Add(copy);
				copies.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.children.ToArray()) CloneTree(child.gameObject, g.transform, map, copies);
			return g;
		}

		internal static void Destroy(Object o)
		{
			if (busy > 0) doomed.Add(o);
			else DestroyNow(o);
		}

		private static void FlushDestroyed()
		{
			while (doomed.Count > 0)
			{
				Object[] now = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in now) DestroyNow(o);
			}
		}

		private static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (GameObject d in Tree(g).Reverse())
				{
					foreach (Component c in d.components) c.destroyed = true;
					d.destroyed = true;
					objects.Remove(d);
				}
				g.transform.parent?.children.Remove(g.transform);
			}
			else
			{
				o.destroyed = true;
				(o as Component)?.gameObject.components.Remove((Component)o);
			}
		}

		internal static class Physics2D
		{
			/// <summary>
			/// Moves the bodies, then sends OnTriggerStay2D for each overlap with a trigger and
			/// OnCollisionEnter2D when two solid boxes first touch. Nothing blocks.
			/// </summary>
			internal static void Step(float dt)
			{
				foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Step(dt);
				BoxCollider2D[] boxes = Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.enabled).ToArray();
				HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
				for (int i = 0; i < boxes.Length; i++)
					for (int j = i + 1; j < boxes.Length; j++)
					{
						BoxCollider2D a = boxes[i], b = boxes[j];
						Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
						if ((ra == null && rb == null) || (ra != null && ra == rb) || !a.Overlaps(b)) continue;
						// Trigger overlaps get only OnTriggerStay2D, at every step, and solid
						// contacts get only OnCollisionEnter2D; Unity also sends OnTriggerEnter2D,
						// OnTriggerExit2D, OnCollisionStay2D and OnCollisionExit2D.
						if (a.isTrigger || b.isTrigger)
						{
							SendAll(a.gameObject, "OnTriggerStay2D", b);
							SendAll(b.gameObject, "OnTriggerStay2D", a);
						}
						else
						{
							now.Add((a, b));
							if (touching.Contains((a, b))) continue;
							SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
							SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
						}
					}
				touching = now;
			}
		}
	}
}
