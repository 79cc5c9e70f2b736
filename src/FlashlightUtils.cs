/*
 * Looks up flashlight upgrade records by building the key "<p_key>_Level_<p_level>" and searching
 * a list of all upgrade records, which is loaded from GDEDataManager on first access and kept for
 * later calls.
 */
using System.Collections.Generic;
using GameDataEditor;

public static class FlashlightUtils
{
    private static List<GDEFlashlightUpgradesData> m_flashlightUpgrades;
    private static List<GDEFlashlightUpgradesData> flashlightUpgrades
    {
        get
        {
            if (m_flashlightUpgrades == null)
            {
                m_flashlightUpgrades = GDEDataManager.GetAllItems<GDEFlashlightUpgradesData>();
            }

            return m_flashlightUpgrades;
        }
    }

    public static GDEFlashlightUpgradesData getFlashlightUpgrade(string p_key, int p_level)
    {
        string upgradeKey = string.Format("{0}_Level_{1}", p_key, p_level);
        // List.Find returns null when no record has that key, for example a level beyond those
        // defined.
        return flashlightUpgrades.Find(x => x.Key == upgradeKey);
    }
}
