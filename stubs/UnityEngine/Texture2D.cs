// Stand-in for Unity's UnityEngine.Texture2D: a picture kept as pixels in memory (row 0 is the bottom, as in
// Unity); coordinates outside the picture wrap around (Unity's default Repeat wrap mode). Nothing is uploaded.
using System;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private int m_width;
		private int m_height;
		private Color[] m_pixels;

		/// <summary>Blank placeholder art (made by the engine stand-in): one clear pixel.</summary>
		private Texture2D() : this(1, 1)
		{
		}

		public Texture2D(int width, int height)
		{
			if (width <= 0 || height <= 0) throw new ArgumentException("Texture2D size must be positive");
			m_width = width;
			m_height = height;
			m_pixels = new Color[width * height];
		}

		public override int width { get { return m_width; } }
		public override int height { get { return m_height; } }

		private int index(int x, int y)
		{
			x %= m_width;
			if (x < 0) x += m_width;
			y %= m_height;
			if (y < 0) y += m_height;
			return y * m_width + x;
		}

		public Color GetPixel(int x, int y)
		{
			return m_pixels[index(x, y)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			m_pixels[index(x, y)] = color;
		}

		public Color[] GetPixels()
		{
			return (Color[])m_pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != m_pixels.Length) throw new ArgumentException("SetPixels needs width * height colours");
			Array.Copy(colors, m_pixels, m_pixels.Length);
		}

		/// <summary>Changes the size; as in Unity, the old pixels are not kept (the picture becomes clear).</summary>
		public bool Resize(int width, int height)
		{
			if (width <= 0 || height <= 0) return false;
			m_width = width;
			m_height = height;
			m_pixels = new Color[width * height];
			return true;
		}

		/// <summary>Uploads to the graphics card in Unity; here the pixels are already the picture.</summary>
		public void Apply()
		{
		}

		/// <summary>Decodes PNG/JPG data into this texture, resizing it to the picture. False if the data is no picture.</summary>
		internal bool loadImage(byte[] p_data)
		{
			StbImageSharp.ImageResult image;
			try
			{
				image = StbImageSharp.ImageResult.FromMemory(p_data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			if (image == null || image.Width <= 0 || image.Height <= 0) return false;
			Resize(image.Width, image.Height);
			byte[] data = image.Data;
			for (int y = 0; y < m_height; y++)
			{
				// Image rows come top first; Unity's row 0 is the bottom.
				int row = (m_height - 1 - y) * m_width * 4;
				for (int x = 0; x < m_width; x++)
				{
					int i = row + x * 4;
					m_pixels[y * m_width + x] = new Color(data[i] / 255f, data[i + 1] / 255f, data[i + 2] / 255f, data[i + 3] / 255f);
				}
			}
			return true;
		}
	}
}
