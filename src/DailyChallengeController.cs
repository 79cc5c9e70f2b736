/*
 * Maintains the player's daily challenges in playerData.dailyChallengeData. They are generated
 * once per calendar day, or sooner when the stored set is short or invalid. One challenge can be
 * rerolled in place, and game events advance them. A generated set is two ghost-defeat challenges
 * followed by one challenge of a type drawn from getChallengeTypes, with targets scaled to player
 * level through getMaxRange. The event handlers share one pattern: skip complete challenges, count
 * the event on matching ones, and mark any whose count has reached maxCount complete. They then
 * notify the last challenge completed in that pass, unless it was already notified, and save.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using AssemblyCSharp;
using GameDataEditor;

public class DailyChallengeController : ZennoMexController {
    public override void onApplicationStart() {
        PlayerData playerData = m_dataController.playerData;
        DateTime today = DateTime.Today;
        DateTime lastChallenge = new DateTime(playerData.dailyChallengeData.lastLoadedDailyChallenge);
        // The stored value and today are both local midnights, so the gap is always whole days. A
        // load yesterday gives 24 hours and a reload; a load earlier today gives 0. Fewer than
        // three challenges, or any invalid one, also forces a reload.
        if((today - lastChallenge).TotalHours >= 24 || playerData.dailyChallengeData.currentChallenges.Count < 3 || playerData.dailyChallengeData.currentChallenges.Any(x => x.invalid())) {
            reloadDailyChallenges();

            // Storing today's midnight rather than the current time makes the next reload happen
            // on the next calendar day, not 24 hours after this launch.
            playerData.dailyChallengeData.lastLoadedDailyChallenge = today.Ticks;
            m_dataController.save();
        }
    }

    /// <summary>
    /// Replaces the loot box and the challenge list wholesale, discarding current progress; saving
    /// is left to the caller. It needs at least two seen beastiary entries, because the first ghost
    /// draw indexes the seen list and the second draws again after one entry is removed.
    /// </summary>
    public void reloadDailyChallenges() {
        PlayerData playerData = m_dataController.playerData;

        playerData.dailyChallengeData.lootBox = new DailyChallengeLootBoxState();
        playerData.dailyChallengeData.currentChallenges = new List<DailyChallengeState>();

        List<BeastiaryState> seenBeastiary = playerData.beastiaryData.beastiaryStates.FindAll(x => x.seen);
        List<FlashlightState> purchasedFlashlights = playerData.flashlightStates.FindAll(x => x.purchased);
        List<CharmState> purchasedCharms = playerData.charmData.charmStates.FindAll(x => x.purchased);
        DailyChallengeState ghostChallenge1 = new DailyChallengeState();
        BeastiaryState seenBeastiaryEntry = seenBeastiary[UnityEngine.Random.Range(0, seenBeastiary.Count)];
        // Unity's integer Random.Range excludes its maximum, so Range(0, 100) > 50 holds for 51 to
        // 99, a 49 percent chance. A flashlight requirement is only considered when more than one
        // flashlight is purchased.
        FlashlightState purchasedFlashlight = purchasedFlashlights.Count > 1 && UnityEngine.Random.Range(0, 100) > 50 ? purchasedFlashlights[UnityEngine.Random.Range(0, purchasedFlashlights.Count)] : null;
        // A charm requirement is considered only with more than two purchased charms, and then
        // with a 19 percent chance (81 to 99).
        CharmState purchasedCharm = purchasedCharms.Count > 2 && UnityEngine.Random.Range(0, 100) > 80 ? purchasedCharms[UnityEngine.Random.Range(0, purchasedCharms.Count)] : null;
        ghostChallenge1.ghostId = seenBeastiaryEntry.id;
        // A boss needs one defeat. Other ghosts take a target from indices below getMaxRange: a
        // level 4 player always gets 25, level 10 gets 25 or 50, and level 20 can get any of the
        // three.
        ghostChallenge1.maxCount = seenBeastiaryEntry.isBoss() ? 1 : new int[]{ 25, 50, 99 }[UnityEngine.Random.Range(0, getMaxRange())];
        ghostChallenge1.flashlightRequirement = purchasedFlashlight != null ? purchasedFlashlight.id : string.Empty;
        // The charm is used only when no flashlight requirement was picked, so a challenge carries
        // at most one equipment requirement.
        ghostChallenge1.charmRequirement = (purchasedFlashlight == null && purchasedCharm != null) ? purchasedCharm.id : string.Empty;
        // Removing the picked entries keeps the second ghost challenge from reusing this ghost,
        // flashlight or charm. The charm is removed only when it actually became the requirement.
        seenBeastiary.Remove(seenBeastiaryEntry);
        if(purchasedFlashlight != null) {
            purchasedFlashlights.Remove(purchasedFlashlight);
        }
        if(purchasedCharm != null && purchasedFlashlight == null) {
            purchasedCharms.Remove(purchasedCharm);
        }
        playerData.dailyChallengeData.currentChallenges.Add(ghostChallenge1);

        // The second ghost challenge is drawn the same way from the reduced pools. Nothing is
        // removed afterwards because no further ghost challenge is drawn.
        DailyChallengeState ghostChallenge2 = new DailyChallengeState();
        seenBeastiaryEntry = seenBeastiary[UnityEngine.Random.Range(0, seenBeastiary.Count)];
        purchasedFlashlight = purchasedFlashlights.Count > 1 && UnityEngine.Random.Range(0, 100) > 50 ? purchasedFlashlights[UnityEngine.Random.Range(0, purchasedFlashlights.Count)] : null;
        purchasedCharm = purchasedCharms.Count > 2 && UnityEngine.Random.Range(0, 100) > 80 ? purchasedCharms[UnityEngine.Random.Range(0, purchasedCharms.Count)] : null;
        ghostChallenge2.ghostId = seenBeastiaryEntry.id;
        ghostChallenge2.maxCount = seenBeastiaryEntry.isBoss() ? 1 : new int[] { 25, 50, 99 }[UnityEngine.Random.Range(0, getMaxRange())];
        ghostChallenge2.flashlightRequirement = purchasedFlashlight != null ? purchasedFlashlight.id : string.Empty;
        ghostChallenge2.charmRequirement = (purchasedFlashlight == null && purchasedCharm != null) ? purchasedCharm.id : string.Empty;
        playerData.dailyChallengeData.currentChallenges.Add(ghostChallenge2);
        
        DailyChallengeState challenge = new DailyChallengeState();
        // Locked flashlights and hidden charms are not counted as buyable, so they never make a
        // purchase challenge available.
        int unpurchasedFlashlightCount = playerData.flashlightStates.Count(x => !x.purchased && !x.locked);
        int unpurchasedCharmCount = playerData.charmData.charmStates.Count(x => !x.purchased && !x.hidden);
        // Upgradeable means level at most upgrades: levels start at 1 and go to upgrades + 1.
        int upgradeableFlashlightCount = playerData.flashlightStates.Count(x => (x.purchased && x.level <= x.upgrades));
        int upgradeableCharmCount = playerData.charmData.charmStates.Count(x => (x.purchased && x.level <= x.upgrades));
        // Only the types that can be done are drawn.
        List<int> challengeTypes = getChallengeTypes(unpurchasedFlashlightCount, unpurchasedCharmCount, upgradeableFlashlightCount, upgradeableCharmCount);
        // A uniform pick from the allowed types. Types 0 and 1 are always present, so the list is
        // never empty.
        int nextChallenge = challengeTypes[UnityEngine.Random.Range(0, challengeTypes.Count)];
        if(nextChallenge == 0) {
            challenge.candyChallenge = true;
            // Candy and curse targets of 3, 6 or 9 use the same level scaling as ghost targets.
            challenge.maxCount = new int[] { 3, 6, 9 }[UnityEngine.Random.Range(0, getMaxRange())];
        }
        else if(nextChallenge == 1) {
            challenge.curseChallenge = true;
            challenge.maxCount = new int[] { 3, 6, 9 }[UnityEngine.Random.Range(0, getMaxRange())];
        }
        else if(nextChallenge == 2) {
            challenge.purchaseFlashlightChallenge = true;
            // Purchase and upgrade challenges need a single qualifying action.
            challenge.maxCount = 1;
        }
        else if(nextChallenge == 3) {
            challenge.purchaseCharmChallenge = true;
            challenge.maxCount = 1;
        }
        else if(nextChallenge == 4) {
            challenge.upgradeFlashlightChallenge = true;
            challenge.maxCount = 1;
        }
        else if(nextChallenge == 5) {
            challenge.upgradeCharmChallenge = true;
            challenge.maxCount = 1;
        }
        else if(nextChallenge == 6) {
            challenge.purchaseAnyChallenge = true;
            challenge.maxCount = 1;
        }
        else if(nextChallenge == 7) {
            challenge.upgradeAnyChallenge = true;
            challenge.maxCount = 1;
        }
        // The list always ends up ordered ghost, ghost, then the other challenge, three in all.
        playerData.dailyChallengeData.currentChallenges.Add(challenge);
    }

    /// <summary>
    /// Replaces the given challenge at its position with a freshly drawn one, carrying over its
    /// reroll count plus one. The position comes from IndexOf, so p_rerollState must be an element
    /// of the current list.
    /// </summary>
    public void rerollSelectedChallenge(DailyChallengeState p_rerollState) {
        PlayerData playerData = m_dataController.playerData;

        int rerollTimes = p_rerollState.rerollTimes;
        int challengeReplacementIndex = playerData.dailyChallengeData.currentChallenges.IndexOf(p_rerollState);

        // Range(0, 2) yields 0 or 1, a 50/50 choice between a ghost challenge and another type,
        // whatever kind the replaced slot held.
        int randomReroll = UnityEngine.Random.Range(0, 2);
        if(randomReroll == 0) {
            // Pools come fresh from player data and use the same draw rules and chances as
            // reloadDailyChallenges.
            List<BeastiaryState> seenBeastiary = playerData.beastiaryData.beastiaryStates.FindAll(x => x.seen);
            List<FlashlightState> purchasedFlashlights = playerData.flashlightStates.FindAll(x => x.purchased);
            List<CharmState> purchasedCharms = playerData.charmData.charmStates.FindAll(x => x.purchased);
            DailyChallengeState ghostChallenge = new DailyChallengeState();
            BeastiaryState seenBeastiaryEntry = seenBeastiary[UnityEngine.Random.Range(0, seenBeastiary.Count)];
            FlashlightState purchasedFlashlight = purchasedFlashlights.Count > 1 && UnityEngine.Random.Range(0, 100) > 50 ? purchasedFlashlights[UnityEngine.Random.Range(0, purchasedFlashlights.Count)] : null;
            CharmState purchasedCharm = purchasedCharms.Count > 2 && UnityEngine.Random.Range(0, 100) > 80 ? purchasedCharms[UnityEngine.Random.Range(0, purchasedCharms.Count)] : null;
            ghostChallenge.ghostId = seenBeastiaryEntry.id;
            ghostChallenge.maxCount = seenBeastiaryEntry.isBoss() ? 1 : new int[] { 25, 50, 99 }[UnityEngine.Random.Range(0, getMaxRange())];
            ghostChallenge.flashlightRequirement = purchasedFlashlight != null ? purchasedFlashlight.id : string.Empty;
            ghostChallenge.charmRequirement = (purchasedFlashlight == null && purchasedCharm != null) ? purchasedCharm.id : string.Empty;
            ghostChallenge.rerollTimes = rerollTimes + 1;
            playerData.dailyChallengeData.currentChallenges[challengeReplacementIndex] = ghostChallenge;
        }
        else {
            DailyChallengeState challenge = new DailyChallengeState();
            // The same availability counts and type selection as the third challenge in
            // reloadDailyChallenges.
            int unpurchasedFlashlightCount = playerData.flashlightStates.Count(x => !x.purchased && !x.locked);
            int unpurchasedCharmCount = playerData.charmData.charmStates.Count(x => !x.purchased && !x.hidden);
            int upgradeableFlashlightCount = playerData.flashlightStates.Count(x => (x.purchased && x.level <= x.upgrades));
            int upgradeableCharmCount = playerData.charmData.charmStates.Count(x => (x.purchased && x.level <= x.upgrades));
            List<int> challengeTypes = getChallengeTypes(unpurchasedFlashlightCount, unpurchasedCharmCount, upgradeableFlashlightCount, upgradeableCharmCount);
            int nextChallenge = challengeTypes[UnityEngine.Random.Range(0, challengeTypes.Count)];
            if(nextChallenge == 0) {
                challenge.candyChallenge = true;
                challenge.maxCount = new int[] { 3, 6, 9 }[UnityEngine.Random.Range(0, getMaxRange())];
            }
            else if(nextChallenge == 1) {
                challenge.curseChallenge = true;
                challenge.maxCount = new int[] { 3, 6, 9 }[UnityEngine.Random.Range(0, getMaxRange())];
            }
            else if(nextChallenge == 2) {
                challenge.purchaseFlashlightChallenge = true;
                challenge.maxCount = 1;
            }
            else if(nextChallenge == 3) {
                challenge.purchaseCharmChallenge = true;
                challenge.maxCount = 1;
            }
            else if(nextChallenge == 4) {
                challenge.upgradeFlashlightChallenge = true;
                challenge.maxCount = 1;
            }
            else if(nextChallenge == 5) {
                challenge.upgradeCharmChallenge = true;
                challenge.maxCount = 1;
            }
            else if(nextChallenge == 6) {
                challenge.purchaseAnyChallenge = true;
                challenge.maxCount = 1;
            }
            else if(nextChallenge == 7) {
                challenge.upgradeAnyChallenge = true;
                challenge.maxCount = 1;
            }
            challenge.rerollTimes = rerollTimes + 1;
            playerData.dailyChallengeData.currentChallenges[challengeReplacementIndex] = challenge;
        }
    }

    /// <summary>
    /// p_enemyName is matched against each challenge's ghostId. A flashlight requirement takes
    /// precedence over a charm requirement, and a challenge with neither counts every defeat of
    /// that ghost.
    /// </summary>
    public void OnDefeatGhost(string p_enemyName) {
        DailyChallengeState completedChallenge = null;

        PlayerData playerData = m_dataController.playerData;
        for(int i = 0; i < playerData.dailyChallengeData.currentChallenges.Count; i++) {
            DailyChallengeState daily = playerData.dailyChallengeData.currentChallenges[i];
            if(daily.complete) {
                continue;
            }

            string ghostId = daily.ghostId;
            if(!string.IsNullOrEmpty(ghostId) && ghostId.Equals(p_enemyName)) {
                if(!string.IsNullOrEmpty(daily.flashlightRequirement)) {
                    // The requirement is compared with the id of the flashlight equipped in the
                    // current game state.
                    if(daily.flashlightRequirement.Equals(m_gameController.gameState.equipedFlashlight)) {
                        daily.count += 1;
                    }
                }
                else if(!string.IsNullOrEmpty(daily.charmRequirement)) {
                    // Charms are checked on the state of the equipped flashlight, so the required
                    // charm must be attached to the flashlight in use.
                    FlashlightState currentFlashlight = m_dataController.playerData.getFlashlightState(m_gameController.gameState.equipedFlashlight);
                    if(currentFlashlight.charms.Contains(daily.charmRequirement)) {
                        daily.count += 1;
                    }
                }
                else {
                    daily.count += 1;
                }
            }

            // This check runs for every incomplete challenge, not only the matched ones. Any
            // challenge already at its target is marked complete here too.
            if(daily.count >= daily.maxCount) {
                daily.complete = true;
                // Only the last challenge completed in this pass is kept. If two complete
                // together, only the later one in the list is notified now, and the other keeps
                // notified false.
                completedChallenge = daily;
            }
        }

        BeastiaryState beastiaryState = playerData.beastiaryData.getBeastiaryState(p_enemyName);
        // The defeat count grows on every call, whether or not any challenge matched.
        beastiaryState.defeatedCount += 1;

        // The notified flag keeps a challenge from being announced twice.
        if(completedChallenge != null && !completedChallenge.notified) {
            showNotificationForChallenge(completedChallenge);
        }

        // Saves on every defeat, including when nothing changed in the challenges.
        m_dataController.save();
    }

    public void OnTreasureEaten(GDETreasureData p_treasureData) {
        DailyChallengeState completedChallenge = null;

        PlayerData playerData = m_dataController.playerData;
        for(int i = 0; i < playerData.dailyChallengeData.currentChallenges.Count; i++) {
            DailyChallengeState daily = playerData.dailyChallengeData.currentChallenges[i];
            if(daily.complete) {
                continue;
            }

            // Candy challenges count only candy treasures, and curse challenges count only curses.
            if(daily.candyChallenge && p_treasureData.treasureType == "CANDY") {
                daily.count += 1;
            }
            else if(daily.curseChallenge && p_treasureData.treasureType == "CURSE") {
                daily.count += 1;
            }

            if(daily.count >= daily.maxCount) {
                daily.complete = true;
                completedChallenge = daily;
            }
        }

        TreasureState treasureState = playerData.treasureData.getTreasureState(p_treasureData.Key);
        // AchievementsController.OnTreasureEaten reads eatenCount, so it sees this treasure only
        // if called after this method.
        treasureState.eatenCount += 1;

        if(completedChallenge != null && !completedChallenge.notified) {
            showNotificationForChallenge(completedChallenge);
        }

        m_dataController.save();
    }

    public void OnPurchaseFlashlight() {
        DailyChallengeState completedChallenge = null;

        PlayerData playerData = m_dataController.playerData;
        for(int i = 0; i < playerData.dailyChallengeData.currentChallenges.Count; i++) {
            DailyChallengeState daily = playerData.dailyChallengeData.currentChallenges[i];
            if(daily.complete) {
                continue;
            }

            // Both flashlight-purchase challenges and any-purchase challenges count a flashlight
            // purchase.
            if(daily.purchaseFlashlightChallenge || daily.purchaseAnyChallenge) {
                daily.count += 1;
            }

            if(daily.count >= daily.maxCount) {
                daily.complete = true;
                completedChallenge = daily;
            }
        }

        if(completedChallenge != null && !completedChallenge.notified) {
            showNotificationForChallenge(completedChallenge);
        }

        m_dataController.save();
    }

    public void OnPurchaseCharm() {
        DailyChallengeState completedChallenge = null;

        PlayerData playerData = m_dataController.playerData;
        for(int i = 0; i < playerData.dailyChallengeData.currentChallenges.Count; i++) {
            DailyChallengeState daily = playerData.dailyChallengeData.currentChallenges[i];
            if(daily.complete) {
                continue;
            }

            // A charm purchase advances charm-purchase and any-purchase challenges.
            if(daily.purchaseCharmChallenge || daily.purchaseAnyChallenge) {
                daily.count += 1;
            }

            if(daily.count >= daily.maxCount) {
                daily.complete = true;
                completedChallenge = daily;
            }
        }

        if(completedChallenge != null && !completedChallenge.notified) {
            showNotificationForChallenge(completedChallenge);
        }

        m_dataController.save();
    }

    public void OnUpgradeFlashlight() {
        DailyChallengeState completedChallenge = null;

        PlayerData playerData = m_dataController.playerData;
        for(int i = 0; i < playerData.dailyChallengeData.currentChallenges.Count; i++) {
            DailyChallengeState daily = playerData.dailyChallengeData.currentChallenges[i];
            if(daily.complete) {
                continue;
            }

            // A flashlight upgrade advances flashlight-upgrade and any-upgrade challenges.
            if(daily.upgradeFlashlightChallenge || daily.upgradeAnyChallenge) {
                daily.count += 1;
            }

            if(daily.count >= daily.maxCount) {
                daily.complete = true;
                completedChallenge = daily;
            }
        }

        if(completedChallenge != null && !completedChallenge.notified) {
            showNotificationForChallenge(completedChallenge);
        }

        m_dataController.save();
    }

    public void OnUpgradeCharm() {
        DailyChallengeState completedChallenge = null;

        PlayerData playerData = m_dataController.playerData;
        for(int i = 0; i < playerData.dailyChallengeData.currentChallenges.Count; i++) {
            DailyChallengeState daily = playerData.dailyChallengeData.currentChallenges[i];
            if(daily.complete) {
                continue;
            }

            // A charm upgrade advances charm-upgrade and any-upgrade challenges.
            if(daily.upgradeCharmChallenge || daily.upgradeAnyChallenge) {
                daily.count += 1;
            }

            if(daily.count >= daily.maxCount) {
                daily.complete = true;
                completedChallenge = daily;
            }
        }

        if(completedChallenge != null && !completedChallenge.notified) {
            showNotificationForChallenge(completedChallenge);
        }

        m_dataController.save();
    }

    private void showNotificationForChallenge(DailyChallengeState p_challenge) {
        // Set before the views are looked up, so the challenge counts as notified even if neither
        // view is present. When both views are present, both show it.
        p_challenge.notified = true;

        GameHud gameHud = m_viewController.getView<GameHud>(ViewDefinition.GAME_HUD);
        if(gameHud) {
            gameHud.m_dailyChallengeNotification.onChallengeComplete(p_challenge);
        }

        MainMenuScreen mainmenu = m_viewController.getView<MainMenuScreen>(ViewDefinition.MAIN_MENU);
        if(mainmenu) {
            mainmenu.showChallengeCompleteNotification(p_challenge);
        }
    }

    /// <summary>
    /// The challenge types that can be done, by number: candy (0) and curse (1) always; purchase
    /// flashlight (2), purchase charm (3), upgrade flashlight (4), upgrade charm (5), purchase any (6)
    /// and upgrade any (7) while something is left to buy or upgrade.
    /// </summary>
    private List<int> getChallengeTypes(int p_unpurchasedFlashlights, int p_unpurchasedCharms, int p_upgradeableFlashlights, int p_upgradeableCharms) {
        // For example, 0 unpurchased flashlights, 2 unpurchased charms and nothing upgradeable
        // gives {0, 1, 3, 6}.
        List<int> challengeTypes = new List<int> { 0, 1 };
        if(p_unpurchasedFlashlights > 0) challengeTypes.Add(2);
        if(p_unpurchasedCharms > 0) challengeTypes.Add(3);
        if(p_upgradeableFlashlights > 0) challengeTypes.Add(4);
        if(p_upgradeableCharms > 0) challengeTypes.Add(5);
        if((p_unpurchasedFlashlights + p_unpurchasedCharms) > 0) challengeTypes.Add(6);
        if((p_upgradeableFlashlights + p_upgradeableCharms) > 0) challengeTypes.Add(7);
        return challengeTypes;
    }

    /// <summary>
    /// Levels 1 to 5 give 1, levels 6 to 15 give 2, and higher levels give 3. The result is used as
    /// an exclusive upper bound, so it picks from the first 1, 2 or 3 entries of the three-entry
    /// target arrays.
    /// </summary>
    private int getMaxRange() {
        int range = 0;

        PlayerData playerData = m_dataController.playerData;
        if(playerData.levelData.level <= 5) {
            range = 1;
        }
        else if(playerData.levelData.level <= 15) {
            range = 2;
        }
        else {
            range = 3;
        }

        return range;
    }
}
