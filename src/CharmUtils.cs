using System.Collections.Generic;
using GameDataEditor;

public static class CharmUtils
{
	private static List<GDECharmUpgradesData> m_charmUpgrades;
	/// <summary>
	/// Cached on first use, like FlashlightUtils.flashlightUpgrades.
	/// </summary>
	private static List<GDECharmUpgradesData> charmUpgrades
	{
		get
		{
			if (m_charmUpgrades == null)
			{
				m_charmUpgrades = GDEDataManager.GetAllItems<GDECharmUpgradesData>();
			}

			return m_charmUpgrades;
		}
	}

	public static GDECharmUpgradesData getCharmUpgradeData(string p_charmId, int p_level)
	{
		// Charm "K" at level 2 becomes "K_Level_2", as for flashlight upgrades. Returns null when no
		// upgrade has that key, which ends CharmState's level count.
		string upgradeKey = string.Format("{0}_Level_{1}", p_charmId, p_level);
		return charmUpgrades.Find(x => x.Key == upgradeKey);
	}

	/// <summary>
	/// What a charm does at its current level. A hidden charm not yet bought shows how it is
	/// unlocked instead.
	/// </summary>
	public static string ToDescription(GDECharmData p_charmData, CharmState p_charmState)
	{
		int level = 1;
		if (p_charmState != null)
		{
			if (p_charmState.hidden && !p_charmState.purchased)
			{
				return p_charmState.hiddenDescription;
			}
			level = p_charmState.level;
		}

		GDECharmUpgradesData upgrade = getCharmUpgradeData(p_charmData.Key, level);
		return upgrade != null ? upgrade.description : string.Empty;
	}
}
