using System;
using System.IO;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job 10: the run complete screen: the XP tally and level up, double souls, share, and the exit
/// that pays the currency and counts the run.
/// </summary>
public class CompleteTests
{
	/// <summary>
	/// Plays the run's first room as its last one (the room index is set to the end of the room
	/// order): the boss falls, the player leaves and the run completes. Returns the run's state.
	/// </summary>
	private static GameState completeRun(ApplicationController p_app, int p_souls, int p_ectoplasm = 0)
	{
		TestRun.play(p_app);
		GameState run = p_app.get<GameController>().gameState;
		run.currentRoomIndex = GameSettings.roomOrder.Count - 1;
		p_app.defeatBoss();
		run.totalSoulsCollected = p_souls;
		run.totalEctoplasmCollected = p_ectoplasm;
		p_app.leaveRoom();
		Assert.Equal(StateDefinition.GAME_COMPLETE, p_app.state());
		Assert.True(run.gameComplete);
		// As the scene has them: the multipliers start hidden.
		GameCompleteScreen complete = screen(p_app);
		foreach (GameObject part in new[] { complete.m_x2Multiplier, complete.m_x2Particle, complete.m_x4Multiplier, complete.m_x4Particle })
		{
			part.SetActive(false);
		}
		return run;
	}

	/// <summary>
	/// Presses a share button while the haunted room's share picture (a 300x200 bitmap) is served
	/// from a folder in place of its host; returns what the game logged in the next second.
	/// </summary>
	internal static string share(Button p_button, TMPro.TextMeshProUGUI p_overlayLabel)
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		byte[] bmp = new byte[54 + 900 * 200];
		bmp[0] = (byte)'B';
		bmp[1] = (byte)'M';
		BitConverter.GetBytes(bmp.Length).CopyTo(bmp, 2);
		BitConverter.GetBytes(54).CopyTo(bmp, 10);
		BitConverter.GetBytes(40).CopyTo(bmp, 14);
		BitConverter.GetBytes(300).CopyTo(bmp, 18);
		BitConverter.GetBytes(200).CopyTo(bmp, 22);
		bmp[26] = 1;
		bmp[28] = 24;
		File.WriteAllBytes(Path.Combine(folder, "ibuqtHn.png"), bmp);
		Environment.SetEnvironmentVariable("WWW_HOSTS", "i.imgur.com=" + folder);
		try
		{
			return DeathTests.log(() =>
			{
				p_button.onClick.Invoke();
				Assert.Equal("CREATING SHARE IMAGE...", p_overlayLabel.text);
				Engine.run(1f);
			});
		}
		finally
		{
			Environment.SetEnvironmentVariable("WWW_HOSTS", null);
		}
	}

	private static GameCompleteScreen screen(ApplicationController p_app)
	{
		return p_app.get<ViewController>().getView<GameCompleteScreen>(ViewDefinition.GAME_COMPLETE);
	}

	[Fact]
	public void lastRoomCompletesTheRunWithTheXpTallyLevelUpAndPayout()
	{
		ApplicationController app = TestGame.bootToMenu();
		PlayerData data = app.player();
		int souls = data.souls;
		int ectoplasm = data.ectoplasm;
		int runs = data.totalRunsCompleted;
		GameState run = completeRun(app, 450, 9);
		GameCompleteScreen complete = screen(app);

		// Exit and share wait for the experience bar.
		complete.m_exitButton.onClick.Invoke();
		complete.m_shareButton.onClick.Invoke();
		Engine.run(1.5f);
		Assert.Equal(StateDefinition.GAME_COMPLETE, app.state());
		Assert.NotEqual("CREATING SHARE IMAGE...", complete.m_loadingLabel.text);
		Assert.Equal(1, data.levelData.level);

		// No ad is ever ready: the double is granted without one.
		Assert.True(complete.m_doubleSoulsPopup.gameObject.activeSelf);
		complete.m_doubleSoulsButton.onClick.Invoke();
		TestRun.runUntil(() => complete.m_experienceBar.finished, 15f);
		Assert.Equal(900, run.totalSoulsCollected);
		Assert.True(complete.m_x2Multiplier.activeSelf);
		Assert.Equal(1, data.totalDoubleSoulsAdsWatched);

		// 900 souls, 10 XP a ghost and a streak point, 100 a cleared room: level 1 needs 365 and
		// level 2 639, so the rest carries into level 3, which unlocks Gorger's Lamp.
		int xp = 900 + run.totalGhostsDefeated * 10 + run.highestStreak * 10 + run.totalRoomsCleared * 100;
		Assert.Equal(3, data.levelData.level);
		Assert.Equal(xp - 365 - 639, data.levelData.xp);
		Assert.False(data.getFlashlightState(GDEItemKeys.Flashlight_GorgersLamp).locked);
		Assert.Equal(string.Format("+{0:N0} XP", xp), complete.m_experienceBar.m_xpGainedLabel.text);
		Assert.Equal("LV 3", complete.m_experienceBar.m_levelLabel.text);
		Assert.True(complete.m_experienceBar.m_levelUpContainer.activeSelf);

		complete.m_experienceBar.m_xpInfoToggle.isOn = true;
		Assert.True(complete.m_experienceInfoTallyPopup.gameObject.activeSelf);
		Assert.Equal("900 x 1 = 900", complete.m_experienceInfoTallyPopup.m_soulsLabel.text);
		Assert.Equal(string.Format("{0:N0} XP", xp), complete.m_experienceInfoTallyPopup.m_totalLabel.text);

		Assert.Contains("Share zennomex-screen-share (900x600)", share(complete.m_shareButton, complete.m_loadingLabel));
		Assert.Equal(0f, complete.m_loadingOverlay.alpha);

		complete.m_exitButton.onClick.Invoke();
		Engine.run(2f);
		Assert.Equal(StateDefinition.FLASHLIGHT_SELECT, app.state());
		Assert.Equal(souls + 900, data.souls);
		Assert.Equal(ectoplasm + 9, data.ectoplasm);
		Assert.Equal(runs + 1, data.totalRunsCompleted);
		Assert.Null(screen(app));
		Assert.Null(app.get<ViewController>().getView<GameHud>(ViewDefinition.GAME_HUD));

		PlayerData saved = TestGame.boot().player();
		Assert.Equal(3, saved.levelData.level);
		Assert.Equal(souls + 900, saved.souls);
	}

	[Fact]
	public void secondCompletedRunPaysOnlyItsOwnCurrencyOnce()
	{
		ApplicationController app = TestGame.bootToMenu();
		PlayerData data = app.player();
		int souls = data.souls;
		int runs = data.totalRunsCompleted;

		for (int i = 1; i <= 2; i++)
		{
			completeRun(app, 10 * i);
			Engine.run(1.5f);
			screen(app).m_doubleSoulsPopup.m_closeButton.onClick.Invoke();
			TestRun.runUntil(() => screen(app).m_experienceBar.finished, 15f);
			screen(app).m_exitButton.onClick.Invoke();
			Engine.run(2f);
			Assert.Equal(StateDefinition.FLASHLIGHT_SELECT, app.state());
		}

		Assert.Equal(souls + 10 + 20, data.souls);
		Assert.Equal(runs + 2, data.totalRunsCompleted);
	}

	[Fact]
	public void ownedSoulDoublerDoublesFirstAndAnAdDoublesAgain()
	{
		ApplicationController app = TestGame.bootToMenu();
		app.player().soulDoublerObtained = true;
		app.player().adsRemoved = true;
		GameState run = completeRun(app, 10);
		GameCompleteScreen complete = screen(app);

		Assert.False(complete.m_removeAdsItem.gameObject.activeSelf);
		TestRun.runUntil(() => complete.m_doubleSoulsPopup.gameObject.activeSelf, 5f);
		Assert.Equal(20, run.totalSoulsCollected);
		Assert.True(complete.m_x2Multiplier.activeSelf);

		complete.m_doubleSoulsButton.onClick.Invoke();
		TestRun.runUntil(() => complete.m_experienceBar.finished, 15f);
		Assert.Equal(40, run.totalSoulsCollected);
		Assert.True(complete.m_x4Multiplier.activeSelf);
		Assert.False(complete.m_x2Multiplier.activeSelf);
	}
}
