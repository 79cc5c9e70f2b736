using System.Globalization;
using UnityEngine;

public static class ColorUtils
{
	/// <summary>
	/// Reads an HTML hex colour: "#rrggbb" or "#rrggbbaa" (the "#" is optional). Anything that is
	/// not hex gives white with a warning.
	/// </summary>
	public static Color ToColor(this string p_hex)
	{
		string hex = p_hex == null ? string.Empty : p_hex.Trim().TrimStart('#');
		uint value;
		if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
		{
			Debug.LogWarningFormat("Not a hex colour: {0}", p_hex);
			return Color.white;
		}

		if (hex.Length == 6)
		{
			value = (value << 8) | 0xff;
		}

		return new Color(((value >> 24) & 0xff) / 255f, ((value >> 16) & 0xff) / 255f, ((value >> 8) & 0xff) / 255f, (value & 0xff) / 255f);
	}
}
