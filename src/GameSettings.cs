/*
 * Holds the game's tuning numbers, display and analytics strings, and the fixed room sequence as
 * constants plus two static lists. Other classes read these directly: GameState copies
 * HEART_HEALTH_VALUE into its soul heart value and walks roomOrder and roomCanBePlayed by index,
 * PickupSelector uses the combo thresholds to pick a spawn tier, and PlayerCharmData compares its
 * charm roll to PERCENT_CHANCE_DROP_FLAME. The two lists are ordinary static fields, so one set of
 * values is shared by every GameState and can be changed at run time.
 */
using System.Collections.Generic;
using GameDataEditor;

public static class GameSettings
{
    /// <summary>
    /// Copied into GameState.soulHeartValue when each GameState is built, so changing it changes
    /// the starting soul heart value of every new run.
    /// </summary>
    public const int  HEART_HEALTH_VALUE = 4;
    /// <summary>
    /// PickupSelector uses the low tier for combos below this and the medium tier from here up to
    /// GOLDEN_COMBO_AMOUNT − 1. With 10 and 25, a combo of 9 uses lowChanceSpawned and a combo of
    /// 10 uses mediumChanceSpawned.
    /// </summary>
    public const int LOW_COMBO_AMOUNT = 10;
    /// <summary>
    /// From this combo upward PickupSelector uses highChanceSpawned, so 24 is still medium and 25
    /// is high. Keep this above LOW_COMBO_AMOUNT, or the medium tier can never be reached.
    /// </summary>
    public const int GOLDEN_COMBO_AMOUNT = 25;
    public const int SUPER_GOLDEN_COMBO_AMOUNT = 50;

    public const int REVIVE_WITH_SOULS_COST = 200;
    public const int ECTOPLASM_CONVERSION_RATE = 5;
    public const int RELOAD_DAILY_CHALLENGE_COST = 200;

    #region Settings

    public const int ENEMIES_DEFEATED_SPAWN_HEART_COUNT = 40;
    /// <summary>
    /// PlayerCharmData.getRandomCharm compares a roll of 0 to 99 against this with &lt;. So 80
    /// gives COMMON for 80 of 100 rolls and RARE for the other 20.
    /// </summary>
    public const int PERCENT_CHANCE_DROP_FLAME = 80;
    /// <summary>
    /// A separate limit from MAX_HEARTS_TOTAL below; with 10 and 20, this one is half the total.
    /// </summary>
    public const int MAX_HEARTS_TO_DISPLAY = 10;
    public const int MAX_HEARTS_TOTAL = 20;

    #endregion

    #region Upgrade Costs

    /// <summary>
    /// Charm prices rise with rarity (250, 375, 500) and flashlight type prices with type (500,
    /// 750, 1000); COST_TO_REROLL is a separate price.
    /// </summary>
    public const int COMMON_UPGRADE_COST = 250;
    public const int RARE_CHARM_UPGRADE_COST = 375;
    public const int EPIC_CHARM_UPGRADE_COST = 500;
    public const int BEAM_TYPE_UPGRADE_COST = 500;
    public const int LANTERN_TYPE_UPGRADE_COST = 750;
    public const int BLADE_TYPE_UPGRADE_COST = 1000;
    public const int COST_TO_REROLL = 1000;

    #endregion

    #region Challenge Rewards

    public const int CHALLENGE_REWARD_SOULS_DEFEAT_GHOST = 200;
    public const int CHALLENGE_REWARD_SOULS_DEFEAT_GHOST_BOSS = 500;
    public const int CHALLENGE_REWARD_ECTOPLASM_DEFEAT_GHOST = 50;
    public const int CHALLENGE_REWARD_ECTOPLASM_DEFEAT_GHOST_BOSS = 100;
    public const int CHALLENGE_REWARD_SOULS_MISC = 100;
    public const int CHALLENGE_REWARD_ECTOPLASM_MISC = 25;
    public const int SOUL_XP_VALUE = 1;
    public const int GHOST_XP_VALUE = 10;
    public const int BOSS_XP_VALUE = 100;
    public const int STREAK_XP_VALUE = 10;
    public const int CHALLENGE_SOUL_MULTIPLIER = 5;
    public const int CHALLENGE_ECTOPLASM_MULTIPLIER = 2;
    #endregion

