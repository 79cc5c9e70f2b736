using System;
using System.IO;
using System.Linq;
using EasyMobile;
using GameDataEditor;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 14: achievements are unlocked at their thresholds; the leaderboard and achievements UIs open.
/// </summary>
public class AchievementTests
{
	private static bool reported(string p_name)
	{
		return GameServices.reportedAchievements.ContainsKey(p_name);
	}

	[Fact]
	public void upgradingAFlashlightToItsLastLevelUnlocksTinkererAndAllOfThemLordOfLight()
	{
		ApplicationController app = TestGame.bootToMenu();
		PlayerData data = app.player();
		FlashlightScreen screen = UnityEngine.Object.FindObjectOfType<MainMenuScreen>().flashlightScreen;
		FlashlightState state = screen.currentFlashlight.flashlightState;
		data.ectoplasm = 1000000;
		state.level = state.upgrades;

		screen.m_flashlightUpgradeConfirmButton.onClick.Invoke();

		Assert.True(state.level > state.upgrades);
		Assert.True(reported("Flashlight Tinkerer"));
		Assert.False(reported("Lord of Light"));

		foreach (FlashlightState other in data.flashlightStates)
		{
			other.level = other.upgrades + 1;
		}
		state.level = state.upgrades;
		screen.m_flashlightUpgradeConfirmButton.onClick.Invoke();

		Assert.True(reported("Lord of Light"));
	}

	[Fact]
	public void killsInARunUnlockGhostSlayerAtTheThousandthAndTheBossItsOwn()
	{
		ApplicationController app = TestGame.bootToMenu();
		TestRun.play(app);
		app.player().totalEnemiesDefeated = 998;

		app.killGhost();
		Assert.Empty(GameServices.reportedAchievements);

		app.killGhost();
		Assert.Equal(1000, app.player().totalEnemiesDefeated);
		Assert.True(reported("Ghost Slayer"));

		app.defeatBoss();
		Assert.True(reported("Imposter King Toppler"));
		Assert.False(reported("Ghost Exterminator"));
	}

	[Fact]
	public void onlyTheHighestTierReachedIsReportedAndNoneBelowTheFirst()
	{
		ApplicationController app = TestGame.bootToMenu();
		AchievementsController achievements = app.get<AchievementsController>();
		PlayerData data = app.player();

		data.levelData.level = 9;
		data.totalSoulsCollected = 4999;
		data.totalDailyChallengesCompleted = 4999;
		achievements.OnLevelUp();
		achievements.OnSoulPickedUp();
		achievements.OnDailyChallengeCompleted();
		Assert.Empty(GameServices.reportedAchievements);

		data.levelData.level = 25;
		data.totalSoulsCollected = 20000;
		data.totalDailyChallengesCompleted = 50000;
		achievements.OnLevelUp();
		achievements.OnSoulPickedUp();
		achievements.OnDailyChallengeCompleted();
		Assert.Equal(new[] { "Challenge Master", "Inner Strength", "Soul Queen" }, GameServices.reportedAchievements.Keys.OrderBy(x => x, StringComparer.Ordinal));
		Assert.Equal(100, GameServices.reportedAchievements["Inner Strength"]);

		// Every charm must be bought, the hidden ones too.
		foreach (CharmState charm in data.charmData.charmStates)
		{
			charm.purchased = true;
		}
		data.charmData.charmStates[0].purchased = false;
		achievements.OnPurchaseCharm(new GDECharmData(data.charmData.charmStates[1].id));
		Assert.False(reported("Charm Collector"));
		data.charmData.charmStates[0].purchased = true;
		achievements.OnPurchaseCharm(new GDECharmData(data.charmData.charmStates[0].id));
		Assert.True(reported("Charm Collector"));
	}

	[Fact]
	public void continueScreenOpensTheLeaderboardAndAchievementsOnceTheRunIsOver()
	{
		ApplicationController app = TestGame.bootToMenu();
		TestRun.play(app);
		Player player = app.get<GameController>().player;
		player.health.currentHealth = 0;
		player.health.currentArmor = 0;
		ContinueScreen screen = null;
		TestRun.runUntil(() => (screen = app.get<ViewController>().getView<ContinueScreen>(ViewDefinition.CONTINUE)) != null, 10f);

		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			// While the revive is still offered the buttons do nothing.
			screen.m_leaderboardButton.onClick.Invoke();
			Assert.DoesNotContain("ShowLeaderboardUI", log.ToString());

			screen.m_skipContinueButton.onClick.Invoke();
			screen.m_leaderboardButton.onClick.Invoke();
			screen.m_achievementsButton.onClick.Invoke();
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal(ContinueScreen.State.GAME_OVER, screen.m_currentState);
		Assert.Contains("ShowLeaderboardUI", log.ToString());
		Assert.Contains("ShowAchievementsUI", log.ToString());
	}
}
