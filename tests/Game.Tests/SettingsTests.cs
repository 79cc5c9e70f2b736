/*
 * Opens the settings screen from the main menu's non-public button or from the pause screen, and
 * flips its toggles. It then checks AudioController and the player's saved settings, also after a
 * new boot.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job 5: the music and sound toggles are saved and applied, from the menu and from the pause screen.
/// </summary>
public class SettingsTests
{
	private static SettingsScreen settings(ApplicationController p_app)
	{
		// Returns null once the screen is closed, which the tests use to confirm that it closed.
		return p_app.get<ViewController>().getView<SettingsScreen>(ViewDefinition.SETTINGS);
	}

	private static void pressMenuSettings()
	{
		FlashlightScreen screen = Object.FindObjectOfType<MainMenuScreen>().flashlightScreen;
		// m_settingsButton is non-public, so reflection fetches it.
		Button button = (Button)typeof(FlashlightScreen).GetField("m_settingsButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
		button.onClick.Invoke();
	}

	[Fact]
	public void togglesFromTheMenuAreAppliedAtOnceSavedAndAppliedAgainOnTheNextStart()
	{
		ApplicationController app = TestGame.bootToMenu();
		Assert.Equal("Main", AudioController.GetCurrentMusic().audioID);
		pressMenuSettings();
		SettingsScreen screen = settings(app);
		Assert.True(screen.m_musicToggle.isOn);
		Assert.True(screen.m_soundToggle.isOn);

		// Setting isOn runs the toggles' handlers, so their effects are checked without pressing
		// close.
		screen.m_musicToggle.isOn = false;
		screen.m_soundToggle.isOn = false;

		Assert.False(AudioController.IsMusicEnabled());
		Assert.Null(AudioController.GetCurrentMusic());
		Assert.Equal(0f, AudioController.GetCategoryVolume("SFX"));
		screen.m_closeButton.onClick.Invoke();
		Assert.Null(settings(app));

		// boot with 5f reaches FLASHLIGHT_SELECT, and music and sound start disabled as saved.
		app = TestGame.boot(5f);
		Assert.Equal(StateDefinition.FLASHLIGHT_SELECT, app.state());
		Assert.False(app.player().settings.musicEnabled);
		Assert.False(AudioController.IsMusicEnabled());
		Assert.Null(AudioController.GetCurrentMusic());
		Assert.Equal(0f, AudioController.GetCategoryVolume("SFX"));

		pressMenuSettings();
		screen = settings(app);
		Assert.False(screen.m_musicToggle.isOn);
		Assert.False(screen.m_soundToggle.isOn);
		// Turning sound back on restores the SFX volume to 1 and is saved at once, without closing
		// the screen.
		screen.m_soundToggle.isOn = true;
		Assert.Equal(1f, AudioController.GetCategoryVolume("SFX"));
		Assert.True(TestGame.boot().player().settings.soundEnabled);
	}

	[Fact]
	public void pauseScreenOpensSettingsAndTheBackButtonClosesThemAFrameLater()
	{
		ApplicationController app = TestGame.bootToMenu();
		TestRun.play(app);
		app.get<ViewController>().getView<GameHud>(ViewDefinition.GAME_HUD).m_pauseButton.onClick.Invoke();
		Engine.run(1.1f);
		app.get<ViewController>().getView<PauseScreen>(ViewDefinition.PAUSE_SCREEN).m_settingsButton.onClick.Invoke();
		SettingsScreen screen = settings(app);
		Assert.NotNull(screen);

		screen.m_musicToggle.isOn = false;
		// From the pause screen the toggle writes the player's settings immediately.
		Assert.False(app.player().settings.musicEnabled);
		Assert.False(AudioController.IsMusicEnabled());

		Input.press(KeyCode.Escape);
		// Escape takes two steps: after the first the screen is still open, and after the second
		// it is closed while the game stays paused.
		Engine.step();
		Assert.NotNull(settings(app));
		Engine.step();
		Assert.Null(settings(app));
		Assert.Equal(StateDefinition.GAME_PAUSE, app.state());
	}
}
