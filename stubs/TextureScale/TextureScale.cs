// Stand-in for the Unify wiki's TextureScale script: resizes a Texture2D in place, keeping its picture
// (nearest-pixel with Point, interpolated with Bilinear).
using UnityEngine;

public class TextureScale
{
	public static void Point(Texture2D tex, int newWidth, int newHeight)
	{
		scale(tex, newWidth, newHeight, false);
	}

	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		scale(tex, newWidth, newHeight, true);
	}

	private static void scale(Texture2D tex, int newWidth, int newHeight, bool bilinear)
	{
		int width = tex.width;
		int height = tex.height;
		Color[] source = tex.GetPixels();
		Color[] result = new Color[newWidth * newHeight];
		float ratioX = (float)width / newWidth;
		float ratioY = (float)height / newHeight;
		for (int y = 0; y < newHeight; y++)
		{
			for (int x = 0; x < newWidth; x++)
			{
				Color color;
				if (bilinear)
				{
					// Sample at the new pixel's centre, between the four nearest old pixel centres.
					float sx = System.Math.Clamp((x + 0.5f) * ratioX - 0.5f, 0f, width - 1);
					float sy = System.Math.Clamp((y + 0.5f) * ratioY - 0.5f, 0f, height - 1);
					int x0 = (int)sx, y0 = (int)sy;
					int x1 = System.Math.Min(x0 + 1, width - 1), y1 = System.Math.Min(y0 + 1, height - 1);
					float tx = sx - x0, ty = sy - y0;
					Color bottom = Color.Lerp(source[y0 * width + x0], source[y0 * width + x1], tx);
					Color top = Color.Lerp(source[y1 * width + x0], source[y1 * width + x1], tx);
					color = Color.Lerp(bottom, top, ty);
				}
				else
				{
					int sx = System.Math.Min((int)(x * ratioX), width - 1);
					int sy = System.Math.Min((int)(y * ratioY), height - 1);
					color = source[sy * width + sx];
				}
				result[y * newWidth + x] = color;
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(result);
		tex.Apply();
	}
}
