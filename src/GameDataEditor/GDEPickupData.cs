/*
 * Holds a pickup's three spawn chances and the Resources path of its prefab, all filled by
 * LoadFromDict. The prefab itself is loaded only when the prefab property is read, not when the
 * data is loaded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    /// <summary>
    /// One item of the "Pickup" schema of the game data (gde_data), read-only. The prefab
    /// field holds a Resources path, loaded on first use.
    /// </summary>
    public class GDEPickupData : IGDEData
    {
        private float m_lowChanceSpawned;
        public float lowChanceSpawned { get { return m_lowChanceSpawned; } }
        private float m_mediumChanceSpawned;
        public float mediumChanceSpawned { get { return m_mediumChanceSpawned; } }
        private float m_highChanceSpawned;
        public float highChanceSpawned { get { return m_highChanceSpawned; } }
        /// <summary>
        /// Filled from the "prefab" field, which holds the path text, while m_prefab is the
        /// separate cache for the loaded object.
        /// </summary>
        private string m_prefabPath;
        private GameObject m_prefab;
        /// <summary>
        /// Passes the cache by ref so loadPrefab can store what it loads there, and later reads can
        /// reuse it.
        /// </summary>
        public GameObject prefab { get { return loadPrefab(ref m_prefab, m_prefabPath); } }

        public GDEPickupData()
        {
        }

        public GDEPickupData(string key) : base(key)
        {
        }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            dict.TryGetFloat("lowChanceSpawned", out m_lowChanceSpawned);
            dict.TryGetFloat("mediumChanceSpawned", out m_mediumChanceSpawned);
            dict.TryGetFloat("highChanceSpawned", out m_highChanceSpawned);
            dict.TryGetString("prefab", out m_prefabPath);
        }
    }
}
