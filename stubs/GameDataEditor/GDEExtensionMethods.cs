// Stand-in for Game Data Editor's GDEExtensionMethods: typed reads of one field of a loaded item,
// used by the generated GDE*Data classes. A missing field leaves the value at its default.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameDataEditor
{
	public static class GDEExtensionMethods
	{
		public static bool TryGetString(this Dictionary<string, object> dict, string key, out string value)
		{
			object raw;
			value = null;
			if (dict == null || !dict.TryGetValue(key, out raw) || raw == null) return false;
			value = Convert.ToString(raw, CultureInfo.InvariantCulture);
			return true;
		}

		public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int value)
		{
			object raw;
			value = 0;
			if (dict == null || !dict.TryGetValue(key, out raw) || raw == null) return false;
			value = Convert.ToInt32(raw, CultureInfo.InvariantCulture);
			return true;
		}

		public static bool TryGetFloat(this Dictionary<string, object> dict, string key, out float value)
		{
			object raw;
			value = 0f;
			if (dict == null || !dict.TryGetValue(key, out raw) || raw == null) return false;
			value = Convert.ToSingle(raw, CultureInfo.InvariantCulture);
			return true;
		}

		public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool value)
		{
			object raw;
			value = false;
			if (dict == null || !dict.TryGetValue(key, out raw) || raw == null) return false;
			value = Convert.ToBoolean(raw, CultureInfo.InvariantCulture);
			return true;
		}
	}
}
