/*
 * Supplies Selectionator with a spawn weight for one pickup record. Each call reads the current
 * combo and modifiers from the GameController's GameState, so the weight follows the run as it
 * changes. gameController and data must both be set before a weight is read.
 */
using GameDataEditor;

public class PickupSelector : Selectionator.ISelectable 
{
    public GameController gameController { get; set; }
    public GDEPickupData data { get; set; }

    /// <summary>
    /// The setter discards its value; every read of SelectionWeight recomputes the weight.
    /// </summary>
    public float SelectionWeight { get { return getWeight(); } set { } }

    public float GetSelectionWeight()
    {
        return getWeight();
    }

    public float getWeight()
    {
        GameState gameState = gameController.gameState;

        float percentSpawned = 0.0f;

        // Tier boundaries come from GameSettings: a combo of 9 reads lowChanceSpawned, 10 to 24
        // read mediumChanceSpawned, and 25 and above read highChanceSpawned.
        if (gameState.currentCombo < GameSettings.LOW_COMBO_AMOUNT)
        {
            percentSpawned = data.lowChanceSpawned;
        }
        else if (gameState.currentCombo >= GameSettings.LOW_COMBO_AMOUNT && gameState.currentCombo < GameSettings.GOLDEN_COMBO_AMOUNT)
        {
            percentSpawned = data.mediumChanceSpawned;
        }
        else
        {
            percentSpawned = data.highChanceSpawned;
        }

        // Only these keys are scaled, each matched exactly. A medium-tier weight of 0.2 for
        // mediumSoul with soulBigDropMultiplier 1.5 gives 0.3; every other pickup keeps its tier
        // weight.
        if (data.Key.Equals(GDEItemKeys.Pickup_heart) || data.Key.Equals(GDEItemKeys.Pickup_soulHeart) )
        {
            percentSpawned *= gameState.heartDropMultiplier;
        }
        else if (data.Key.Equals("ectoplasm") )
        {
            percentSpawned *= gameState.ectoplasmDropMultiplier;
        }
        else if (data.Key.Equals("mediumSoul") || data.Key.Equals("largeSoul"))
        {
            percentSpawned *= gameState.soulBigDropMultiplier;
        }

        return percentSpawned;
    }

    /// <summary>
    /// Plain storage; nothing here sets or reads it.
    /// </summary>
    public float AdjustedSelectionWeight { get; set; }
}