    #region Achievements

    /// <summary>
    /// Each achievement group lists ascending thresholds; a new tier goes after the highest, with a
    /// larger value, to keep that order.
    /// </summary>
    public const int LEVEL_UP_ACHIEVEMENT_1 = 10;
    public const int LEVEL_UP_ACHIEVEMENT_2 = 20;
    public const int LEVEL_UP_ACHIEVEMENT_3 = 30;
    public const int LEVEL_UP_ACHIEVEMENT_4 = 40;
    public const int SOUL_COLLECTION_ACHIEVEMENT_1 = 5000;
    public const int SOUL_COLLECTION_ACHIEVEMENT_2 = 20000;
    public const int SOUL_COLLECTION_ACHIEVEMENT_3 = 50000;
    public const int GHOST_DEFEATED_ACHIEVEMENT_1 = 1000;
    public const int GHOST_DEFEATED_ACHIEVEMENT_2 = 3000;
    public const int GHOST_DEFEATED_ACHIEVEMENT_3 = 10000;
    public const int GHOST_DEFEATED_ACHIEVEMENT_4 = 25000;
    public const int DAILY_CHALLENGE_ACHIEVEMENT_1 = 5000;
    public const int DAILY_CHALLENGE_ACHIEVEMENT_2 = 20000;
    public const int DAILY_CHALLENGE_ACHIEVEMENT_3 = 50000;

    #endregion

    #region Rooms

    /// <summary>
    /// Returns roomOrder[p_roomIndex], or null once the index reaches roomOrder.Count. With the 11
    /// entries below, index 10 gives the evil room key and 11 gives null. A negative index is not
    /// caught and makes the list indexer throw ArgumentOutOfRangeException.
    /// </summary>
    public static string getRoom(int p_roomIndex)
    {
        if (p_roomIndex >= roomOrder.Count)
        {
            return null;
        }
        else
        {
            return roomOrder[p_roomIndex];
        }
    }

    /// <summary>
    /// Every odd index (1, 3, 5, 7, 9) holds the treasure room key, between the six other rooms.
    /// GameState.incrementRoomIndex steps through this list and wraps to 0 after the last entry. It
    /// leaves treasure rooms out of totalRoomsCleared, so moving treasure rooms changes that count.
    /// </summary>
    public static List<string> roomOrder = new List<string>
    {
        GDEItemKeys.Room_HauntedRoom,
        GDEItemKeys.Room_TreasureRoom,
        GDEItemKeys.Room_HellRoom,
        GDEItemKeys.Room_TreasureRoom,
        GDEItemKeys.Room_UndeadRoom,
        GDEItemKeys.Room_TreasureRoom,
        GDEItemKeys.Room_GooeyRoom,
        GDEItemKeys.Room_TreasureRoom,
        GDEItemKeys.Room_PumpkinRoom,
        GDEItemKeys.Room_TreasureRoom,
        GDEItemKeys.Room_EvilRoom
    };

    /// <summary>
    /// Matches roomOrder index for index and needs at least as many entries, because
    /// GameState.incrementRoomIndex reads roomCanBePlayed[currentRoomIndex] after every step. With
    /// all 11 true, every room is reached. Setting entry n to false ends the run at the step into
    /// room n: the index resets to 0 and gameComplete is set.
    /// </summary>
    public static List<bool> roomCanBePlayed = new List<bool>{
        true,
        true,
        true,
        true,
        true,
        true,
        true,
        true,
        true,
        true,
        true,
    };

    #endregion

    #region Pause Screen Popups

    public const int SOUL_IAP_PURCHASE_1_AMOUNT = 3000;
    public const int SOUL_IAP_PURCHASE_2_AMOUNT = 5000;
    public const int SOUL_IAP_PURCHASE_3_AMOUNT = 10000;
    public const int SOUL_IAP_PURCHASE_4_AMOUNT = 25000;

