using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameDataEditor;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 9: death opens the continue screen (revive, double souls, leaderboard, achievements, share,
/// exit); revive on death from a charm; game over.
/// </summary>
public class DeathTests
{
	/// <summary>
	/// A ghost of the room, stronger than the room's own (its touch takes p_amount), touches the player.
	/// </summary>
	private static void touchGhost(ApplicationController p_app, int p_amount = 1000)
	{
		EnemyEntity ghost = null;
		TestRun.runUntil(() => (ghost = (EnemyEntity)p_app.room().getSpawnedEntities().Find(x => x is EnemyEntity && x.m_active)) != null, 10f);
		ghost.damager.damageInfo.amount = p_amount;
		TestRun.touch(ghost, p_app.get<GameController>().player);
	}

	/// <summary>
	/// The player dies; runs until the continue screen is open (or p_seconds pass) and returns it.
	/// </summary>
	private static ContinueScreen die(ApplicationController p_app, float p_seconds = 15f)
	{
		touchGhost(p_app);
		Assert.Equal(0, p_app.get<GameController>().player.health.currentHealth);
		Engine.step();
		Assert.Equal(StateDefinition.GAME_CONTINUE, p_app.state());
		ContinueScreen screen = null;
		TestRun.runUntil(() => (screen = p_app.get<ViewController>().getView<ContinueScreen>(ViewDefinition.CONTINUE)) != null, p_seconds);
		return screen;
	}

	/// <summary>
	/// What the game logs while p_action runs.
	/// </summary>
	internal static string log(Action p_action)
	{
		TextWriter console = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		try { p_action(); }
		finally { Console.SetOut(console); }
		return writer.ToString();
	}

	[Fact]
	public void reviveBringsThePlayerBackOncePerRun()
	{
		ApplicationController app = TestGame.bootToMenu();
		TestRun.play(app);
		Player player = app.get<GameController>().player;

		ContinueScreen screen = die(app);
		Assert.Equal(ContinueScreen.State.CONTINUE, screen.m_currentState);
		Assert.True(screen.m_reviveWithRewardedAdsButton.gameObject.activeSelf);

		// No ad is ever ready: the revive is given without one, and the offer is used up.
		screen.m_reviveWithRewardedAdsButton.onClick.Invoke();
		Assert.Equal(ContinueScreen.State.FINISHED, screen.m_currentState);
		Assert.DoesNotContain(app.room().getSpawnedEntities(), x => x is EnemyEntity && x.m_active);
		TestRun.runUntil(() => app.state() == StateDefinition.GAME_UPDATE, 10f);
		Assert.Equal(StateDefinition.GAME_UPDATE, app.state());
		Assert.Equal(player.health.maxHealth, player.health.currentHealth);
		Assert.Null(app.get<ViewController>().getView<ContinueScreen>(ViewDefinition.CONTINUE));
		Assert.True(app.get<GameController>().gameState.playerRevivedUsingAds);

		// The second death offers no revive and goes straight to the results.
		Engine.run(2f);
		screen = die(app);
		Engine.step();
		Assert.False(screen.m_reviveWithRewardedAdsButton.gameObject.activeSelf);
		Assert.Equal(ContinueScreen.State.GAME_OVER, screen.m_currentState);
	}

	[Fact]
	public void resultsDoubleTheSoulsAndExitPaysOnceAndCountsTheRun()
	{
		ApplicationController app = TestGame.bootToMenu();
		TestRun.play(app);
		PlayerData data = app.player();
		int souls = data.souls;
		int ectoplasm = data.ectoplasm;
		int runs = data.totalRunsCompleted;
		GameState run = app.get<GameController>().gameState;
		run.totalSoulsCollected = 30;
		run.totalEctoplasmCollected = 5;

		ContinueScreen screen = die(app);
		// Results only once the revive offer has run out; their buttons do nothing before.
		Assert.DoesNotContain("ShowLeaderboardUI", log(() => screen.m_leaderboardButton.onClick.Invoke()));
		Engine.run(ContinueScreen.CONTINUE_TIME + 1f);
		Assert.Equal(ContinueScreen.State.GAME_OVER, screen.m_currentState);
		Assert.True(screen.m_doubleSoulsPopup.gameObject.activeSelf);

		// Exit waits for the double-souls offer to be answered.
		screen.m_exitButton.onClick.Invoke();
		Engine.step();
		Assert.Equal(StateDefinition.GAME_CONTINUE, app.state());

		screen.m_doubleSoulsButton.onClick.Invoke();
		Engine.run(1f);
		Assert.False(screen.m_doubleSoulsPopup.gameObject.activeSelf);
		Assert.Equal(60, run.totalSoulsCollected);
		Assert.Equal("60", screen.m_soulsLabel.text);
		Assert.Equal(1, data.totalDoubleSoulsAdsWatched);

		Assert.Contains("ShowLeaderboardUI", log(() => screen.m_leaderboardButton.onClick.Invoke()));
		Assert.Contains("ShowAchievementsUI", log(() => screen.m_achievementsButton.onClick.Invoke()));
		Assert.Contains("Share zennomex-screen-share", CompleteTests.share(screen.m_shareButton, screen.m_loadingLabel));

		screen.m_exitButton.onClick.Invoke();
		screen.m_exitButton.onClick.Invoke();
		Engine.step();
		Assert.Equal(StateDefinition.GAME_OVER, app.state());
		Assert.NotNull(app.get<ViewController>().getView<GameOverScreen>(ViewDefinition.GAMEOVER));
		Engine.run(2f);

		Assert.Equal(StateDefinition.FLASHLIGHT_SELECT, app.state());
		Assert.Equal(souls + 60, data.souls);
		Assert.Equal(ectoplasm + 5, data.ectoplasm);
		Assert.Equal(runs + 1, data.totalRunsCompleted);
		Assert.Null(app.get<ViewController>().getView<GameHud>(ViewDefinition.GAME_HUD));
		Assert.Null(app.get<ViewController>().getView<ContinueScreen>(ViewDefinition.CONTINUE));
	}

	[Fact]
	public void rallyCharmRevivesTheFirstDeathWithoutTheContinueScreen()
	{
		ApplicationController app = TestGame.bootToMenu();
		PlayerData data = app.player();
		CharmState charm = data.charmData.getCharmState(GDEItemKeys.Charm_rallyCharm);
		charm.purchased = true;
		charm.level = 1;
		data.getFlashlightState(GDEItemKeys.Flashlight_MollisFlashlight).charms.Add(GDEItemKeys.Charm_rallyCharm);
		TestRun.play(app);
		GameState run = app.get<GameController>().gameState;
		Player player = app.get<GameController>().player;
		Assert.True(run.reviveOnDeath);

		touchGhost(app);
		Engine.step();
		Assert.Equal(StateDefinition.GAME_CONTINUE, app.state());
		TestRun.runUntil(() => app.state() == StateDefinition.GAME_UPDATE, 15f);

		Assert.Equal(StateDefinition.GAME_UPDATE, app.state());
		Assert.False(run.reviveOnDeath);
		Assert.Equal(player.health.maxHealth, player.health.currentHealth);
		Assert.False(run.playerRevivedUsingAds);

		// Used up: the next death opens the continue screen.
		Engine.run(2f);
		Assert.NotNull(die(app));
	}

	[Fact]
	public void secondRunEndingInDeathPaysOnlyItsOwnSoulsOnce()
	{
		ApplicationController app = TestGame.bootToMenu();
		PlayerData data = app.player();
		int souls = data.souls;
		for (int i = 1; i <= 2; i++)
		{
			TestRun.play(app);
			app.get<GameController>().gameState.totalSoulsCollected = 10 * i;
			ContinueScreen screen = die(app);
			Engine.run(ContinueScreen.CONTINUE_TIME + 1f);
			screen.m_doubleSoulsPopup.m_closeButton.onClick.Invoke();
			Engine.run(1f);
			screen.m_exitButton.onClick.Invoke();
			TestRun.runUntil(() => app.state() == StateDefinition.FLASHLIGHT_SELECT, 5f);
			Assert.Equal(StateDefinition.FLASHLIGHT_SELECT, app.state());
			Engine.run(1f);
		}

		Assert.Equal(souls + 10 + 20, data.souls);
	}
}
