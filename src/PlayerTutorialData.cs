using System;

/// <summary>
/// Which tutorials the player has finished; a new save has finished none.
/// </summary>
[Serializable]
public class PlayerTutorialData
{
    public bool tutorialGameplayFinished;
    public bool tutorialCharmFinished;

    public PlayerTutorialData()
    {
        tutorialGameplayFinished = false;
        tutorialCharmFinished = false;
    }
}
