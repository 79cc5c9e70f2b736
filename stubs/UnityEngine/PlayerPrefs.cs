// Stand-in for Unity's UnityEngine.PlayerPrefs: string keys kept in one JSON file, PlayerPrefs.json under
// Application.persistentDataPath (re-read whenever that path changes); written on every change and on Save().
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> s_store;
		private static string s_path;

		private static string filePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		private static Dictionary<string, string> store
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
						try { s_store = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)); }
						catch (JsonException e) { Debug.LogError("PlayerPrefs: unreadable " + path + ": " + e.Message); }
					}
					if (s_store == null) s_store = new Dictionary<string, string>();
				}
				return s_store;
			}
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return store.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			store[key] = value ?? "";
			Save();
		}

		/// <summary>Stand-in only (Engine.reset): forget the loaded keys so the file is read again.</summary>
		internal static void forget() { s_store = null; }

		public static void Save()
		{
			Dictionary<string, string> keys = store;
			Directory.CreateDirectory(Path.GetDirectoryName(s_path));
			File.WriteAllText(s_path, JsonSerializer.Serialize(keys, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
