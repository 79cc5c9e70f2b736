/*
 * Holds the effect values of one charm upgrade item, filled entry by entry from a string-keyed
 * dictionary by LoadFromDict and exposed through getter-only properties. The values are integer
 * amounts, float multipliers or percents, and on/off flags, and some flags are paired with an
 * amount that is read separately. Nothing here combines or checks them; they are raw data for
 * whatever reads the properties.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One item of the "CharmUpgrades" schema of the game data (gde_data), read-only.
    /// </summary>
    public class GDECharmUpgradesData : IGDEData
    {
        /// <summary>
        /// Kept as a plain string; nothing in this class resolves it to a GDECharmData item.
        /// </summary>
        private string m_charmId;
        public string charmId { get { return m_charmId; } }
        private string m_description;
        public string description { get { return m_description; } }
        /// <summary>
        /// Integer modifiers with no sign or range check here, so a negative value from the data
        /// comes through unchanged.
        /// </summary>
        private int m_heartsModifier;
        public int heartsModifier { get { return m_heartsModifier; } }
        private int m_soulHeartModifier;
        public int soulHeartModifier { get { return m_soulHeartModifier; } }
        /// <summary>
        /// healAfterRoom and healAfterRoomAmount are read as two independent entries, and nothing
        /// here ties the amount to the flag, so the two can disagree in the data.
        /// </summary>
        private bool m_healAfterRoom;
        public bool healAfterRoom { get { return m_healAfterRoom; } }
        private int m_healAfterRoomAmount;
        public int healAfterRoomAmount { get { return m_healAfterRoomAmount; } }
        private bool m_reviveOnDeath;
        public bool reviveOnDeath { get { return m_reviveOnDeath; } }
        /// <summary>
        /// Float multipliers read with TryGetFloat; no clamp or default of 1 is applied here, so
        /// the stored number is exactly what the data gave.
        /// </summary>
        private float m_invincibilityTimeMultiplier;
        public float invincibilityTimeMultiplier { get { return m_invincibilityTimeMultiplier; } }
        private float m_soulDropPercentMultiplier;
        public float soulDropPercentMultiplier { get { return m_soulDropPercentMultiplier; } }
        private float m_chainDrainMultiplier;
        public float chainDrainMultiplier { get { return m_chainDrainMultiplier; } }
        private float m_heartDrainMultiplier;
        public float heartDrainMultiplier { get { return m_heartDrainMultiplier; } }
        private float m_fireDamageMultiplier;
        public float fireDamageMultiplier { get { return m_fireDamageMultiplier; } }
        private float m_poisonDamageMultiplier;
        public float poisonDamageMultiplier { get { return m_poisonDamageMultiplier; } }
        private float m_physicalDamageMultiplier;
        public float physicalDamageMultiplier { get { return m_physicalDamageMultiplier; } }
        private float m_projectileDamageMultiplier;
        public float projectileDamageMultiplier { get { return m_projectileDamageMultiplier; } }
        /// <summary>
        /// A flag on its own, with no amount field beside it.
        /// </summary>
        private bool m_poisonBody;
        public bool poisonBody { get { return m_poisonBody; } }
        /// <summary>
        /// Percent values are stored as given; this class does not convert between 0–100 and 0–1
        /// forms.
        /// </summary>
        private float m_candiesPercent;
        public float candiesPercent { get { return m_candiesPercent; } }
        private float m_cursesPercent;
        public float cursesPercent { get { return m_cursesPercent; } }
        /// <summary>
        /// Integer counts stored as given; no bounds are enforced here.
        /// </summary>
        private int m_soulRemovalAfterRoom;
        public int soulRemovalAfterRoom { get { return m_soulRemovalAfterRoom; } }
        private int m_soulGainFromEating;
        public int soulGainFromEating { get { return m_soulGainFromEating; } }
        private int m_dropEmberStepCount;
        public int dropEmberStepCount { get { return m_dropEmberStepCount; } }
        /// <summary>
        /// bubbleGumShield and bubbleGumShieldHealth form another flag-plus-amount pair that is
        /// read independently.
        /// </summary>
        private bool m_bubbleGumShield;
        public bool bubbleGumShield { get { return m_bubbleGumShield; } }
        private int m_bubbleGumShieldHealth;
        public int bubbleGumShieldHealth { get { return m_bubbleGumShieldHealth; } }
        private float m_heartCollectedMultiplier;
        public float heartCollectedMultiplier { get { return m_heartCollectedMultiplier; } }
        private float m_noDamagePercentChance;
        public float noDamagePercentChance { get { return m_noDamagePercentChance; } }
        /// <summary>
        /// From here on, each flag or multiplier stands alone with no paired amount.
        /// </summary>
        private bool m_flashlightDestroysProjectiles;
        public bool flashlightDestroysProjectiles { get { return m_flashlightDestroysProjectiles; } }
        private float m_speedMultiplier;
        public float speedMultiplier { get { return m_speedMultiplier; } }
        private float m_heartDropMultiplier;
        public float heartDropMultiplier { get { return m_heartDropMultiplier; } }
        private float m_ectoplasmDropMultiplier;
        public float ectoplasmDropMultiplier { get { return m_ectoplasmDropMultiplier; } }
        private bool m_slippery;
        public bool slippery { get { return m_slippery; } }
        private bool m_gooberSpawn;
        public bool gooberSpawn { get { return m_gooberSpawn; } }
        private bool m_boobatSpawn;
        public bool boobatSpawn { get { return m_boobatSpawn; } }

        /// <summary>
        /// Adds nothing to the base constructor; in this class the fields are written only in
        /// LoadFromDict.
        /// </summary>
        public GDECharmUpgradesData()
        {
        }

        /// <summary>
        /// Only forwards the key to the base constructor.
        /// </summary>
        public GDECharmUpgradesData(string key) : base(key)
        {
        }

        /// <summary>
        /// Reads thirty-two entries, one per field. Each key string must match the schema field
        /// name exactly, and each TryGet helper must match the field's type, so renaming or
        /// retyping a field means changing the property, the field and its line here together.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            // Stores the dictionary's item key in the base class's _key, so the instance carries
            // the key it was loaded under.
            _key = dataKey;
            dict.TryGetString("charmId", out m_charmId);
            dict.TryGetString("description", out m_description);
            dict.TryGetInt("heartsModifier", out m_heartsModifier);
            dict.TryGetInt("soulHeartModifier", out m_soulHeartModifier);
            dict.TryGetBool("healAfterRoom", out m_healAfterRoom);
            dict.TryGetInt("healAfterRoomAmount", out m_healAfterRoomAmount);
            dict.TryGetBool("reviveOnDeath", out m_reviveOnDeath);
            // Out arguments mean each field is reassigned on every call, so reloading an instance
            // replaces all values instead of merging them.
            dict.TryGetFloat("invincibilityTimeMultiplier", out m_invincibilityTimeMultiplier);
            dict.TryGetFloat("soulDropPercentMultiplier", out m_soulDropPercentMultiplier);
            dict.TryGetFloat("chainDrainMultiplier", out m_chainDrainMultiplier);
            dict.TryGetFloat("heartDrainMultiplier", out m_heartDrainMultiplier);
            dict.TryGetFloat("fireDamageMultiplier", out m_fireDamageMultiplier);
            dict.TryGetFloat("poisonDamageMultiplier", out m_poisonDamageMultiplier);
            dict.TryGetFloat("physicalDamageMultiplier", out m_physicalDamageMultiplier);
            dict.TryGetFloat("projectileDamageMultiplier", out m_projectileDamageMultiplier);
            dict.TryGetBool("poisonBody", out m_poisonBody);
            dict.TryGetFloat("candiesPercent", out m_candiesPercent);
            dict.TryGetFloat("cursesPercent", out m_cursesPercent);
            dict.TryGetInt("soulRemovalAfterRoom", out m_soulRemovalAfterRoom);
            dict.TryGetInt("soulGainFromEating", out m_soulGainFromEating);
            dict.TryGetInt("dropEmberStepCount", out m_dropEmberStepCount);
            dict.TryGetBool("bubbleGumShield", out m_bubbleGumShield);
            dict.TryGetInt("bubbleGumShieldHealth", out m_bubbleGumShieldHealth);
            dict.TryGetFloat("heartCollectedMultiplier", out m_heartCollectedMultiplier);
            dict.TryGetFloat("noDamagePercentChance", out m_noDamagePercentChance);
            dict.TryGetBool("flashlightDestroysProjectiles", out m_flashlightDestroysProjectiles);
            dict.TryGetFloat("speedMultiplier", out m_speedMultiplier);
            dict.TryGetFloat("heartDropMultiplier", out m_heartDropMultiplier);
            dict.TryGetFloat("ectoplasmDropMultiplier", out m_ectoplasmDropMultiplier);
            dict.TryGetBool("slippery", out m_slippery);
            dict.TryGetBool("gooberSpawn", out m_gooberSpawn);
            dict.TryGetBool("boobatSpawn", out m_boobatSpawn);
        }
    }
}
