/*
 * Holds one flashlight's catalogue values from a string-keyed dictionary. LoadFromDict fills the
 * private fields, and getter-only properties expose them. The prefab is the exception: it is read
 * as a path and turned into a GameObject by loadPrefab when the property is read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    /// <summary>
    /// One item of the "Flashlight" schema of the game data (gde_data), read-only. The prefab
    /// field holds a Resources path, loaded on first use.
    /// </summary>
    public class GDEFlashlightData : IGDEData
    {
        private string m_name;
        public string name { get { return m_name; } }
        private string m_rarity;
        public string rarity { get { return m_rarity; } }
        /// <summary>
        /// FlashlightPage shows this as the shop price, formatted with "N0" digit grouping; for
        /// example, 12000 appears as 12,000 in an English culture.
        /// </summary>
        private int m_cost;
        public int cost { get { return m_cost; } }
        private bool m_active;
        public bool active { get { return m_active; } }
        private string m_flashlightType;
        public string flashlightType { get { return m_flashlightType; } }
        private string m_spritePath;
        public string spritePath { get { return m_spritePath; } }
        private string m_prefabPath;
        /// <summary>
        /// Starts null and is passed by ref, so loadPrefab can keep the loaded object here for
        /// later reads.
        /// </summary>
        private GameObject m_prefab;
        public GameObject prefab { get { return loadPrefab(ref m_prefab, m_prefabPath); } }

        public GDEFlashlightData()
        {
        }

        public GDEFlashlightData(string key) : base(key)
        {
        }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            dict.TryGetString("name", out m_name);
            dict.TryGetString("rarity", out m_rarity);
            dict.TryGetInt("cost", out m_cost);
            dict.TryGetBool("active", out m_active);
            dict.TryGetString("flashlightType", out m_flashlightType);
            dict.TryGetString("spritePath", out m_spritePath);
            dict.TryGetString("prefab", out m_prefabPath);
        }
    }
}
