// Stand-in for Unity's UnityEngine.PlayerPrefs: keys kept in one JSON file, PlayerPrefs.json under
// Application.persistentDataPath (re-read whenever that path changes); written on every change and on Save().
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private class Store
		{
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
		}

		private static Store s_store;
		private static string s_path;

		private static string filePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		private static Store store
		{
			get
			{
				string path = filePath;
				if (s_store == null || s_path != path)
				{
					s_path = path;
					s_store = null;
					if (File.Exists(path))
					{
						try { s_store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)); }
						catch (JsonException e) { Debug.LogError("PlayerPrefs: unreadable " + path + ": " + e.Message); }
					}
					if (s_store == null) s_store = new Store();
				}
				return s_store;
			}
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return store.strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static void SetString(string key, string value)
		{
			Store s = store;
			s.ints.Remove(key);
			s.floats.Remove(key);
			s.strings[key] = value ?? "";
			Save();
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return store.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static void SetInt(string key, int value)
		{
			Store s = store;
			s.strings.Remove(key);
			s.floats.Remove(key);
			s.ints[key] = value;
			Save();
		}

		public static float GetFloat(string key, float defaultValue)
		{
			float value;
			return store.floats.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static void SetFloat(string key, float value)
		{
			Store s = store;
			s.strings.Remove(key);
			s.ints.Remove(key);
			s.floats[key] = value;
			Save();
		}

		public static bool HasKey(string key)
		{
			Store s = store;
			return s.strings.ContainsKey(key) || s.ints.ContainsKey(key) || s.floats.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Store s = store;
			s.strings.Remove(key);
			s.ints.Remove(key);
			s.floats.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Store s = store;
			s.strings.Clear();
			s.ints.Clear();
			s.floats.Clear();
			Save();
		}

		/// <summary>Stand-in only (Engine.reset): forget the loaded keys so the file is read again.</summary>
		internal static void forget() { s_store = null; }

		public static void Save()
		{
			Store s = store;
			Directory.CreateDirectory(Path.GetDirectoryName(s_path));
			File.WriteAllText(s_path, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
