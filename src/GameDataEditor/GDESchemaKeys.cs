namespace GameDataEditor
{
    /// <summary>
    /// Schema names of the game data that the code names.
    /// </summary>
    public static class GDESchemaKeys
    {
        public const string Room = "Room";
        public const string Treasure = "Treasure";
    }
}
