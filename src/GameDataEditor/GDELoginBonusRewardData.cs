/*
 * Holds one login bonus reward: a tier string and the souls and ectoplasm amounts. LoginBonusPopup
 * builds one from a stored reward id, shows its amounts and pays each one that is above zero.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One item of the "LoginBonusReward" schema of the game data (gde_data), read-only.
    /// </summary>
    public class GDELoginBonusRewardData : IGDEData
    {
        private string m_tier;
        public string tier { get { return m_tier; } }
        private int m_souls;
        public int souls { get { return m_souls; } }
        private int m_ectoplasm;
        public int ectoplasm { get { return m_ectoplasm; } }

        public GDELoginBonusRewardData()
        {
        }

        public GDELoginBonusRewardData(string key) : base(key)
        {
        }

        /// <summary>
        /// Each call reads one named entry into its own field, so the order of the calls does not
        /// matter.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            dict.TryGetString("tier", out m_tier);
            dict.TryGetInt("souls", out m_souls);
            dict.TryGetInt("ectoplasm", out m_ectoplasm);
        }
    }
}
