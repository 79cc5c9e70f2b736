namespace GameDataEditor
{
    /// <summary>
    /// Flashlight upgrade levels, compared as ints with FlashlightEntity.upgradeLevel.
    /// </summary>
    public enum PowerupLevel
    {
        ItemLevel_1 = 1,
        ItemLevel_2 = 2,
        ItemLevel_3 = 3,
        ItemLevel_4 = 4
    }
}
