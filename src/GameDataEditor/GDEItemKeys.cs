/*
 * Names the game-data item keys that code refers to directly. The constants join schema and key
 * with an underscore in their names, and their values are the bare keys.
 */
namespace GameDataEditor
{
    /// <summary>
    /// Item keys of the game data that the code names, as "{Schema}_{ItemKey}" constants.
    /// </summary>
    public static class GDEItemKeys
    {
        /// <summary>
        /// Each value must match the item key in the data exactly, including case; a mismatch is
        /// not caught here.
        /// </summary>
        public const string Charm_bubbleGumCharm = "bubbleGumCharm";
        public const string Charm_pupCharm = "pupCharm";
        public const string Charm_rallyCharm = "rallyCharm";

        /// <summary>
        /// Keys of this kind are what FlashlightInfoWindow passes to the GDEFlashlightData
        /// constructor and what FlashlightPage uses to look up saved flashlight state.
        /// </summary>
        public const string Flashlight_MollisFlashlight = "MollisFlashlight";
        public const string Flashlight_GorgersLamp = "GorgersLamp";
        public const string Flashlight_FireflyLantern = "FireflyLantern";
        public const string Flashlight_BusterBlade9000 = "BusterBlade9000";
        public const string Flashlight_ScorchBlade9000R = "ScorchBlade9000R";
        public const string Flashlight_BlightBlade9000X = "BlightBlade9000X";

        public const string Pickup_heart = "heart";
        public const string Pickup_soulHeart = "soulHeart";
        public const string Pickup_smallSoul = "smallSoul";

        public const string Room_HauntedRoom = "HauntedRoom";
        public const string Room_TreasureRoom = "TreasureRoom";
        public const string Room_HellRoom = "HellRoom";
        public const string Room_UndeadRoom = "UndeadRoom";
        public const string Room_GooeyRoom = "GooeyRoom";
        public const string Room_PumpkinRoom = "PumpkinRoom";
        public const string Room_EvilRoom = "EvilRoom";

        public const string Treasure_MoonlitBubblegum = "MoonlitBubblegum";
        public const string Treasure_YoloHaloBar = "YoloHaloBar";
    }
}
