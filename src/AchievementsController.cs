/*
 * Reports game-service achievements from the player's saved progress. Each handler reads totals
 * from m_dataController.playerData (and, for treasures, the equipped set in
 * m_gameController.gameState) and reports 100 percent progress for each achievement whose
 * condition holds. Every handler returns at once when not on a mobile platform, so nothing is
 * reported in the editor or on desktop. No counters are changed or kept here: values are read as
 * they stand, so a counter updated after a handler runs is only seen by the next call.
 */
using UnityEngine;
using System;
using System.Linq;
using EasyMobile;
using System.Collections.Generic;
using AssemblyCSharp;
using GameDataEditor;

public class AchievementsController : ZennoMexController {

    /// <summary>
    /// Tiers are tested from highest down in an else-if chain, so one call reports only the highest
    /// tier reached. If the thresholds were 10, 50 and 100, a total of 60 would report only
    /// "Challenge Crusher". A lower tier is reported only by calls made while the total sat inside
    /// its range.
    /// </summary>
    public void OnDailyChallengeCompleted() {
        if(!Application.isMobilePlatform) {
            return;
        }

        PlayerData playerData = m_dataController.playerData;
        if(playerData.totalDailyChallengesCompleted >= GameSettings.DAILY_CHALLENGE_ACHIEVEMENT_3) {
            EasyMobile.GameServices.ReportAchievementProgress("Challenge Master", 100);
        }
        else if(playerData.totalDailyChallengesCompleted >= GameSettings.DAILY_CHALLENGE_ACHIEVEMENT_2) {
            EasyMobile.GameServices.ReportAchievementProgress("Challenge Crusher", 100);
        }
        else if(playerData.totalDailyChallengesCompleted >= GameSettings.DAILY_CHALLENGE_ACHIEVEMENT_1) {
            EasyMobile.GameServices.ReportAchievementProgress("Challenge Seeker", 100);
        }
    }

    /// <summary>
    /// Same highest-tier-only chain as the daily challenge handler, over four tiers of the
    /// defeated-enemy total.
    /// </summary>
    public void OnEnemyDefeated() {
        if(!Application.isMobilePlatform) {
            return;
        }

        PlayerData playerData = m_dataController.playerData;
        if(playerData.totalEnemiesDefeated >= GameSettings.GHOST_DEFEATED_ACHIEVEMENT_4) {
            EasyMobile.GameServices.ReportAchievementProgress("Ghost Assassin", 100);
        }
        else if(playerData.totalEnemiesDefeated >= GameSettings.GHOST_DEFEATED_ACHIEVEMENT_3) {
            EasyMobile.GameServices.ReportAchievementProgress("Ghost Buster", 100);
        }
        else if(playerData.totalEnemiesDefeated >= GameSettings.GHOST_DEFEATED_ACHIEVEMENT_2) {
            EasyMobile.GameServices.ReportAchievementProgress("Ghost Exterminator", 100);
        }
        else if(playerData.totalEnemiesDefeated >= GameSettings.GHOST_DEFEATED_ACHIEVEMENT_1) {
            EasyMobile.GameServices.ReportAchievementProgress("Ghost Slayer", 100);
        }
    }

    /// <summary>
    /// Three tiers over the collected-soul total, highest first, reporting just one per call.
    /// </summary>
    public void OnSoulPickedUp() {
        if(!Application.isMobilePlatform) {
            return;
        }

        PlayerData playerData = m_dataController.playerData;
        if(playerData.totalSoulsCollected >= GameSettings.SOUL_COLLECTION_ACHIEVEMENT_3) {
            EasyMobile.GameServices.ReportAchievementProgress("Sovereign of Souls", 100);
        }
        else if(playerData.totalSoulsCollected >= GameSettings.SOUL_COLLECTION_ACHIEVEMENT_2) {
            EasyMobile.GameServices.ReportAchievementProgress("Soul Queen", 100);
        }
        else if(playerData.totalSoulsCollected >= GameSettings.SOUL_COLLECTION_ACHIEVEMENT_1) {
            EasyMobile.GameServices.ReportAchievementProgress("Soul Reaper", 100);
        }
    }

    /// <summary>
    /// Reads the level from levelData. Like the other tier handlers, it reports only the highest of
    /// four tiers reached.
    /// </summary>
    public void OnLevelUp() {
        if(!Application.isMobilePlatform) {
            return;
        }

        PlayerData playerData = m_dataController.playerData;
        if(playerData.levelData.level >= GameSettings.LEVEL_UP_ACHIEVEMENT_4) {
            EasyMobile.GameServices.ReportAchievementProgress("Ultimate Power", 100);
        }
        else if(playerData.levelData.level >= GameSettings.LEVEL_UP_ACHIEVEMENT_3) {
            EasyMobile.GameServices.ReportAchievementProgress("Super Strength", 100);
        }
        else if(playerData.levelData.level >= GameSettings.LEVEL_UP_ACHIEVEMENT_2) {
            EasyMobile.GameServices.ReportAchievementProgress("Inner Strength", 100);
        }
        else if(playerData.levelData.level >= GameSettings.LEVEL_UP_ACHIEVEMENT_1) {
            EasyMobile.GameServices.ReportAchievementProgress("Survivor", 100);
        }
    }

