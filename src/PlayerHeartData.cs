using System;

/// <summary>
/// The player's heart containers and soul hearts for the start of a run, and the heart spirits
/// collected toward the next container (three make one; heartSpiritsToBeAdded waits to be shown on
/// the menu).
/// </summary>
[Serializable]
public class PlayerHeartData
{
    public int hearts;
    public int soulHearts;
    public int heartSpirits;
    public int heartSpiritsToBeAdded;

    public PlayerHeartData()
    {
        hearts = 3;
        soulHearts = 0;
        heartSpirits = 0;
        heartSpiritsToBeAdded = 0;
    }
}
