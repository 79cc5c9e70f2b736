/*
 * Holds a charm's saved state and derives its upgrade count, hidden-unlock text and upgrade price
 * from the charm's game data by id. setId must run before the derived fields hold real values, and
 * getUpgradePrice reads the data again on each call.
 */
using System;
using UnityEngine;
using GameDataEditor;

[Serializable]
public class CharmState {
    public string id;
    public int level;
    public int upgrades;
    public bool purchased;
    public bool hidden;
    public string hiddenDescription;
    public bool isNew;

    public CharmState() {
        level = 1;
        upgrades = 0;
        hiddenDescription = String.Empty;
        purchased = false;
        isNew = false;
    }

    public void setId(string p_id) {
        id = p_id;

        upgrades = 0;
        int levelValue = 1;
        GDECharmUpgradesData charmUpgradesData = CharmUtils.getCharmUpgradeData(id, levelValue);
        // Probes upgrade data from level 1 upward until a lookup returns null, and counts every
        // level found after level 1. Data for levels 1, 2 and 3 gives upgrades = 2; data for level
        // 1 only, or none at all, gives 0.
        while(charmUpgradesData != null) {
            levelValue++;
            charmUpgradesData = CharmUtils.getCharmUpgradeData(id, levelValue);
            if(charmUpgradesData != null) {
                upgrades++;
            }
        }

        GDECharmData data = new GDECharmData(id);
        hidden = data.hidden;
        if(hidden) {
            if(data.unlockCondition.Equals("LEVEL")) {
                // Uses the level-progression entry whose charm reward is this id, and shows that
                // entry's key with "Level" removed, so a key "Level12" is shown as "level 12".
                GDELevelProgressionData levelProgress = PlayerUtils.levelProgress.Find(x => x.charmReward == id);
                hiddenDescription = String.Format("Purchasable at <color=white>level {0}</color>.", levelProgress.Key.Replace("Level", String.Empty));
            }
            else if(data.unlockCondition.Equals("CHALLENGE")) {
                hiddenDescription = String.Format("Obtained by completing a <color=#a6e232>Daily Challenge</color>.");
            }
        }
    }

    public int getUpgradePrice() {
        int retVal = 0;
        GDECharmData data = new GDECharmData(id);
        // Price scales with the next level, so a COMMON charm at level 2 costs COMMON_UPGRADE_COST
        // × 3. A rarity not listed here gives 0.
        switch(data.rarity) {
            case "COMMON":
                retVal = GameSettings.COMMON_UPGRADE_COST * (level + 1);
            break;
            case "RARE":
                retVal = GameSettings.RARE_CHARM_UPGRADE_COST * (level + 1);
            break;
            case "EPIC":
                retVal = GameSettings.EPIC_CHARM_UPGRADE_COST * (level + 1);
            break;
        }
        return retVal;
    }
}
