// Stand-in for Unity's UnityEngine.Resources: text assets are read from Resources/<path>.json|.txt beside the
// program. A GameObject path with a prefab file, Resources/<path>.json, gives that prefab (kept out of
// the live scene); any other gives a blank placeholder prefab named after the last part of the path and
// carrying the component class of that name when one exists. LoadAll gives the prefab files of a folder.
//
// A prefab file is one object: {"components": [...], "children": [...], "position": [x, y], "scale": [x, y],
// "active": false}; the root is named after the file, a child by its "name". A component is
// {"type": "ClassName", "member": value, ...}: fields (public or not) or settable properties, by name. Values:
// numbers, booleans, strings, enum names ("PLAYER, ENEMY" for flags), [x, y(, z)] for vectors, arrays for
// lists, objects for [Serializable] classes; for a GameObject or component member, "/A/B" names part B under
// part A of this prefab ("/" the root) and any other string a Resources path. What a file leaves null is
// filled as a blank placeholder would be.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
		private const string PrefabExtension = ".json";
		private static readonly string s_folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		private static readonly Dictionary<string, Type> s_componentTypes = new Dictionary<string, Type>();

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object found;
			if (s_loaded.TryGetValue(key, out found) && found) return found;
			found = create(path, systemTypeInstance);
			if (!Object.isNull(found)) s_loaded[key] = found;
			return found;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			string folder = Path.Combine(s_folder, path);
			if (!Directory.Exists(folder)) return found.ToArray();
			List<string> files = new List<string>(Directory.GetFiles(folder, "*" + PrefabExtension));
			files.Sort(StringComparer.Ordinal);
			foreach (string file in files)
			{
				T asset = Load<T>(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(file));
				if (!Object.isNull(asset)) found.Add(asset);
			}
			return found.ToArray();
		}

		/// <summary>Stand-in only (a pool finds its prefab by name): the path of the prefab file of that name
		/// under Prefabs/, else the name itself.</summary>
		internal static string pathOfPrefab(string p_name)
		{
			string prefabs = Path.Combine(s_folder, "Prefabs");
			if (Directory.Exists(prefabs))
			{
				foreach (string file in Directory.GetFiles(prefabs, p_name + PrefabExtension, SearchOption.AllDirectories))
				{
					string relative = Path.GetRelativePath(s_folder, file).Replace('\\', '/');
					return relative.Substring(0, relative.Length - PrefabExtension.Length);
				}
			}
			return p_name;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.finish();
			return op;
		}

		internal static void reset() { s_loaded.Clear(); }

		private static Object create(string p_path, Type p_type)
		{
			string shortName = p_path.Substring(p_path.LastIndexOf('/') + 1);
			if (p_type == typeof(TextAsset))
			{
				string baseName = Path.Combine(s_folder, p_path);
				foreach (string ext in new[] { ".json", ".txt", ".bytes", "" })
				{
					if (!File.Exists(baseName + ext)) continue;
					TextAsset asset = new TextAsset(File.ReadAllText(baseName + ext));
					asset.name = shortName;
					return asset;
				}
				return null;
			}
			if (p_type == typeof(GameObject) || p_type == typeof(Object) || typeof(Component).IsAssignableFrom(p_type))
			{
				string file = Path.Combine(s_folder, p_path + PrefabExtension);
				GameObject prefab;
				if (File.Exists(file))
				{
					prefab = PrefabFile.build(shortName, File.ReadAllText(file));
					return typeof(Component).IsAssignableFrom(p_type) ? (Object)prefab.GetComponent(p_type) : prefab;
				}
				bool previous = Engine.s_assetMode;
				Engine.s_assetMode = true;
				try
				{
					prefab = new GameObject(shortName);
					Type component = findComponentType(shortName);
					if (component != null) prefab.AddComponent(component);
				}
				finally { Engine.s_assetMode = previous; }
				if (typeof(Component).IsAssignableFrom(p_type)) return prefab.GetComponent(p_type);
				return prefab;
			}
			if (p_type.IsAbstract || !typeof(Object).IsAssignableFrom(p_type)) return null;
			try
			{
				Object blank = (Object)Activator.CreateInstance(p_type, true);
				blank.name = shortName;
				return blank;
			}
			catch (Exception) { return null; }
		}

		internal static Type findComponentType(string p_name)
		{
			Type found;
			if (s_componentTypes.TryGetValue(p_name, out found)) return found;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = assembly.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || (t.Name != p_name && t.FullName != p_name) || t.IsAbstract || t.IsGenericTypeDefinition) continue;
					if (!typeof(Component).IsAssignableFrom(t)) continue;
					found = t;
					break;
				}
				if (found != null) break;
			}
			s_componentTypes[p_name] = found;
			return found;
		}
	}
}
