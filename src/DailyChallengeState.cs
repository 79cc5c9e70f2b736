/*
 * Describes one daily challenge: its progress (count toward maxCount), its claimed, complete and
 * notified flags, and any ghost, charm or flashlight requirement. The reward and description
 * methods branch on the same fields. A non-empty ghostId makes it a defeat challenge, and a
 * maxCount of 1 or less then selects the single-boss rewards and wording. Without a ghost, the
 * kind flags choose the description, while rewards use the misc values. The reroll cost doubles
 * with each reroll.
 */
using System;
using UnityEngine;
using GameDataEditor;

[Serializable]
public class DailyChallengeState {
    public string id;
    public int count; 
    public int maxCount;
    public bool complete;
    public bool claimed;
    public int rerollTimes;
    public bool notified;

    /// <summary>
    /// The constructor leaves these flags at their default of false. getDescription checks them in
    /// a fixed order, so when several are set only the first one in that order is used.
    /// </summary>
    public bool candyChallenge;
    public bool curseChallenge;
    public bool purchaseFlashlightChallenge;
    public bool upgradeFlashlightChallenge;
    public bool purchaseCharmChallenge;
    public bool upgradeCharmChallenge;
    public bool purchaseAnyChallenge;
    public bool upgradeAnyChallenge;
    
    public string ghostId;
    public string charmRequirement;
    public string flashlightRequirement;

public DailyChallengeState() {
        count = 0;
        maxCount = 0;
        rerollTimes = 0;
        claimed = false;
        notified = false;
        complete = false;
        ghostId = String.Empty;
        charmRequirement = String.Empty;
        flashlightRequirement = String.Empty;
    }

    public bool invalid() {
        // A maxCount of zero or less counts as invalid, which includes the constructor's default
        // of 0 until a target is set.
        return maxCount <= 0;
    }

    public int getRerollCost() {
        // The cost doubles per reroll. If COST_TO_REROLL were 10, rerollTimes of 0, 1 and 3 would
        // cost 10, 20 and 80.
        return Mathf.FloorToInt(Mathf.Pow(2, rerollTimes) * GameSettings.COST_TO_REROLL);
    }

    public int getSoulReward() {
        int reward = 0;
        if(!String.IsNullOrEmpty(ghostId)) {
            // A ghost target of 1 or less pays the flat boss reward. Larger targets pay base +
            // multiplier × maxCount, so base 50, multiplier 5 and maxCount 10 give 100.
            if(maxCount <= 1) {
                reward = GameSettings.CHALLENGE_REWARD_SOULS_DEFEAT_GHOST_BOSS;
            }
            else {
                reward = GameSettings.CHALLENGE_REWARD_SOULS_DEFEAT_GHOST + (GameSettings.CHALLENGE_SOUL_MULTIPLIER * maxCount);
            }
        }
        else {
            // Non-ghost challenges use the misc base with the same per-target scaling, so their
            // reward still grows with maxCount.
            reward = GameSettings.CHALLENGE_REWARD_SOULS_MISC + (GameSettings.CHALLENGE_SOUL_MULTIPLIER * maxCount);
        }
        return reward;
    }

    public int getEctoplasmReward() {
        int reward = 0;
        // Same branches as getSoulReward, using the ectoplasm settings.
        if(!String.IsNullOrEmpty(ghostId)) {
            if(maxCount <= 1) {
                reward = GameSettings.CHALLENGE_REWARD_ECTOPLASM_DEFEAT_GHOST_BOSS;
            }
            else {
                reward = GameSettings.CHALLENGE_REWARD_ECTOPLASM_DEFEAT_GHOST + (GameSettings.CHALLENGE_ECTOPLASM_MULTIPLIER * maxCount);
            }
        }
        else {
            reward = GameSettings.CHALLENGE_REWARD_ECTOPLASM_MISC + (GameSettings.CHALLENGE_ECTOPLASM_MULTIPLIER * maxCount);
        }
        return reward;
    }

    public override string ToString() {
        return String.Format("Count={0} Reroll Times={1} Claimed={2} Notified={3}", count, rerollTimes, claimed, notified);
    }

    public string getDescription() {
        // Returned unchanged when there is no ghostId and no kind flag is set.
        string description = "???";
        if(!String.IsNullOrEmpty(ghostId)) {
             if(!String.IsNullOrEmpty(flashlightRequirement)) {
                // The first format argument is "the" for a single target and the count otherwise,
                // and getGhostName adds the plural. A flashlight requirement takes precedence over
                // a charm requirement when both are set.
                description = String.Format(GameSettings.CHALLENGE_DESCRIPTION_DEFEAT_GHOST_WITH_FLASHLIGHT, maxCount <= 1 ? "the" : maxCount.ToString(), getGhostName(), getFlashlightName());
            }
            else if(!String.IsNullOrEmpty(charmRequirement)) {
                description = String.Format(GameSettings.CHALLENGE_DESCRIPTION_DEFEAT_GHOST_WITH_CHARM, maxCount <= 1 ? "the" : maxCount.ToString(), getGhostName(), getCharmName());
            }
             else {
                description = String.Format(GameSettings.CHALLENGE_DESCRIPTION_DEFEAT_GHOST, maxCount <= 1 ? "the" : maxCount.ToString(), getGhostName());
            }
        }
        else if(candyChallenge) {
            description = String.Format(GameSettings.CHALLENGE_DESCRIPTION_EAT_CANDIES, maxCount);
        }
        else if(curseChallenge) {
            description = String.Format(GameSettings.CHALLENGE_DESCRIPTION_EAT_CURSES, maxCount);
        }
        else if(purchaseFlashlightChallenge) {
            description = GameSettings.CHALLENGE_DESCRIPTION_PURCHASE_FLASHLIGHT;
        }
        else if(purchaseCharmChallenge) {
            description = GameSettings.CHALLENGE_DESCRIPTION_PURCHASE_CHARM;
        }
        else if(upgradeFlashlightChallenge) {
            description = GameSettings.CHALLENGE_DESCRIPTION_UPGRADE_FLASHLIGHT;
        }
        else if(upgradeCharmChallenge) {
            description = GameSettings.CHALLENGE_DESCRIPTION_UPGRADE_CHARM;
        }
        else if(purchaseAnyChallenge) {
            description = GameSettings.CHALLENGE_DESCRIPTION_PURCHASE_ANYTHING;
        }
        else if(upgradeAnyChallenge) {
            description = GameSettings.CHALLENGE_DESCRIPTION_UPGRADE_ANYTHING;
        }
        return description;
    }

    public string getGhostName() {
        if(String.IsNullOrEmpty(ghostId)) {
            return String.Empty;
        }

        // The name comes from the bestiary data for ghostId, with "s" appended only when maxCount
        // is above 1; maxCount 3 gives the plural form.
        return new GDEBestiaryData(ghostId).name + (maxCount > 1 ? "s" : String.Empty);
    }

    public string getFlashlightName() {
        if(String.IsNullOrEmpty(flashlightRequirement)) {
            return String.Empty;
        }

        // An empty requirement returns an empty string without a data lookup, which keeps
        // getDescription's fallbacks free of lookups.
        return new GDEFlashlightData(flashlightRequirement).name;
    }

    public string getCharmName() {
        if(String.IsNullOrEmpty(charmRequirement)) {
            return String.Empty;
        }

        return new GDECharmData(charmRequirement).name;
    }
}
