// Stand-in for Game Data Editor's IGDEData: the base of every generated GDE*Data class. It holds the
// item key; the key constructor fills the fields from the item GDEDataManager loaded.
using System.Collections.Generic;

namespace GameDataEditor
{
	public abstract class IGDEData
	{
		protected string _key;

		public string Key { get { return _key; } }

		protected IGDEData()
		{
		}

		/// <summary>
		/// Reads the item with this key; an unknown key leaves the fields at their defaults.
		/// </summary>
		protected IGDEData(string key)
		{
			_key = key;
			Dictionary<string, object> data;
			if (GDEDataManager.Get(key, out data))
			{
				LoadFromDict(key, data);
			}
		}

		public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);

		/// <summary>
		/// A "prefab" field holds a Resources path; the prefab is loaded on first use.
		/// </summary>
		protected static UnityEngine.GameObject loadPrefab(ref UnityEngine.GameObject p_prefab, string p_path)
		{
			if (p_prefab == null && !string.IsNullOrEmpty(p_path))
			{
				p_prefab = UnityEngine.Resources.Load<UnityEngine.GameObject>(p_path);
			}
			return p_prefab;
		}
	}
}
