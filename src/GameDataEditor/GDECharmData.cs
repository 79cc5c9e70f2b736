/*
 * Holds one charm's catalogue values as read from a string-keyed dictionary. LoadFromDict copies
 * each entry into a private field, and the getter-only properties expose them, so within this
 * class only LoadFromDict changes them.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One item of the "Charm" schema of the game data (gde_data), read-only.
    /// </summary>
    public class GDECharmData : IGDEData
    {
        private string m_name;
        public string name { get { return m_name; } }
        private string m_rarity;
        public string rarity { get { return m_rarity; } }
        private int m_cp;
        public int cp { get { return m_cp; } }
        private int m_price;
        public int price { get { return m_price; } }
        private bool m_hidden;
        public bool hidden { get { return m_hidden; } }
        private string m_unlockCondition;
        public string unlockCondition { get { return m_unlockCondition; } }
        private string m_icon;
        public string icon { get { return m_icon; } }

        public GDECharmData()
        {
        }

        public GDECharmData(string key) : base(key)
        {
        }

        /// <summary>
        /// Each dictionary key must match the schema field name exactly, and each TryGet helper
        /// must match its field's type. Because the fields are out arguments, every call reassigns
        /// all of them rather than merging with earlier values.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            dict.TryGetString("name", out m_name);
            dict.TryGetString("rarity", out m_rarity);
            dict.TryGetInt("cp", out m_cp);
            dict.TryGetInt("price", out m_price);
            dict.TryGetBool("hidden", out m_hidden);
            dict.TryGetString("unlockCondition", out m_unlockCondition);
            dict.TryGetString("icon", out m_icon);
        }
    }
}
