/*
 * Serializable save data for one player: currencies, lifetime counters and one sub-object per menu
 * or system, each created with defaults in the constructor. initialize brings loaded data in line
 * with the current game records by setting up flashlights, bestiary, treasure and charms, in that
 * order.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;

[Serializable]
public class PlayerData
{
    //Save Data
    public bool adsRemoved;
    public bool soulDoublerObtained;
    public int souls;
    public int ectoplasm;
    public int longestCombo;
    public string lastFlashlight;
    public string currentFlashlight;
    public int totalSoulsCollected;
    public int totalEnemiesDefeated;
    public int totalDailyChallengesCompleted;
    public int totalRunsCompleted;
    public int totalReviveAdsWatched;
    public int totalDoubleSoulsAdsWatched;
    public bool initialNotificationOptInGiven;
    public int nextTimeAskForNotificationPopup;
    public int adsRoomExitCount;

    //Menu Datas
    public LevelData levelData;
    public SettingsData settings;
    public FlashlightScreenData flashlightScreenData;
    public LevelSelectMenuData levelSelectMenuData;
    public CharmMenuData charmMenuData;
    public List<FlashlightState> flashlightStates;
    public PlayerCharmData charmData;
    public DailyChallengeData dailyChallengeData;
    public LoginBonusData loginBonusData;
    public BeastiaryData beastiaryData;
    public TreasureData treasureData;
    public PlayerHeartData heartData;
    public PlayerTutorialData tutorialData;
    public IAPStoreScreenData iapStoreScreenData;
    public LaunchSaleData launchSaleData;

    public PlayerData()
    {
        longestCombo = 0;
        lastFlashlight = string.Empty;
        // Defaults to Molli's flashlight while lastFlashlight starts empty; GameState copies
        // lastFlashlight, not this field.
        currentFlashlight = GDEItemKeys.Flashlight_MollisFlashlight;

        levelData = new LevelData();
        settings = new SettingsData();
        flashlightScreenData = new FlashlightScreenData();
        levelSelectMenuData = new LevelSelectMenuData();
        charmMenuData = new CharmMenuData();
        flashlightStates = new List<FlashlightState>();
        charmData = new PlayerCharmData();
        dailyChallengeData = new DailyChallengeData();
        loginBonusData = new LoginBonusData();
        beastiaryData = new BeastiaryData();
        treasureData = new TreasureData();
        heartData = new PlayerHeartData();
        tutorialData = new PlayerTutorialData();
        iapStoreScreenData = new IAPStoreScreenData();
        launchSaleData = new LaunchSaleData();
    }

    public void initialize()
    {
        initFlashlightStates();
        beastiaryData.initialize();
        treasureData.initialize();
        charmData.initialize();
    }

    /// <summary>
    /// Gives every flashlight record a state, creating any that are missing and reassigning the id
    /// on existing matches. States matching no record stay in the list and are still initialized
    /// below.
    /// </summary>
    public void initFlashlightStates()
    {
        List<GDEFlashlightData> flashlightData = GDEDataManager.GetAllItems<GDEFlashlightData>();

        for (int i = 0; i < flashlightData.Count; ++i)
        {
            FlashlightState state = getFlashlightState(flashlightData[i].Key);
            if (state == null)
            {
                state = new FlashlightState();
                flashlightStates.Add(state);
            }
            state.setId(flashlightData[i].Key);
        }

        // Unlocks whichever state is first in the list: on a fresh save, the state for the first
        // record GetAllItems returned. The list must not be empty.
        flashlightStates[0].locked = false;

        for (int i = 0; i < flashlightStates.Count; ++i)
        {
            flashlightStates[i].initialize();
        }

        // Needs a Molli's flashlight record; without one, the lookup returns null and the next
        // line throws NullReferenceException. Running on every initialize keeps the starting
        // flashlight owned.
        FlashlightState baseFlashlightState = this.getFlashlightState(GDEItemKeys.Flashlight_MollisFlashlight);
        baseFlashlightState.purchased = true;
    }

    public FlashlightState getFlashlightState(string p_key)
    {
        return flashlightStates.Find(x => x.id == p_key);
    }
}