    /// <summary>
    /// Hex color string including its leading '#', the same form used in the color tags of
    /// EXIT_TO_MAIN_MENU_BODY.
    /// </summary>
    public const string NOT_ENOUGH_CURRENCY_COLOR = "#e14141";
    
    /// <summary>
    /// Renaming these constants does not change the text they carry; editing a value does.
    /// </summary>
    public const string PLAYER_DEATH_EVENT = "player_death";
    public const string DOUBLE_SOULS_EVENT = "double_souls";
    public const string REVIVE_EVENT = "player_revive";

    public const string REVIVED_BY_PURCHASE = "puchased_revive";
    public const string REVIVED_USING_ADS = "ad_watched";

    public const string SCREEN_VISIT = "screen_visit";
    public const string PAUSE_SCREEN_VISIT = "pause_screen_visit";

    public const string DAILY_CHALLENGE_NOTIFICATION = "daily_challenge_notification";

    public const string EXIT_TO_MAIN_MENU_TITLE = "EXIT TO MAIN MENU";
    /// <summary>
    /// string.Format template: {0} takes the soul amount and {1} the ectoplasm amount, each inside
    /// its own rich-text color tag. The \n breaks the body into two lines.
    /// </summary>
    public const string EXIT_TO_MAIN_MENU_BODY = "GO BACK TO THE MAIN MENU?\nYOU'LL EARN <color=#8dcbe7>{0} SOULS</color> AND <color=#99ffa6>{1} ECTOPLASM</color> BUT NO XP.";

    public const string QUIT_GAME_TITLE = "QUIT GAME?";
    public const string QUIT_GAME_BODY = "WOULD YOU LIKE TO QUIT CANDIES 'N CURSES?";

    public const string NEW_CHARM_OBTAINED_TITLE = "NEW CHARM OBTAINED!";
    public const string DUPLICATE_CHARM_FOUND_TITLE = "DUPLICATE CHARM FOUND";

    public const string CONNECTING_TO_STORE = "CONNECTING TO STORE...";
    public const string CREATING_SHARE_IMAGE = "CREATING SHARE IMAGE...";

    /// <summary>
    /// Rich-text font tag that names a font asset and a material; the inner quotes are escaped.
    /// </summary>
    public const string SOLD_OUT_LABEL = "<font=\"C&C_Info_Text_Font SDF\" material=\"C&C_Info_Text_Font SDF 11\">SOLD OUT</font>";

    public const string PAUSE_MENU_HELP = "<color=#8dcbe7>Select an icon to view details.";

    #endregion

    #region Items Obtained Types (Analytics)

    public const string SOUL_ITEM_TYPE = "soul";
    public const string ECTOPLASM_ITEM_TYPE = "ectoplasm";

    public const string FLASHLIGHT_ITEM_TYPE = "flashlight";
    public const string CHARM_ITEM_TYPE = "charm";

    public const string FLASHLIGHT_UPGRADE_ITEM_TYPE = "flashlight_upgrade";
    public const string CHARM_UPGRADE_ITEM_TYPE = "charm_upgrade";

    public const string IAP_ITEM_TYPE = "exchange";
    public const string DAILY_CHALLENGE_REWARD = "daily_challenge_reward";
    public const string REVIVE_ITEM_TYPE = "revive";
    public const string GAMEPLAY_ITEM_TYPE = "gameplay";

    public const string LOGIN_BONUS_ITEM_TYPE = "login_bonus";
    public const string REROLL_DAILY_CHALLENGE_ITEM_TYPE = "reroll_challenge";
    public const string RELOAD_DAILY_CHALLENGES_ITEM_TYPE = "reload_all_challenges";

    public const string DUPLICATE_CHARM_OBTAINED_ITEM_TYPE = "duplicate_charm";

    #endregion

    #region Daily Challenge Descriptions

