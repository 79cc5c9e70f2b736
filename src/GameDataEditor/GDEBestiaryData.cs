using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    /// <summary>
    /// One item of the "Bestiary" schema of the game data (gde_data), read-only. The prefab
    /// field holds a Resources path, loaded on first use.
    /// </summary>
    public class GDEBestiaryData : IGDEData
    {
        private string m_name;
        public string name { get { return m_name; } }
        private string m_prefabPath;
        private GameObject m_prefab;
        public GameObject prefab { get { return loadPrefab(ref m_prefab, m_prefabPath); } }

        public GDEBestiaryData()
        {
        }

        public GDEBestiaryData(string key) : base(key)
        {
        }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            dict.TryGetString("name", out m_name);
            dict.TryGetString("prefab", out m_prefabPath);
        }
    }
}
