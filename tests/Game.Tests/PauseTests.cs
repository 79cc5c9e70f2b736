/*
 * Drives a booted game through pausing by invoking button click handlers and pressing keys. It
 * then advances the engine clock and checks the application state, GameTime.timeScale and which
 * views are open. startRun and pause are the shared setup: startRun boots to the menu and starts a
 * run, and pause opens the pause screen and waits until its buttons respond. Each test boots its
 * own game, so values such as the player's currency are captured at the start of a test and
 * compared at its end.
 */
using System.Reflection;
using GameDataEditor;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 8: pause, resume through the 3-2-1 countdown, restart, exit to the menu paying the run's
/// souls and ectoplasm, settings.
/// </summary>
public class PauseTests
{
	/// <summary>
	/// Returns an application already in GAME_UPDATE. The assert fails the calling test here if
	/// starting the run did not reach that state, so a later failure points at pausing rather than
	/// at setup.
	/// </summary>
	private static ApplicationController startRun()
	{
		ApplicationController app = TestGame.bootToMenu();
		TestRun.play(app);
		Assert.Equal(StateDefinition.GAME_UPDATE, app.state());
		return app;
	}

	/// <summary>
	/// Presses the HUD's pause button and waits until the pause screen's buttons answer.
	/// </summary>
	private static PauseScreen pause(ApplicationController p_app)
	{
		p_app.get<ViewController>().getView<GameHud>(ViewDefinition.GAME_HUD).m_pauseButton.onClick.Invoke();
		Assert.Equal(StateDefinition.GAME_PAUSE, p_app.state());
		// 1.1 seconds is the wait this file allows for the pause screen to animate in. The first
		// test shows that a press made before then is dropped.
		Engine.run(1.1f);
		return p_app.get<ViewController>().getView<PauseScreen>(ViewDefinition.PAUSE_SCREEN);
	}

	[Fact]
	public void pauseFreezesGameTimeAndResumesThroughTheCountdown()
	{
		ApplicationController app = startRun();
		ViewController views = app.get<ViewController>();
		GameHud hud = views.getView<GameHud>(ViewDefinition.GAME_HUD);

		hud.m_pauseButton.onClick.Invoke();
		Assert.Equal(StateDefinition.GAME_PAUSE, app.state());
		// Game time freezes as soon as the pause is entered, before the pause screen has finished
		// animating in.
		Assert.Equal(0f, GameTime.timeScale);
		PauseScreen screen = views.getView<PauseScreen>(ViewDefinition.PAUSE_SCREEN);
		Assert.NotNull(screen);

		// The buttons answer only once the screen has animated in.
		screen.m_playButton.onClick.Invoke();
		// After the early press and a full 1.1 seconds the state is still GAME_PAUSE, so that
		// press was ignored and not queued for later.
		Engine.run(1.1f);
		Assert.Equal(StateDefinition.GAME_PAUSE, app.state());

		screen.m_playButton.onClick.Invoke();
		// Within 0.6 seconds the pause screen has closed and the countdown view has replaced it.
		Engine.run(0.6f);
		Assert.Equal(StateDefinition.GAME_COUNT_DOWN, app.state());
		Assert.Null(views.getView<PauseScreen>(ViewDefinition.PAUSE_SCREEN));
		GameCountdownScreen countdown = views.getView<GameCountdownScreen>(ViewDefinition.GAME_COUNT_DOWN);
		Assert.Equal("3", countdown.m_textMeshPro.text);
		// Time stays frozen through the countdown. Each 1-second step lowers the digit shown, and
		// the third step returns to GAME_UPDATE with timeScale back at 1 and the countdown view
		// closed.
		Assert.Equal(0f, GameTime.timeScale);
		Engine.run(1f);
		Assert.Equal("2", countdown.m_textMeshPro.text);
		Engine.run(1f);
		Assert.Equal("1", countdown.m_textMeshPro.text);
		Engine.run(1f);
		Assert.Equal(StateDefinition.GAME_UPDATE, app.state());
		Assert.Equal(1f, GameTime.timeScale);
		Assert.Null(views.getView<GameCountdownScreen>(ViewDefinition.GAME_COUNT_DOWN));

		// The phone's back button pauses too, leaving the game keeps it paused, and the HUD's pause
		// button resumes.
		Input.press(KeyCode.Escape);
		Engine.step();
		Assert.Equal(StateDefinition.GAME_PAUSE, app.state());
		// Quitting and then running another second must not unpause the game. The state is checked
		// again afterwards.
		Engine.quit();
		Engine.run(1f);
		Assert.Equal(StateDefinition.GAME_PAUSE, app.state());
		// While the game is paused, the HUD's pause button goes through the same 0.6-second close
		// and 3-second countdown as the play button.
		hud.m_pauseButton.onClick.Invoke();
		Engine.run(0.6f);
		Assert.Equal(StateDefinition.GAME_COUNT_DOWN, app.state());
		Engine.run(3f);
		Assert.Equal(StateDefinition.GAME_UPDATE, app.state());
	}

