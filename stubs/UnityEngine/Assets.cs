// Stand-in for UnityEngine's assets: textures, fonts, audio clips, materials and shaders are blank
// placeholders that keep their name, size and settings. Not Unity.
using System;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5, DXT1 = 10 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
		}
		/// <summary>A blank placeholder picture of the given size, for Host's scene builders.</summary>
		public static Texture2D Blank(string name, int width = 64, int height = 64) { return new Texture2D(width, height) { name = name }; }

		public void SetPixel(int x, int y, Color c) { Pixels()[Index(x, y)] = c; }
		public void Apply() { }
		Color[] Pixels() { return pixels ?? (pixels = new Color[Math.Max(1, width * height)]); }
		int Index(int x, int y) { return Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1); }

		/// <summary>Reads the picture's size from PNG or JPEG bytes; false when they are neither.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ImageSize(data, out w, out h)) { width = height = 8; return false; }
			width = w; height = h; pixels = null;
			return true;
		}

		internal static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24) return false;
			if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
				h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
				return true;
			}
			if (d[0] == 0xFF && d[1] == 0xD8)
				for (int i = 2; i + 9 < d.Length;)
				{
					if (d[i] != 0xFF) { i++; continue; }
					int marker = d[i + 1], len = d[i + 2] << 8 | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = d[i + 5] << 8 | d[i + 6]; w = d[i + 7] << 8 | d[i + 8];
						return true;
					}
					i += 2 + len;
				}
			return false;
		}
	}

	public class Font : Object { }
	public class Shader : Object { }

	public class AudioClip : Object
	{
		public float length = 1f;
		/// <summary>A silent placeholder clip, for Host's scene builders.</summary>
		public static AudioClip Blank(string name, float length = 1f) { return new AudioClip { name = name, length = length }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
	}
}
