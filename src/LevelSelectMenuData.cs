using System;

/// <summary>
/// Saved state of the level select menu; it keeps nothing yet.
/// </summary>
[Serializable]
public class LevelSelectMenuData
{
}