    /// <summary>
    /// string.Format templates. The plain form uses {0} and {1}; the flashlight and charm forms
    /// also use {2}. Callers must pass at least that many arguments, or string.Format throws
    /// FormatException.
    /// </summary>
    public const string CHALLENGE_DESCRIPTION_DEFEAT_GHOST = "Defeat {0} {1}.";
    public const string CHALLENGE_DESCRIPTION_DEFEAT_GHOST_WITH_FLASHLIGHT = "Defeat {0} {1} using the {2}.";
    public const string CHALLENGE_DESCRIPTION_DEFEAT_GHOST_WITH_CHARM = "Defeat {0} {1} with the {2} equipped.";

    public const string CHALLENGE_DESCRIPTION_EAT_CANDIES = "Eat {0} candies.";
    public const string CHALLENGE_DESCRIPTION_EAT_CURSES = "Eat {0} curses.";

    /// <summary>
    /// These six descriptions have no placeholders and can be shown as they are.
    /// </summary>
    public const string CHALLENGE_DESCRIPTION_PURCHASE_FLASHLIGHT = "Purchase any flashlight.";
    public const string CHALLENGE_DESCRIPTION_PURCHASE_CHARM = "Purchase any charm.";

    public const string CHALLENGE_DESCRIPTION_UPGRADE_FLASHLIGHT = "Upgrade any flashlight.";
    public const string CHALLENGE_DESCRIPTION_UPGRADE_CHARM = "Upgrade any charm.";

    public const string CHALLENGE_DESCRIPTION_PURCHASE_ANYTHING = "Purchase a flashlight or a charm.";
    public const string CHALLENGE_DESCRIPTION_UPGRADE_ANYTHING = "Upgrade a flashlight or a charm.";
    #endregion

    #region Flashlight Constants

    #region Molli's Flashlight

    /// <summary>
    /// This group defines only levels 3 and 4, as Fire Fly Lantern does, and Buster Blade starts at
    /// level 2. Chance values here mix floats such as 0.01f with ints such as 15, so a new level's
    /// value should match the type and scale of its group.
    /// </summary>
    public const float MOLLI_FLASHLIGHT_DROP_HEART_CHANCE_LEVEL_3 = 0.01f;
    public const float MOLLI_FLASHLIGHT_DROP_HEART_CHANCE_LEVEL_4 = 0.03f;

    #endregion

    #region Atomic Fenix

    public const int ATOMIC_FENIX_DROP_FIRE_CHANCE_LEVEL_1 = 15;
    public const int ATOMIC_FENIX_DROP_FIRE_CHANCE_LEVEL_2 = 15;
    public const int ATOMIC_FENIX_DROP_FIRE_CHANCE_LEVEL_3 = 20;
    public const int ATOMIC_FENIX_DROP_FIRE_CHANCE_LEVEL_4 = 25;
 
    #endregion

    #region Pulverizer Torch

    //Charge Time
    public const int PULVERIZER_DELAY_LEVEL_1 = 4;
    public const int PULVERIZER_DELAY_LEVEL_2 = 4;
    public const int PULVERIZER_DELAY_LEVEL_3 = 4;
    public const int PULVERIZER_DELAY_LEVEL_4 = 3;

    //Recharge Time
    public const int PULVERIZER_RECHARGE_LEVEL_1 = 2;
    public const int PULVERIZER_RECHARGE_LEVEL_2 = 2;
    public const int PULVERIZER_RECHARGE_LEVEL_3 = 2;
    public const int PULVERIZER_RECHARGE_LEVEL_4 = 1;

    //Duration
    public const float PULVERIZER_PILLAR_DURATION_LEVEL_1 = 1.5f;
    public const float PULVERIZER_PILLAR_DURATION_LEVEL_2 = 1.5f;
    public const float PULVERIZER_PILLAR_DURATION_LEVEL_3 = 2.5f;
    public const float PULVERIZER_PILLAR_DURATION_LEVEL_4 = 2.5f;

    #endregion

    #region Fire Fly Lantern

    public const float FIRE_FLY_LANTERN_SOUL_DROP_LEVEL_3 = 0.10f;
    public const float FIRE_FLY_LANTERN_SOUL_DROP_LEVEL_4 = 0.15f;

