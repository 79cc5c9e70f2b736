using System;
using System.Linq;
using System.Reflection;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Job 12: daily challenges are drawn each day, advance on kills, treasures, purchases and upgrades,
/// are claimed, rerolled and reloaded; the loot box; the menu and HUD notifications.
/// </summary>
public class DailyChallengeTests
{
	private static Button button(object p_view, string p_field)
	{
		return (Button)p_view.GetType().GetField(p_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(p_view);
	}

	private static DailyChallengeState challenge(PlayerData p_player, int p_index)
	{
		return p_player.dailyChallengeData.currentChallenges[p_index];
	}

	private static ApplicationController restart(ApplicationController p_app)
	{
		p_app.get<DataController>().save();
		return TestGame.boot();
	}

	[Fact]
	public void killsInARunCompleteAChallengeOnlyWithItsFlashlightAndTheHudAnnouncesIt()
	{
		ApplicationController app = TestGame.bootToMenu();
		PlayerData player = app.player();
		DailyChallengeState kills = challenge(player, 0);
		kills.ghostId = "ghost";
		kills.maxCount = 2;
		kills.charmRequirement = string.Empty;
		kills.flashlightRequirement = GDEItemKeys.Flashlight_GorgersLamp;
		int defeated = player.beastiaryData.getBeastiaryState("ghost").defeatedCount;

		TestRun.play(app);
		app.killGhost();
		Assert.Equal(0, kills.count);
		Assert.Equal(defeated + 1, player.beastiaryData.getBeastiaryState("ghost").defeatedCount);
		kills.flashlightRequirement = GDEItemKeys.Flashlight_MollisFlashlight;
		app.killGhost();
		Assert.Equal(1, kills.count);
		app.killGhost();
		Assert.True(kills.complete && kills.notified);

		GameHud hud = app.get<ViewController>().getView<GameHud>(ViewDefinition.GAME_HUD);
		Engine.run(1f);
		Assert.True(hud.m_dailyChallengeNotification.m_container.gameObject.activeSelf);
		Assert.Equal(kills.getDescription(), hud.m_dailyChallengeNotification.m_descriptionLabel.text);
		Engine.run(3f);
		Assert.True(hud.m_starNotification.gameObject.activeSelf);
		Assert.False(hud.m_dailyChallengeNotification.m_container.gameObject.activeSelf);
	}

	[Fact]
	public void purchaseOnTheMenuCompletesAChallengeThatIsClaimedRerolledAndOpensTheLootBox()
	{
		ApplicationController app = TestGame.bootToMenu();
		PlayerData player = app.player();
		FlashlightScreen screen = Object.FindObjectOfType<FlashlightScreen>();
		MainMenuScreen menu = Object.FindObjectOfType<MainMenuScreen>();
		player.dailyChallengeData.currentChallenges[2] = new DailyChallengeState { purchaseFlashlightChallenge = true, maxCount = 1 };

		// Buying a flashlight: the menu notice and the badge on the challenges button.
		button(screen, "m_nextButton").onClick.Invoke();
		Engine.run(1f);
		player.souls = screen.currentFlashlight.flashlightData.cost;
		screen.m_flashlightPurchaseButton.onClick.Invoke();
		Assert.True(screen.currentFlashlight.flashlightState.purchased);
		Assert.True(challenge(player, 2).complete);
		Assert.True(menu.m_challengeNotification.gameObject.activeSelf);
		Assert.Equal("Purchase any flashlight.", menu.m_challengeNotification.m_descriptionLabel.text);
		Assert.True(screen.m_dailyChallengeButton.m_badge.activeSelf);
		Assert.Equal("1", screen.m_dailyChallengeButton.m_badgeCount.text);

		button(screen, "m_dailyChallengesButton").onClick.Invoke();
		DailyChallengesPopup popup = app.get<ViewController>().getView<DailyChallengesPopup>(ViewDefinition.DAILY_CHALLENGE_POPUP);
		Assert.False(popup.m_lootBoxButton.interactable);

		// Claim pays once.
		player.souls = 1500;
		int ectoplasm = player.ectoplasm;
		DailyChallengeState bought = challenge(player, 2);
		popup.m_thirdChallenge.m_claimButton.onClick.Invoke();
		popup.m_thirdChallenge.m_claimButton.onClick.Invoke();
		Assert.Equal(1500 + bought.getSoulReward(), player.souls);
		Assert.Equal(ectoplasm + bought.getEctoplasmReward(), player.ectoplasm);
		Assert.True(bought.claimed);
		Assert.Equal(1, player.totalDailyChallengesCompleted);

		// Reroll: an unfinished challenge is replaced for 1000 souls, then costs 2000, which isn't there.
		int souls = player.souls;
		DailyChallengeState first = challenge(player, 0);
		popup.m_firstChallenge.m_rerollButton.onClick.Invoke();
		Assert.NotSame(first, challenge(player, 0));
		Assert.Equal(souls - 1000, player.souls);
		Assert.Equal(2000, challenge(player, 0).getRerollCost());
		Assert.False(popup.m_firstChallenge.m_rerollButton.interactable);
		DailyChallengeState rerolled = challenge(player, 0);
		popup.m_firstChallenge.m_rerollButton.onClick.Invoke();
		Assert.Same(rerolled, challenge(player, 0));
		Assert.Equal(souls - 1000, player.souls);

		// The loot box opens once all three are claimed, once: a charm not owned, or ectoplasm.
		popup.m_lootBoxButton.onClick.Invoke();
		Assert.False(player.dailyChallengeData.lootBox.claimed);
		challenge(player, 0).complete = challenge(player, 1).complete = true;
		popup.m_firstChallenge.m_claimButton.onClick.Invoke();
		popup.m_secondChallenge.m_claimButton.onClick.Invoke();
		Assert.True(popup.m_lootBoxButton.interactable);
		int charms = player.charmData.charmStates.Count(x => x.purchased);
		ectoplasm = player.ectoplasm;
		popup.m_lootBoxButton.onClick.Invoke();
		Assert.True(player.dailyChallengeData.lootBox.claimed);
		Assert.True(player.charmData.charmStates.Count(x => x.purchased) == charms + 1 || player.ectoplasm == ectoplasm + DailyChallengesPopup.LOOT_BOX_ECTOPLASM);
		LootBoxRewardScreen rewards = app.get<ViewController>().getView<LootBoxRewardScreen>(ViewDefinition.LOOT_BOX_REWARDS_SCREEN);
		Engine.run(0.6f);
		rewards.m_closeButton.onClick.Invoke();
		Engine.run(1f);
		Assert.Null(app.get<ViewController>().getView<LootBoxRewardScreen>(ViewDefinition.LOOT_BOX_REWARDS_SCREEN));
		Assert.False(popup.m_lootBoxButton.interactable);
	}

	[Fact]
	public void afterStoreRoundTripsOneRerollTapRerollsOnce()
	{
		ApplicationController app = TestGame.bootToMenu();
		PlayerData player = app.player();
		for (int i = 0; i < 2; i++)
		{
			button(Object.FindObjectOfType<FlashlightScreen>(), "m_storeButton").onClick.Invoke();
			Engine.run(2f);
			app.get<ViewController>().getView<IAPScreen>(ViewDefinition.IAP_SCREEN).m_exitButton.onClick.Invoke();
			Engine.run(2f);
		}
		player.souls = 20000;
		button(Object.FindObjectOfType<FlashlightScreen>(), "m_dailyChallengesButton").onClick.Invoke();
		DailyChallengesPopup popup = app.get<ViewController>().getView<DailyChallengesPopup>(ViewDefinition.DAILY_CHALLENGE_POPUP);
		popup.m_firstChallenge.m_rerollButton.onClick.Invoke();
		Assert.Equal(19000, player.souls);
		Assert.Equal(1, challenge(player, 0).rerollTimes);
	}

	[Fact]
	public void challengesAreDrawnOncePerDayAndAdvanceOnlyOnTheirOwnEvents()
	{
		ApplicationController app = TestGame.bootToMenu(0f);
		PlayerData player = app.player();
		Assert.Equal(DateTime.Today.Ticks, player.dailyChallengeData.lastLoadedDailyChallenge);
		Assert.Equal(3, player.dailyChallengeData.currentChallenges.Count);
		Assert.NotEqual(challenge(player, 0).ghostId, challenge(player, 1).ghostId);
		Assert.True(challenge(player, 0).ghostId != "" && challenge(player, 1).ghostId != "" && challenge(player, 2).ghostId == "");

		// The same day keeps the set and its progress; the next day, or an invalid challenge, draws anew.
		challenge(player, 0).count = 1;
		app = restart(app);
		Assert.Equal(1, challenge(app.player(), 0).count);
		app.player().dailyChallengeData.lastLoadedDailyChallenge = DateTime.Today.AddDays(-1).Ticks;
		app = restart(app);
		Assert.Equal(0, challenge(app.player(), 0).count);
		challenge(app.player(), 0).count = 1;
		challenge(app.player(), 2).maxCount = 0;
		app = restart(app);
		Assert.Equal(0, challenge(app.player(), 0).count);
		Assert.Equal(DateTime.Today.Ticks, app.player().dailyChallengeData.lastLoadedDailyChallenge);

		// Each event advances only its own kinds; a finished challenge stops counting.
		player = app.player();
		DailyChallengeController controller = app.get<DailyChallengeController>();
		DailyChallengeState candy = new DailyChallengeState { candyChallenge = true, maxCount = 2 };
		DailyChallengeState anyPurchase = new DailyChallengeState { purchaseAnyChallenge = true, maxCount = 2 };
		DailyChallengeState anyUpgrade = new DailyChallengeState { upgradeAnyChallenge = true, maxCount = 1 };
		player.dailyChallengeData.currentChallenges = new System.Collections.Generic.List<DailyChallengeState> { candy, anyPurchase, anyUpgrade };
		GDETreasureData[] treasures = GDEDataManager.GetAllItems<GDETreasureData>().ToArray();
		controller.OnTreasureEaten(treasures.First(x => x.treasureType == "CURSE"));
		Assert.Equal(0, candy.count);
		controller.OnTreasureEaten(treasures.First(x => x.treasureType == "CANDY"));
		controller.OnPurchaseCharm();
		controller.OnPurchaseFlashlight();
		Assert.Equal(1, candy.count);
		Assert.True(anyPurchase.complete);
		Assert.False(anyUpgrade.complete);
		controller.OnUpgradeCharm();
		controller.OnUpgradeFlashlight();
		Assert.Equal(1, anyUpgrade.count);
		Assert.True(anyUpgrade.complete);
	}

	[Fact]
	public void aFlashlightOrCharmCountsAsUpgradeableWhileItsLevelIsAtMostItsUpgrades()
	{
		ApplicationController app = TestGame.bootToMenu(0f);
		PlayerData player = app.player();
		DailyChallengeController controller = app.get<DailyChallengeController>();
		// Nothing left to buy, everything at its top level (levels go from 1 to upgrades + 1).
		player.flashlightStates.ForEach(x => { x.purchased = true; x.level = x.upgrades + 1; });
		player.charmData.charmStates.ForEach(x => { x.purchased = true; x.level = x.upgrades + 1; });
		Func<bool> onlyCandyOrCurse = () => Enumerable.Range(0, 60).All(i =>
		{
			controller.reloadDailyChallenges();
			DailyChallengeState third = challenge(player, 2);
			return third.candyChallenge || third.curseChallenge;
		});
		Assert.True(onlyCandyOrCurse());

		FlashlightState molli = player.getFlashlightState(GDEItemKeys.Flashlight_MollisFlashlight);
		molli.level = molli.upgrades;
		Assert.False(onlyCandyOrCurse());

		molli.level = molli.upgrades + 1;
		CharmState charm = player.charmData.charmStates.First(x => x.upgrades > 0);
		charm.level = charm.upgrades;
		Assert.False(onlyCandyOrCurse());

		// With only that charm to upgrade, no kind that can't be done is drawn or rerolled into.
		Func<DailyChallengeState, bool> undoable = x => x.purchaseFlashlightChallenge || x.purchaseCharmChallenge || x.purchaseAnyChallenge || x.upgradeFlashlightChallenge;
		for (int i = 0; i < 60; i++)
		{
			controller.reloadDailyChallenges();
			Assert.False(undoable(challenge(player, 2)));
			controller.rerollSelectedChallenge(challenge(player, 2));
			Assert.False(undoable(challenge(player, 2)));
		}
	}
}
