/*
 * Pauses play by setting GameTime.timeScale to 0 and opening the pause screen. Its four button
 * actions resume through a countdown, restart the run, quit to flashlight selection or open
 * settings. exit restores the time scale and removes the handlers. Restart and quit both close the
 * transition, unload the additive Game scene and close the HUD and pause views before changing
 * state.
 */
using UnityEngine;
using System.Collections;
using GameDataEditor;

public class GamePauseState : ZennoMexState
{
	private EffectsController m_effects;
	private PauseScreen m_pauseScreen;
    private GameHud m_gameHud;

    public override void enter() 
	{
        GameTime.timeScale = 0f;
		m_effects = m_controller.getController<EffectsController>();
		m_pauseScreen = m_viewController.open<PauseScreen>(ViewDefinition.PAUSE_SCREEN);
		m_pauseScreen.playAction += OnPlayButton;
		m_pauseScreen.restartAction += OnRestartButton;
		m_pauseScreen.exitAction += OnExitButton;
		m_pauseScreen.settingsAction += OnSettingsButton;
        // Fetches the HUD view without opening it.
        m_gameHud = m_viewController.getView<GameHud>(ViewDefinition.GAME_HUD);
	}
	
	public override void exit()
    {
        GameTime.timeScale = 1f;
		m_pauseScreen.playAction -= OnPlayButton;
		m_pauseScreen.restartAction -= OnRestartButton;
		m_pauseScreen.exitAction -= OnExitButton;
		m_pauseScreen.settingsAction -= OnSettingsButton;
        base.exit();
	}
	
	private void OnPlayButton()
	{
		m_gameHud.OnUnpause();
		// The other button handlers come off when the state exits.
		m_pauseScreen.playAction -= OnPlayButton;
		m_viewController.close(ViewDefinition.PAUSE_SCREEN);
		
		// The state changes half a second after the screen closes.
		m_stateController.StartCoroutine(waitTilClose());
	}
	
	private IEnumerator waitTilClose()
	{
		yield return new WaitForSeconds(0.5f);
		// Resuming goes through the countdown state, not straight back to play.
		m_stateController.changeState(StateDefinition.GAME_COUNT_DOWN);		
	}
	
	public void OnRestartButton()
	{
		// Unlike exit, restart does not bank the currency collected in the run.
		m_gameController.StartCoroutine(transitionToGame());
	}
	
	public void OnExitButton()
	{
		m_gameController.StartCoroutine(transitionToFlashlightScreen());
	}
	
	public void OnSettingsButton()
	{
		m_viewController.open<SettingsScreen>(ViewDefinition.SETTINGS);
	}
	
	private IEnumerator transitionToFlashlightScreen()
	{
		// Souls and ectoplasm collected in this run are banked as currency before leaving, so
		// quitting keeps them.
		m_economyController.giveSoulCurrency(m_gameController.gameState.totalSoulsCollected, GameSettings.GAMEPLAY_ITEM_TYPE);
		m_economyController.giveEctoplasmCurrency(m_gameController.gameState.totalEctoplasmCollected, GameSettings.GAMEPLAY_ITEM_TYPE);
		
		m_transitionController.animateClose(Vector2.zero, 0.5f, 0f);
		yield return new WaitForSeconds(0.5f);
		
		// Waits for the Game scene to finish unloading before closing views and changing state.
		yield return UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("Game");
		
		m_transitionController.animateOpen(Vector2.zero, 0.5f);
		m_viewController.close(ViewDefinition.GAME_HUD);
		m_viewController.close(ViewDefinition.PAUSE_SCREEN);
		m_stateController.changeState(StateDefinition.FLASHLIGHT_SELECT);
	}
	
	private IEnumerator transitionToGame()
	{		
		m_transitionController.animateClose(Vector2.zero, 0.5f, 0f);
		yield return new WaitForSeconds(0.5f);
		
		yield return UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("Game");
		
		m_transitionController.animateOpen(Vector2.zero, 0.5f);
		m_viewController.close(ViewDefinition.GAME_HUD);
		m_viewController.close(ViewDefinition.PAUSE_SCREEN);	
		
		// The start state loads the Game scene again.
		m_stateController.changeState(StateDefinition.GAME_START);
		
		// After the state change, it enables the black overlay and frees unused assets and memory.
		m_effects.EnableBlackOverlay();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

    }
}
