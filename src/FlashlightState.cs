/*
 * Saved state for one flashlight: lock and purchase flags, level, upgrade count, and the ids of
 * the charms fitted to it. setId counts the upgrades in game data the same way charms do.
 * initialize unlocks a locked flashlight once the player's level reaches the level-progression
 * entry that rewards it, and it never re-locks one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

[Serializable]
public class FlashlightState {
    public string id;
    public bool locked;
    public bool purchased;
    public int level;
    public int upgrades;
    public List<string> charms;

    public FlashlightState() {
        id = String.Empty;
        locked = true;
        purchased = false;
        level = 1;
        charms = new List<string>();
    }

    public void initialize() {
        if(!locked) {
            return;
        }

        GDEFlashlightData data = new GDEFlashlightData(id);
        GDELevelProgressionData levelProgress = null;

        // A flashlight that no progression entry rewards returns here and stays locked.
        levelProgress = PlayerUtils.levelProgress.Find(x => x.flashlightReward == data.Key);

        if(levelProgress == null) {
            return;
        }

        // The unlock level is the entry key with "Level" stripped. If what remains is not an
        // integer, TryParse fails and the flashlight stays locked.
        string value = levelProgress.Key.Replace("Level", String.Empty);
        int unlockLevel;
        if(Int32.TryParse(value, out unlockLevel)) {
            ApplicationController applicationController = Singleton<ApplicationController>.Instance;
            DataController dataController = applicationController.getController<DataController>();
            PlayerData playerData = dataController.playerData;

            // Reaching the unlock level exactly is enough to unlock.
            if(playerData.levelData.level >= unlockLevel) {
                locked = false;
            }
        }
    }

    public void setId(string p_id) {
        id = p_id;

        upgrades = 0;
        int levelValue = 1;
        GDEFlashlightUpgradesData flashlightUpgrade = FlashlightUtils.getFlashlightUpgrade(id, levelValue);
        // Counts the upgrade levels found after level 1, stopping at the first missing level.
        while(flashlightUpgrade != null) {
            levelValue++;
            flashlightUpgrade = FlashlightUtils.getFlashlightUpgrade(id, levelValue);
            if(flashlightUpgrade != null) {
                upgrades++;
            }
        }
    }

    public int getUpgradePrice() {
        int retVal = 0;
        GDEFlashlightData data = new GDEFlashlightData(id);
        // Unlike charms, the price scales with the current level, so a RARE flashlight at level 2
        // costs 1500. A rarity not listed here gives 0.
        switch(data.rarity) {
            case "COMMON":
                retVal = 500 * level;
            break;
            case "RARE":
                retVal = 750 * level;
            break;
            case "EPIC":
                retVal = 1000 * level;
            break;
        }
        return retVal;
    }
}