	[Fact]
	public void exitAfterASecondPausePaysTheRunsCurrencyOnce()
	{
		ApplicationController app = startRun();
		PlayerData data = app.player();
		int souls = data.souls;
		int ectoplasm = data.ectoplasm;
		GameState run = app.get<GameController>().gameState;
		// The run's totals are set directly so that the payout is a known 40 souls and 7
		// ectoplasm. The player's own totals were read just before this.
		run.totalSoulsCollected = 40;
		run.totalEctoplasmCollected = 7;

		// A first pause and resume. 4 seconds covers the 0.6-second close plus the 3-second
		// countdown (3.6 in all).
		pause(app).m_playButton.onClick.Invoke();
		Engine.run(4f);
		Assert.Equal(StateDefinition.GAME_UPDATE, app.state());

		// The exit popup asked once and cancelled, then asked again.
		PauseScreen pauseScreen = pause(app);
		pauseScreen.m_exitButton.onClick.Invoke();
		GenericPopupChoice popup = app.get<ViewController>().getView<GenericPopupChoice>(ViewDefinition.GENERIC_POPUP_CHOICE);
		// Closing the popup cancels the exit. After one second the same exit button opens a fresh
		// popup, which is fetched again.
		popup.m_closeButton.onClick.Invoke();
		Engine.run(1f);
		pauseScreen.m_exitButton.onClick.Invoke();
		popup = app.get<ViewController>().getView<GenericPopupChoice>(ViewDefinition.GENERIC_POPUP_CHOICE);
		Assert.Contains("40 SOULS", popup.m_body.text);
		Assert.Contains("7 ECTOPLASM", popup.m_body.text);
		// Asking alone pays nothing: the player's souls are unchanged until continue is pressed.
		Assert.Equal(souls, data.souls);

		popup.m_continueButton.onClick.Invoke();
		Engine.run(2f);

		Assert.Equal(StateDefinition.FLASHLIGHT_SELECT, app.state());
		// Exactly 40 souls and 7 ectoplasm are added, once, despite two pauses and a cancelled
		// popup. Time is unfrozen and the HUD is gone.
		Assert.Equal(souls + 40, data.souls);
		Assert.Equal(ectoplasm + 7, data.ectoplasm);
		Assert.Equal(1f, GameTime.timeScale);
		Assert.Null(app.get<ViewController>().getView<GameHud>(ViewDefinition.GAME_HUD));
		// A new boot reads the same total, so the payout was also written to the save.
		Assert.Equal(souls + 40, TestGame.boot().player().souls);
	}

	[Fact]
	public void restartBeginsAFreshRunWithoutPayingAndSettingsOpenFromPause()
	{
		ApplicationController app = startRun();
		int souls = app.player().souls;
		GameState first = app.get<GameController>().gameState;
		// The souls collected in the run are set to 40, so any payout made by restarting would
		// show in the player's total.
		first.totalSoulsCollected = 40;

		PauseScreen pauseScreen = pause(app);
		// Settings open on top of the pause screen, and the pause screen's restart button is still
		// pressed after that.
		pauseScreen.m_settingsButton.onClick.Invoke();
		Assert.NotNull(app.get<ViewController>().getView<SettingsScreen>(ViewDefinition.SETTINGS));

		pauseScreen.m_restartButton.onClick.Invoke();
		// 7 seconds is the wait this file allows for a new run to load and reach GAME_UPDATE.
		Engine.run(7f);

		Assert.Equal(StateDefinition.GAME_UPDATE, app.state());
		// A different GameState object with zero souls collected shows the run was rebuilt. The
		// player's unchanged souls show that restarting pays nothing.
		Assert.NotSame(first, app.get<GameController>().gameState);
		Assert.Equal(0, app.get<GameController>().gameState.totalSoulsCollected);
		Assert.Equal(souls, app.player().souls);
		Assert.Equal(1f, GameTime.timeScale);
	}

	[Fact]
	public void thePauseScreenShowsTheRunsTreasureAndTheFlashlightsCharm()
	{
		// Starts from the menu on page 0 with the rally charm, then clears the first room and
		// takes a treasure, keeping its key.
		ApplicationController app = TestRun.menu(0, GDEItemKeys.Charm_rallyCharm);
		TestRun.play(app);
		app.defeatBoss();
		app.leaveRoom();
		string treasure = app.takeTreasure();

		PauseScreen screen = pause(app);
		// m_infoLabel is non-public, so reflection reads it to check which description the screen
		// is showing.
		TextMeshProUGUI info = (TextMeshProUGUI)typeof(PauseScreen).GetField("m_infoLabel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
		// Pressing the treasure display fills the label with that treasure's description. Pressing
		// the charm afterwards replaces it, so the label follows whichever item was pressed last.
		screen.GetComponentInChildren<UITreasureDisplay>().m_button.onClick.Invoke();
		Assert.Equal(new GDETreasureData(treasure).description, info.text);
		CharmView charm = screen.GetComponentInChildren<CharmView>();
		charm.m_button.onClick.Invoke();
		Assert.Equal(GDEItemKeys.Charm_rallyCharm, charm.charmData.Key);
		Assert.Equal(CharmUtils.ToDescription(charm.charmData, charm.charmState), info.text);
	}
}