    #endregion

    #region Torch Fly

    public const int TORCH_FLY_RECHARGE_LEVEL_1 = 1;
    public const int TORCH_FLY_RECHARGE_LEVEL_2 = 1;
    public const int TORCH_FLY_RECHARGE_LEVEL_3 = 0;
    public const int TORCH_FLY_RECHARGE_LEVEL_4 = 0;

    #endregion

    #region Virus Fly

    public const int VIRUS_FLY_POISON_CHANCE_LEVEL_1 = 15;
    public const int VIRUS_FLY_POISON_CHANCE_LEVEL_2 = 20;
    public const int VIRUS_FLY_POISON_CHANCE_LEVEL_3 = 20;
    public const int VIRUS_FLY_POISON_CHANCE_LEVEL_4 = 25;

    public const int VIRUS_FLY_POISON_DURATION_LEVEL_1 = 3;
    public const int VIRUS_FLY_POISON_DURATION_LEVEL_2 = 3;
    public const int VIRUS_FLY_POISON_DURATION_LEVEL_3 = 6;
    public const int VIRUS_FLY_POISON_DURATION_LEVEL_4 = 6;

    #endregion

    #region Buster Blade

    public const float BUSTER_BLADE_HEART_CHANCE_LEVEL_2 = 0.02f;
    public const float BUSTER_BLADE_HEART_CHANCE_LEVEL_3 = 0.04f;
    public const float BUSTER_BLADE_HEART_CHANCE_LEVEL_4 = 0.06f;

    #endregion

    #region Scorch Blade

    public const int SCORCH_BLADE_FLAME_DROP_LEVEL_1 = 15;
    public const int SCORCH_BLADE_FLAME_DROP_LEVEL_2 = 15;
    public const int SCORCH_BLADE_FLAME_DROP_LEVEL_3 = 15;
    public const int SCORCH_BLADE_FLAME_DROP_LEVEL_4 = 20;

    /// <summary>
    /// 00 is the decimal literal 0, since C# has no octal literals; the value first becomes nonzero
    /// at level 2.
    /// </summary>
    public const int SCORCH_BLADE_FLAME_WALL_LEVEL_1 = 00;
    public const int SCORCH_BLADE_FLAME_WALL_LEVEL_2 = 30;
    public const int SCORCH_BLADE_FLAME_WALL_LEVEL_3 = 30;
    public const int SCORCH_BLADE_FLAME_WALL_LEVEL_4 = 45;

    #endregion
    #endregion

    #region Flashlight Upgrade Screen Popup

    public const string NEW_FLASHLIGHT_RECIEVED_TITLE = "NEW FLASHLIGHT RECIEVED!";
    /// <summary>
    /// Takes one format argument in {0}.
    /// </summary>
    public const string FLASHLIGHT_LEVEL_UPGRADE = "LEVEL {0} UPGRADE"; 
    public const string FREE_REROLL = "FREE";

    #endregion

    #region IAP 

    public const string POPUP_ERROR = "UH-OH";
    public const string POPUP_PURCHASE_FAILURE_MESSAGE = "SOMETHING WENT WRONG WITH YOUR PURCHASE, PLEASE TRY AGAIN.";

    public const string PEPPERMINT_OF_SOULS = "PEPPERMINT OF SOULS";

    public const string SOUL_DOUBLER_DESCRIPTION = "MULTIPLIER";

    /// <summary>
    /// Path string with segments split by '/' and no file extension.
    /// </summary>
    public const string IAP_ITEM_REMOVE_ADS_ICON_PREFAB = "Prefabs/iAP/RemoveAdsIcon";

    public const string REMOVE_ADS = "REMOVE ADS";

    public const string NEW_IAP_RECIEVED_TITLE = "NEW ITEM RECIEVED!";

    public const string LAUNCH_SALE_ENDING_TITLE = "Launch Sale Ending!";
    public const string LAUNCH_SALE_ENDING_BODY = "Login now to get 50% off!";

    #endregion

}
