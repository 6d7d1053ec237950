// Stand-in for the Unity engine: cameras, textures and sprites. There is no real rendering: a camera
// fills its target with its background colour; textures hold real RGBA pixels and PNG goes through
// StbImageWriteSharp and StbImageSharp.
using System;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		/// <summary>RGBA, four bytes a pixel, the bottom row first.</summary>
		internal byte[] pixels;

		protected void Resize(int w, int h)
		{
			width = w;
			height = h;
			pixels = new byte[w * h * 4];
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { Resize(width, height); }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { Resize(width, height); }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { Resize(width, height); }

		/// <summary>Copies a rect of RenderTexture.active, which must lie inside it, to (destX, destY).</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			RenderTexture from = RenderTexture.active ?? throw new InvalidOperationException("ReadPixels needs an active render texture");
			int x = (int)source.x, y = (int)source.y, w = (int)source.width, h = (int)source.height;
			if (x < 0 || y < 0 || x + w > from.width || y + h > from.height || destX + w > width || destY + h > height)
				throw new ArgumentException("ReadPixels: the rect lies outside the render texture or the texture");
			for (int row = 0; row < h; row++)
				Array.Copy(from.pixels, ((y + row) * from.width + x) * 4, pixels, ((destY + row) * width + destX) * 4, w * 4);
		}

		/// <summary>Uploads to the graphics card in Unity; there is none here, the pixels are already set.</summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			using (MemoryStream png = new MemoryStream())
			{
				new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
				return png.ToArray();
			}
		}

		/// <summary>Replaces the pixels with the PNG's and takes its size.</summary>
		public bool LoadImage(byte[] data)
		{
			ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			width = image.Width;
			height = image.Height;
			pixels = image.Data;
			return true;
		}
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
				throw new ArgumentException("Sprite.Create: the rect lies outside the texture");
			return new Sprite();
		}
	}

	/// <summary>An orthographic camera looking along +z.</summary>
	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		private float aspect
		{
			get { return targetTexture != null ? (float)targetTexture.width / targetTexture.height : (float)Screen.width / Screen.height; }
		}

		/// <summary>Fills the target texture with the background colour.</summary>
		public void Render()
		{
			if (targetTexture == null) return;
			byte[] rgba = { Byte(backgroundColor.r), Byte(backgroundColor.g), Byte(backgroundColor.b), Byte(backgroundColor.a) };
			for (int i = 0; i < targetTexture.pixels.Length; i++) targetTexture.pixels[i] = rgba[i % 4];
		}

		private static byte Byte(float f) { return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255); }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize * 2, w = h * aspect;
			return new Vector3((p.x - c.x) / w + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			float h = orthographicSize * 2, w = h * aspect;
			return new Vector3(c.x + (v.x - 0.5f) * w, c.y + (v.y - 0.5f) * h, c.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}
	}
}
