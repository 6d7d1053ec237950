// Stand-in for the Unity engine: time, input, scenes, 2D physics parts, animation and the inspector
// attributes, written from the game's calls. Physics is plain: boxes, no rotation, no blocking.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)(Engine.frameCount * (double)Engine.FrameLength); } }
		/// <summary>
		/// Every frame lasts exactly Engine.FrameLength, whereas in Unity deltaTime is the real
		/// time the last frame took.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameLength; } }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Engine.mousePosition; } }

		public static float GetAxisRaw(string axisName)
		{
			if (!Engine.axes.TryGetValue(axisName, out float value)) throw new ArgumentException("Input axis " + axisName + " is not set up");
			return value;
		}
	}

	public static class Screen
	{
		public static int width { get { return Engine.screenWidth; } }
		public static int height { get { return Engine.screenHeight; } }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";

		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(Engine.dataPath); return Engine.dataPath; }
		}

		/// <summary>Loads at the end of the current frame, or at once between frames.</summary>
		public static void LoadLevel(int index) { Engine.RequestLevel(index); }

		public static void Quit() { Engine.quitRequested = true; }
	}

	public class Rigidbody2D : Component
	{
		public float mass = 1f;
		public float drag;
		public Vector2 velocity;
		private Vector2 force;

		public void AddForce(Vector2 f) { force += f; }

		internal void Step(float dt)
		{
			velocity += force / mass * dt;
			force = Vector2.zero;
			velocity *= 1f / (1f + dt * drag);
			transform.position += (Vector3)(velocity * dt);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		/// <summary>The body on this object or its nearest parent.</summary>
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null) return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal bool Overlaps(BoxCollider2D other)
		{
			Vector2 a = (Vector2)transform.position + offset, b = (Vector2)other.transform.position + other.offset;
			return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
		}
	}

	public class Collision2D
	{
		internal Collision2D(Collider2D collider) { this.collider = collider; }
		/// <summary>The other object's collider.</summary>
		public Collider2D collider { get; }
	}

	public class Animator : Behaviour
	{
		private Dictionary<string, bool> bools;
		/// <summary>
		/// Any name is stored and read back, whereas Unity's Animator knows only the parameters its
		/// controller defines and warns about any others.
		/// </summary>
		public void SetBool(string name, bool value) { (bools ??= new Dictionary<string, bool>())[name] = value; }
		public bool GetBool(string name) { return bools != null && bools.TryGetValue(name, out bool v) && v; }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TextAreaAttribute : Attribute
	{
		public TextAreaAttribute(int minLines, int maxLines) { }
	}
}
