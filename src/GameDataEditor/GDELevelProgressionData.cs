/*
 * Holds one progression level's two rewards, a flashlight and a charm, as read-only strings that
 * only LoadFromDict fills from the item's field dictionary.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One item of the "LevelProgression" schema of the game data (gde_data), read-only.
    /// </summary>
    public class GDELevelProgressionData : IGDEData
    {
        private string m_flashlightReward;
        public string flashlightReward { get { return m_flashlightReward; } }
        private string m_charmReward;
        public string charmReward { get { return m_charmReward; } }

        public GDELevelProgressionData()
        {
        }

        public GDELevelProgressionData(string key) : base(key)
        {
        }

        /// <summary>
        /// Keeps dataKey as the item's key, not a value from the dictionary, then reads each reward
        /// under its field name.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            dict.TryGetString("flashlightReward", out m_flashlightReward);
            dict.TryGetString("charmReward", out m_charmReward);
        }
    }
}
