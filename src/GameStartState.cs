/*
 * Sets up a new run in enter: it initialises the game, applies the flashlight's stats, generates
 * the run's treasures, sets the dark overlay to canvas order 0 and opens the HUD. A coroutine then
 * reloads the Game scene additively, makes it active and enters the first room.
 */
using UnityEngine;
using System.Collections;
using GameDataEditor;

public class GameStartState : ZennoMexState 
{
	private DarkOverlayController m_darkOverlayController;
	
	public override void enter()
	{
		m_gameController = m_controller.getController<GameController>();
        m_gameController.initializeGame();
		m_gameController.setupStatsForFlashlight();
        m_gameController.generateTreasuresForRun();
        m_darkOverlayController = m_controller.getController<DarkOverlayController>();
        m_darkOverlayController.setupOverlay();
        m_darkOverlayController.setCanvasOrder(0);

		m_viewController.open<GameHud>(ViewDefinition.GAME_HUD);

		m_controller.StartCoroutine(appendGameScene());
	}
	
	private IEnumerator appendGameScene()
	{
		UnityEngine.SceneManagement.Scene gameScene = UnityEngine.SceneManagement.SceneManager.GetSceneByName("Game");
		// A Game scene that is already loaded is unloaded first, so only one copy exists after the
		// load.
		if(gameScene.isLoaded)
		{
			yield return UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(gameScene);
		}
		yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Game", UnityEngine.SceneManagement.LoadSceneMode.Additive);
		
		// Looked up again because the handle taken before the reload refers to the old scene.
		gameScene = UnityEngine.SceneManagement.SceneManager.GetSceneByName("Game");
		
		// Making it the active scene puts newly created objects into the Game scene.
		UnityEngine.SceneManagement.SceneManager.SetActiveScene(gameScene);
		
		m_stateController.changeState(StateDefinition.GAME_ENTER_ROOM);
	}	
}
