/*
 * Tracks one run's progress and every gameplay modifier as public fields, starting from neutral
 * values that other code raises or lowers. The constructor reads saved player data through
 * ApplicationController's DataController, so that controller must exist and hold player data
 * before a GameState is created. It copies the starting hearts, soul hearts and last flashlight
 * from that data. incrementRoomIndex then advances through GameSettings.roomOrder, counting
 * cleared rooms and finished runs.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;

public class GameState
{
    public enum GameMode
    {
        NORMAL,
        BOSS_RUSH,
        SINGLE_ROOM,
        SINGLE_BOSS
    }

    public GameMode gameMode;

    public int currentRoomIndex;

    public int currentRunsComplete;
    public int totalRoomsCleared;

    public int totalSoulsCollected;
    public int totalEctoplasmCollected;
    public int totalGhostsDefeated;
    public int highestStreak;

    public int currentCombo;

    public string currentRoom;
    public string equipedFlashlight;

    public List<string> equipedTreasures;
    public Queue<string> queuedTreasures;
    public bool gameComplete;

    public int startingHearts;
    public int startingSoulHearts;

    public string startingTreasure;

    #region Modifiers

    public float soulValue;
    public float soulHeartValue;
    public float ectoplasmValue;
    
    public float bossHealthPercent;
    public float soulDropPercent;
    
    public int healAfterRoomAmount;
    public bool healAfterRoom;
    public float chainDrainMultiplier;
    public float heartFillMultiplier;
    public float heartDrainMultiplier;
    public int soulRemovalAfterRoom;
    public int soulGainFromEating;
    public int dropEmberStepCount;

    public int bubbleGumShieldHealth;
    public bool hasDiscoveryCharm;
    public bool hasShockwaveCharm;
    public float noDamagePercent;
    public bool reviveOnDeath;
    
    #region Weapon multipliers

    public float invincibilityTimeMultiplier;
    public float physicalDamageMultiplier;
    public float fireDamageMultiplier;
    public float poisonDamageMultiplier;
    public float projectileDamageMultiplier;

    #endregion

    public float speedMultiplier;

    public float heartDropMultiplier;
    public float ectoplasmDropMultiplier;
    public float soulBigDropMultiplier;

    public bool gooberSpawn;
    public bool boobatSpawn;
    public bool reaperSpawn;
    public bool fireflySpawn;
    public bool saberLight;
    public bool slippery;
    public bool poisonBody;
    public bool bubbleGumShield;
    public bool floorHazardImmunity;
    public float candiesPercent;
    public float cursesPercent;
    public float heartValue;

    public bool flashlightsDestroyProjectiles;

    public bool playerRevivedUsingAds;
    public bool playerRevivedUsingSouls;

    #endregion
    
    /// <summary>
    /// Multipliers start at 1.0 and flags at false, so an unmodified run plays with base values.
    /// Fields not assigned here keep C# defaults: boobatSpawn, reaperSpawn, fireflySpawn and
    /// saberLight stay false, the three totals for souls, ectoplasm and ghosts stay 0, and
    /// startingTreasure stays null.
    /// </summary>
    public GameState()
    {
        DataController dataController = ApplicationController.Instance.getController<DataController>();
        PlayerData playerData = dataController.playerData;

        gameMode = GameMode.NORMAL;

        currentRoomIndex = 0;
        currentRunsComplete = 0;
        highestStreak = 0;
        totalRoomsCleared = 0;
        // getRoom(0) returns roomOrder[0], the first room of a run.
        currentRoom = GameSettings.getRoom(currentRoomIndex);
        // Copies lastFlashlight, not currentFlashlight; PlayerData keeps these as separate fields
        // with different defaults.
        equipedFlashlight = playerData.lastFlashlight;

        equipedTreasures = new List<string>();
        queuedTreasures = new Queue<string>();
        gameComplete = false;

        currentCombo = 0;

        // Copied once at construction, so later changes to heartData do not reach this GameState.
        startingHearts = playerData.heartData.hearts;
        startingSoulHearts = playerData.heartData.soulHearts;

        soulValue = 1.0f;
        soulHeartValue = GameSettings.HEART_HEALTH_VALUE;
        ectoplasmValue = 1.0f;
        bossHealthPercent = 1.0f;
        soulDropPercent = 1.0f;
        
        // 00 is simply 0.
        healAfterRoomAmount = 00;
        healAfterRoom = false;
        chainDrainMultiplier = 1.0f;
        heartFillMultiplier = 1.0f;
        heartDrainMultiplier = 1.0f;
        soulRemovalAfterRoom = 0;
        soulGainFromEating = 0;
        dropEmberStepCount = 0;

        bubbleGumShieldHealth = 0;
        hasDiscoveryCharm = false;
        hasShockwaveCharm = false;
        noDamagePercent = 0.0f;
        reviveOnDeath = false;

        invincibilityTimeMultiplier = 1.0f;
        physicalDamageMultiplier = 1.0f;
        fireDamageMultiplier = 1.0f;
        poisonDamageMultiplier = 1.0f;
        projectileDamageMultiplier = 1.0f;

        speedMultiplier = 1.0f;

        heartDropMultiplier = 1.0f;
        ectoplasmDropMultiplier = 1.0f;
        soulBigDropMultiplier = 1.0f;

        gooberSpawn = false;
        slippery = false;
        poisonBody = false;
        bubbleGumShield = false;
        floorHazardImmunity = false;
        candiesPercent = 1.0f;
        cursesPercent = 1.0f;
        heartValue = 1.0f;

        flashlightsDestroyProjectiles = false;

        playerRevivedUsingAds = false;
        playerRevivedUsingSouls = false;
    }

    /// <summary>
    /// Requires currentRoom to be non-null, because Equals is called on it.
    /// </summary>
    public void incrementRoomIndex()
    {
        //Only increases totalRoomsCleared if it is a non-Treasure room.
        if (!currentRoom.Equals(GDEItemKeys.Room_TreasureRoom))
        {
            totalRoomsCleared++;
        }

        // Wraps after the last room. With 11 rooms, leaving index 10 makes the index 11, which
        // resets to 0, counts a finished run and sets gameComplete. This method only sets
        // gameComplete to true and never clears it.
        currentRoomIndex++;
        if (currentRoomIndex >= GameSettings.roomOrder.Count)
        {
            currentRoomIndex = 0;
            currentRunsComplete++;
           
            gameComplete = true;
        }

        // Read after any wrap, so the index is in range as long as roomCanBePlayed has as many
        // entries as roomOrder. A false entry ends the run the same way and leaves currentRoom
        // unchanged. A true entry moves currentRoom to the new room, including back to room 0
        // after a wrap.
        bool isValidNextRoom = GameSettings.roomCanBePlayed[currentRoomIndex];
        if(isValidNextRoom == false)
        {
            currentRoomIndex = 0;
            currentRunsComplete++;

            gameComplete = true;
        }
        else
        {
            currentRoom = GameSettings.roomOrder[currentRoomIndex];
        }
    }
}
