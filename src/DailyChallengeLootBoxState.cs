/*
 * Saved flag for whether the daily-challenge loot box has been claimed.
 */
using System;

[Serializable]
public class DailyChallengeLootBoxState {
    public bool claimed;

    public DailyChallengeLootBoxState() {
        claimed = false;
    }
}
