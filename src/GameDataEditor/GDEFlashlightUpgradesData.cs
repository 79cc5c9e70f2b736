/*
 * Holds one flashlight upgrade level's charm-slot count and description, filled by LoadFromDict
 * and read through getter-only properties.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One item of the "FlashlightUpgrades" schema of the game data (gde_data), read-only.
    /// </summary>
    public class GDEFlashlightUpgradesData : IGDEData
    {
        /// <summary>
        /// FlashlightInfoWindow prints this as "1 CHARM SLOT" when it is exactly 1, and with
        /// "SLOTS" for any other value, including 0.
        /// </summary>
        private int m_charmSlots;
        public int charmSlots { get { return m_charmSlots; } }
        private string m_description;
        public string description { get { return m_description; } }

        public GDEFlashlightUpgradesData()
        {
        }

        public GDEFlashlightUpgradesData(string key) : base(key)
        {
        }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            dict.TryGetInt("charmSlots", out m_charmSlots);
            dict.TryGetString("description", out m_description);
        }
    }
}
