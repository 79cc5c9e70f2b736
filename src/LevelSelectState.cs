/*
 * Shows the level select menu. Play closes the transition on the play button and starts the game.
 * Back closes it on the back button, returns to flashlight selection and reopens the transition.
 */
using UnityEngine;
using System.Collections;
using GameDataEditor;

public class LevelSelectState : ZennoMexState 
{
	private LevelSelectMenu m_levelSelectMenu;
	
	public override void enter() 
	{		
		m_levelSelectMenu = m_viewController.open<LevelSelectMenu>(ViewDefinition.LEVEL_SELECT);
		m_levelSelectMenu.playAction += OnPlayButton;
		m_levelSelectMenu.backAction += OnBackButton;
	}
	
	private void OnPlayButton()
	{
		// Both handlers and the menu's listeners are removed first, so either button can start
		// only one transition.
		m_levelSelectMenu.playAction -= OnPlayButton;
		m_levelSelectMenu.backAction -= OnBackButton;
		m_levelSelectMenu.removeListeners();
		// The coroutine runs on the menu object.
		m_levelSelectMenu.StartCoroutine(transitionToGame());
	}
	
	private void OnBackButton()
	{
		m_levelSelectMenu.playAction -= OnPlayButton;
		m_levelSelectMenu.backAction -= OnBackButton;
		m_levelSelectMenu.removeListeners();
		m_levelSelectMenu.StartCoroutine(transitionToFlashlightSelect());
	}
	
	private IEnumerator transitionToGame()
	{
		float transitionDuration = 0.5f;
        // The transition closes on the pressed button's position; the menu closes only after the
        // 0.5 second wait.
        m_transitionController.animateCloseOnUIElement(m_levelSelectMenu.m_playButton.getRect().position, transitionDuration, 0f);
		yield return new WaitForSeconds(transitionDuration);
		m_viewController.close(ViewDefinition.LEVEL_SELECT);
		m_stateController.changeState(StateDefinition.GAME_START);
	}
	
	private IEnumerator transitionToFlashlightSelect()
	{
		float transitionDuration = 0.5f;
        m_transitionController.animateCloseOnUIElement(m_levelSelectMenu.m_backButton.getRect().position, transitionDuration, 0f);
		yield return new WaitForSeconds(transitionDuration);
		m_viewController.close(ViewDefinition.LEVEL_SELECT);
		m_stateController.changeState(StateDefinition.FLASHLIGHT_SELECT);
		// Reopens after the state change; the play path leaves it closed.
		m_transitionController.animateOpen(Vector2.zero, transitionDuration);
	}
}
