/*
 * Holds one treasure's data as read-only values: its name, type, active flag, icon and
 * description, then its effects as int modifiers, bool switches and float multipliers. Only
 * LoadFromDict assigns the fields. It reads each one from the item's field dictionary under the
 * same name as its property, with a string, bool, int or float reader to match the field's type.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One item of the "Treasure" schema of the game data (gde_data), read-only.
    /// </summary>
    public class GDETreasureData : IGDEData
    {
        /// <summary>
        /// The first five fields describe the treasure and are read as strings, apart from the
        /// active flag, which is a bool.
        /// </summary>
        private string m_name;
        public string name { get { return m_name; } }
        private string m_treasureType;
        public string treasureType { get { return m_treasureType; } }
        private bool m_active;
        public bool active { get { return m_active; } }
        private string m_icon;
        public string icon { get { return m_icon; } }
        private string m_description;
        public string description { get { return m_description; } }
        /// <summary>
        /// The two heart modifiers are ints, read with TryGetInt, while the scalings further down
        /// are floats.
        /// </summary>
        private int m_heartsModifier;
        public int heartsModifier { get { return m_heartsModifier; } }
        private int m_soulHeartModifier;
        public int soulHeartModifier { get { return m_soulHeartModifier; } }
        private bool m_healAll;
        public bool healAll { get { return m_healAll; } }
        private bool m_removeAllHearts;
        public bool removeAllHearts { get { return m_removeAllHearts; } }
        private bool m_reviveOnDeath;
        public bool reviveOnDeath { get { return m_reviveOnDeath; } }
        /// <summary>
        /// The scalings from here on are floats, read with TryGetFloat; the class stores them as
        /// given and does no range check.
        /// </summary>
        private float m_invincibilityTimeMultiplier;
        public float invincibilityTimeMultiplier { get { return m_invincibilityTimeMultiplier; } }
        private float m_soulValueMultiplier;
        public float soulValueMultiplier { get { return m_soulValueMultiplier; } }
        private bool m_fullHeartsAfterRoomClear;
        public bool fullHeartsAfterRoomClear { get { return m_fullHeartsAfterRoomClear; } }
        private float m_speedMultiplier;
        public float speedMultiplier { get { return m_speedMultiplier; } }
        private float m_chainDrainMultiplier;
        public float chainDrainMultiplier { get { return m_chainDrainMultiplier; } }
        private float m_heartFillMultiplier;
        public float heartFillMultiplier { get { return m_heartFillMultiplier; } }
        private float m_heartDrainMultiplier;
        public float heartDrainMultiplier { get { return m_heartDrainMultiplier; } }
        private float m_physicalDamageMultiplier;
        public float physicalDamageMultiplier { get { return m_physicalDamageMultiplier; } }
        private float m_fireDamageMultiplier;
        public float fireDamageMultiplier { get { return m_fireDamageMultiplier; } }
        private float m_poisonDamageMultiplier;
        public float poisonDamageMultiplier { get { return m_poisonDamageMultiplier; } }
        private bool m_poisonBody;
        public bool poisonBody { get { return m_poisonBody; } }
        private bool m_floorHazardImmunity;
        public bool floorHazardImmunity { get { return m_floorHazardImmunity; } }
        private bool m_bubbleGumShield;
        public bool bubbleGumShield { get { return m_bubbleGumShield; } }
        /// <summary>
        /// Read apart from the bubbleGumShield flag, so the data can hold a health value while the
        /// flag is false; this class does not tie the two together.
        /// </summary>
        private int m_bubbleGumShieldHealth;
        public int bubbleGumShieldHealth { get { return m_bubbleGumShieldHealth; } }
        private float m_heartDropMultiplier;
        public float heartDropMultiplier { get { return m_heartDropMultiplier; } }
        /// <summary>
        /// The last three flags are plain bools, each read by TryGetBool under its property's name.
        /// </summary>
        private bool m_summonReaper;
        public bool summonReaper { get { return m_summonReaper; } }
        private bool m_summonFirefly;
        public bool summonFirefly { get { return m_summonFirefly; } }
        private bool m_slippery;
        public bool slippery { get { return m_slippery; } }

        /// <summary>
        /// Sets no field itself; only LoadFromDict fills them.
        /// </summary>
        public GDETreasureData()
        {
        }

        /// <summary>
        /// Passes the key to the base constructor and sets no field itself.
        /// </summary>
        public GDETreasureData(string key) : base(key)
        {
        }

        /// <summary>
        /// Keeps dataKey as the item's key, then reads all twenty-eight fields. Each call reads one
        /// named entry into its own field, so the order of the calls does not matter.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            // The key strings match the property names. A field renamed in the data must also be
            // renamed in its call here, or that call looks up a different key.
            dict.TryGetString("name", out m_name);
            dict.TryGetString("treasureType", out m_treasureType);
            dict.TryGetBool("active", out m_active);
            dict.TryGetString("icon", out m_icon);
            dict.TryGetString("description", out m_description);
            dict.TryGetInt("heartsModifier", out m_heartsModifier);
            dict.TryGetInt("soulHeartModifier", out m_soulHeartModifier);
            dict.TryGetBool("healAll", out m_healAll);
            dict.TryGetBool("removeAllHearts", out m_removeAllHearts);
            dict.TryGetBool("reviveOnDeath", out m_reviveOnDeath);
            dict.TryGetFloat("invincibilityTimeMultiplier", out m_invincibilityTimeMultiplier);
            dict.TryGetFloat("soulValueMultiplier", out m_soulValueMultiplier);
            dict.TryGetBool("fullHeartsAfterRoomClear", out m_fullHeartsAfterRoomClear);
            dict.TryGetFloat("speedMultiplier", out m_speedMultiplier);
            dict.TryGetFloat("chainDrainMultiplier", out m_chainDrainMultiplier);
            dict.TryGetFloat("heartFillMultiplier", out m_heartFillMultiplier);
            dict.TryGetFloat("heartDrainMultiplier", out m_heartDrainMultiplier);
            dict.TryGetFloat("physicalDamageMultiplier", out m_physicalDamageMultiplier);
            dict.TryGetFloat("fireDamageMultiplier", out m_fireDamageMultiplier);
            dict.TryGetFloat("poisonDamageMultiplier", out m_poisonDamageMultiplier);
            dict.TryGetBool("poisonBody", out m_poisonBody);
            dict.TryGetBool("floorHazardImmunity", out m_floorHazardImmunity);
            dict.TryGetBool("bubbleGumShield", out m_bubbleGumShield);
            dict.TryGetInt("bubbleGumShieldHealth", out m_bubbleGumShieldHealth);
            dict.TryGetFloat("heartDropMultiplier", out m_heartDropMultiplier);
            dict.TryGetBool("summonReaper", out m_summonReaper);
            dict.TryGetBool("summonFirefly", out m_summonFirefly);
            dict.TryGetBool("slippery", out m_slippery);
        }
    }
}
