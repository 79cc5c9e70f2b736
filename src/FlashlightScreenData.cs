using System;

/// <summary>
/// Saved state of the flashlight screen: the selected page and the game mode (0 play, 1 boss rush,
/// 2 single room, 3 single boss).
/// </summary>
[Serializable]
public class FlashlightScreenData
{
    public int currentPage;
    public int currentGameMode;

    public FlashlightScreenData()
    {
        currentPage = 0;
        currentGameMode = 0;
    }
}