    public void OnPurchaseCharm(GDECharmData p_charmData) {
        if(!Application.isMobilePlatform) {
            return;
        }

        // Starts true and is ANDed with purchased for every charm state, so the achievement is
        // reported only when all charms are owned. With an empty charm list it stays true and is
        // reported.
        bool charmCollectorComplete = true;

        PlayerData playerData = m_dataController.playerData;
        for(int i = 0; i < playerData.charmData.charmStates.Count; i++) {
            CharmState charmState = playerData.charmData.charmStates[i];

            charmCollectorComplete = charmCollectorComplete && charmState.purchased;
        }

        if(charmCollectorComplete) {
            EasyMobile.GameServices.ReportAchievementProgress("Charm Collector", 100);
        }
    }

    public void OnUpgradedCharm(GDECharmData p_charmData) {
        if(!Application.isMobilePlatform) {
            return;
        }

        PlayerData playerData = m_dataController.playerData;
        CharmState charmState = playerData.charmData.getCharmState(p_charmData.Key);
        // Levels run from 1 to upgrades + 1, so level > upgrades means the charm is at its final
        // level. For example, with upgrades 3, level 4 is maxed and level 3 is not.
        bool isMaxed = charmState.level > charmState.upgrades;
        if(isMaxed) {
            EasyMobile.GameServices.ReportAchievementProgress("Charm Lover", 100);
        }

        // "Trinket Tycoon" needs every charm state at its final level, using the same test. It is
        // reported again on each later upgrade call while this holds.
        bool charmTycoonCondition = true;
        for(int i = 0; i < playerData.charmData.charmStates.Count; i++) {
            charmTycoonCondition = charmTycoonCondition && playerData.charmData.charmStates[i].level > playerData.charmData.charmStates[i].upgrades;
        }

        if(charmTycoonCondition) {
            EasyMobile.GameServices.ReportAchievementProgress("Trinket Tycoon", 100);
        }
    }

    public void OnPurchaseFlashlight(GDEFlashlightData p_flashlightData) {
        if(!Application.isMobilePlatform) {
            return;
        }

        // Same all-purchased test as charms, over every flashlight state.
        bool flashlightCollectorComplete = true;

        PlayerData playerData = m_dataController.playerData;
        for(int i = 0; i < playerData.flashlightStates.Count; i++) {
            FlashlightState flashlightState = playerData.flashlightStates[i];

            flashlightCollectorComplete = flashlightCollectorComplete && flashlightState.purchased;
        }

        if(flashlightCollectorComplete) {
            EasyMobile.GameServices.ReportAchievementProgress("Flashlight Collector", 100);
        }
    }

    public void OnUpgradedFlashlight(GDEFlashlightData p_flashlightData) {
        if(!Application.isMobilePlatform) {
            return;
        }

        PlayerData playerData = m_dataController.playerData;
        FlashlightState flashlightState = playerData.getFlashlightState(p_flashlightData.Key);
        // Final-level test as for charms: level above upgrades, so level 5 with upgrades 4 counts
        // as maxed.
        bool isMaxed = flashlightState.level > flashlightState.upgrades;
        if(isMaxed) {
            EasyMobile.GameServices.ReportAchievementProgress("Flashlight Tinkerer", 100);
        }

        // "Lord of Light" requires every flashlight state to be maxed.
        bool flashlightGuruCondition = true;
        for(int i = 0; i < playerData.flashlightStates.Count; i++) {
            flashlightGuruCondition = flashlightGuruCondition && playerData.flashlightStates[i].level > playerData.flashlightStates[i].upgrades;
        }

        if(flashlightGuruCondition) {
            EasyMobile.GameServices.ReportAchievementProgress("Lord of Light", 100);
        }
    }

    public void OnTreasureEaten(GDETreasureData p_treasureData) {
        if(!Application.isMobilePlatform) {
            return;
        }

        // Both flags start true and are ANDed only over items of their own type. A type with no
        // items in the data counts as done.
        bool connoisseurCondition = true;
        bool capturedCondition = true;

        PlayerData playerData = m_dataController.playerData;
        // Walks every treasure defined in the game data, not only ones the player has met, and
        // looks up each one's state by key. Every treasure of a type must be eaten at least once.
        List<GDETreasureData> treasures = GDEDataManager.GetAllItems<GDETreasureData>();
        for(int i = 0; i < treasures.Count; i++) {
            TreasureState treasureState = playerData.treasureData.getTreasureState(treasures[i].Key);

            if(treasures[i].treasureType.Equals("CANDY")) {
                connoisseurCondition = connoisseurCondition && treasureState.eatenCount > 0;
            }
            else if(treasures[i].treasureType.Equals("CURSE")) {
                capturedCondition = capturedCondition && treasureState.eatenCount > 0;
            }
        }

        if(connoisseurCondition) {
            EasyMobile.GameServices.ReportAchievementProgress("Candy Connoisseur", 100);
        }

        if(capturedCondition) {
            EasyMobile.GameServices.ReportAchievementProgress("Curse Captor", 100);
        }

        GameState gameState = m_gameController.gameState;

        // Equipped treasures are held as keys, so each key is wrapped in a GDETreasureData to read
        // its type. Five or more of one type reports that type's achievement.
        int equippedCandies = gameState.equipedTreasures.Count(x => new GDETreasureData(x).treasureType.Equals("CANDY"));
        int equippedCurses = gameState.equipedTreasures.Count(x => new GDETreasureData(x).treasureType.Equals("CURSE"));

        if(equippedCandies >= 5) {
            EasyMobile.GameServices.ReportAchievementProgress("Sugar-Rushed", 100);
        }

        if(equippedCurses >= 5) {
            EasyMobile.GameServices.ReportAchievementProgress("Eternal Blasphemy", 100);
        }
    }
}
