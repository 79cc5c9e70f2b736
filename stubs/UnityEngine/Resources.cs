// Stand-in for Unity's UnityEngine.Resources: text assets are read from Resources/<path>.json|.txt beside the
// program; a GameObject path gives a blank placeholder prefab (kept out of the live scene) named after the last
// part of the path and carrying the component class of that name when one exists; LoadAll finds nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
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

		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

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
				string baseName = Path.Combine(AppContext.BaseDirectory, "Resources", p_path);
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
				GameObject prefab;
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

		private static Type findComponentType(string p_name)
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
					if (t == null || t.Name != p_name || t.IsAbstract || t.IsGenericTypeDefinition) continue;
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
