/*
 * Saved daily-challenge progress: the loot box state, the active challenges, the ids of completed
 * ones, and the last load time in ticks, which starts at DateTime.MinValue (0 ticks).
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DailyChallengeData {
    public DailyChallengeLootBoxState lootBox;
    public List<DailyChallengeState> currentChallenges;
    public List<string> completedChallenges;
    public long lastLoadedDailyChallenge;

    public DailyChallengeData() {
        lootBox = new DailyChallengeLootBoxState();
        currentChallenges = new List<DailyChallengeState>();
        completedChallenges = new List<string>();
        lastLoadedDailyChallenge = DateTime.MinValue.Ticks;
    }
}
