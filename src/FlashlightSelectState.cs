/*
 * Runs the main-menu flashlight picker. Enter opens the menu view, hooks every button event on its
 * flashlight screen and makes sure the main music is playing. Each mode button unhooks the
 * handlers and writes the game mode and the chosen flashlight key into the game controller; normal
 * and boss-rush runs also set the starting room. A coroutine then plays a closing transition,
 * closes the menu views and switches state. The store path switches state first and closes the
 * menu only if the store is still current a second later, while share, settings and back leave the
 * handlers attached.
 */
using UnityEngine;
using System.Collections;

public class FlashlightSelectState : ZennoMexState
{
	MainMenuScreen m_mainMenuScreen;
	FlashlightScreen m_flashlightScreen;

	public FlashlightSelectState () : base ()
	{
	}

	public override void enter()
	{
		m_mainMenuScreen = m_viewController.open<MainMenuScreen>(ViewDefinition.MAIN_MENU);
        m_flashlightScreen = m_mainMenuScreen.flashlightScreen;

		m_flashlightScreen.playPressedAction += OnPlayPressed;
		m_flashlightScreen.bossRushAction += OnBossRushPressed;
        m_flashlightScreen.singleRoomAction += OnSingleRoomPressed;
		m_flashlightScreen.singleBossAction += OnSingleBossPressed;
		m_flashlightScreen.storePressedAction += OnStorePressed;
		m_flashlightScreen.backPressedAction += OnBackPressed;
		m_flashlightScreen.sharePressedAction += OnSharePressed;
		m_flashlightScreen.settingsPressedAction += OnSettingsPressed;

		m_notificationController.setupNotifications();

		//play main music if its not on
		AudioObject currentMusic = AudioController.GetCurrentMusic();

		// Music restarts only when nothing is playing or another track is current, so coming back
		// to the menu does not restart the main track mid-play.
		if (currentMusic == null || (currentMusic.audioID != "Main"))
		{
			AudioController.PlayMusic("Main");
		}
	}

	void OnPlayPressed()
	{
		// Unhooking first means a second tap during the half-second transition cannot pick another
		// mode or start a second transition coroutine.
		removeListeners();

		string flashLightKey = m_flashlightScreen.currentFlashlight.flashlightData.Key;

		m_gameController.m_gameMode = GameState.GameMode.NORMAL;
        // Normal and boss-rush runs both begin in the haunted room and go straight to GAME_START.
        m_gameController.m_startingRoomName = GameDataEditor.GDEItemKeys.Room_HauntedRoom;
        m_gameController.setFlashlight(flashLightKey);

        m_flashlightScreen.StartCoroutine(transitionToGame());
	}

	void OnBossRushPressed()
	{
		removeListeners();

		string flashLightKey = m_flashlightScreen.currentFlashlight.flashlightData.Key;

		m_gameController.m_gameMode = GameState.GameMode.BOSS_RUSH;
		m_gameController.m_startingRoomName = GameDataEditor.GDEItemKeys.Room_HauntedRoom;
		m_gameController.setFlashlight(flashLightKey);

		m_flashlightScreen.StartCoroutine(transitionToGame());
	}

    void OnSingleRoomPressed()
	{
		removeListeners();

		string flashLightKey = m_flashlightScreen.currentFlashlight.flashlightData.Key;

		m_gameController.m_gameMode = GameState.GameMode.SINGLE_ROOM;
		// No starting room is written on this path; the choice is left to the level select state
		// that follows.
		m_gameController.setFlashlight(flashLightKey);

		m_flashlightScreen.StartCoroutine(transitionToLevelSelect());
	}

	void OnSingleBossPressed()
	{
		removeListeners();

		string flashLightKey = m_flashlightScreen.currentFlashlight.flashlightData.Key;

		m_gameController.m_gameMode = GameState.GameMode.SINGLE_BOSS;
		m_gameController.setFlashlight(flashLightKey);

		m_flashlightScreen.StartCoroutine(transitionToLevelSelect());
	}

	IEnumerator transitionToGame()
	{
		// The same 0.5 s drives the close animation on the play button and the wait, so the views
		// close just as the circle finishes.
		float transitionDuration = 0.5f;

		//start transition
		m_transitionController.animateCloseOnUIElement(Utils.getRect(m_flashlightScreen.m_playButton).position, transitionDuration);

		//wait
		yield return new WaitForSeconds(transitionDuration);

		//remove views
		m_viewController.close(ViewDefinition.MAIN_MENU);    
	    m_viewController.close(ViewDefinition.MAIN_MENU_HUD);

		//goto next state
		m_stateController.changeState(StateDefinition.GAME_START);
	}

	IEnumerator transitionToLevelSelect()
	{
		float transitionDuration = 0.5f;

		//start transition
		m_transitionController.animateCloseOnUIElement(Utils.getRect(m_flashlightScreen.m_playButton).position, transitionDuration);

		//wait
		yield return new WaitForSeconds(transitionDuration);

		//remove views
		m_viewController.close(ViewDefinition.MAIN_MENU);    
	    m_viewController.close(ViewDefinition.MAIN_MENU_HUD);

		//goto next state
		m_stateController.changeState(StateDefinition.LEVEL_SELECT);
		// The reveal starts after the state change, centred at Vector2.zero; transitionToGame
		// makes no such call.
		m_transitionController.animateOpen(Vector2.zero, transitionDuration);
	}

	IEnumerator transitionToIAPScreen()
	{
		// The store state is entered first, and the menu view stays open underneath while it
		// starts.
		m_stateController.changeState(StateDefinition.STORE);

		//give the state controller time to fire up new state 
		yield return new WaitForSeconds(1);

		// If the store was already left within that second, the menu is kept open; MAIN_MENU_HUD
		// is not closed on this path.
		if (m_stateController.currentState == StateDefinition.STORE)
		{
			m_viewController.close(ViewDefinition.MAIN_MENU);
		}
	}

	void OnStorePressed()
	{
		removeListeners();

		m_flashlightScreen.StartCoroutine(transitionToIAPScreen());
	}

	/// <summary>
	/// Back is subscribed but ignored, so pressing it leaves the menu as it is.
	/// </summary>
	void OnBackPressed()
	{
		//do nothing
	}

	void OnSharePressed()
	{
		// Listeners stay attached here, so the menu keeps working after the share dialog.
		m_gameController.StartCoroutine(captureScreenShot());
	}

	IEnumerator captureScreenShot()
	{
        // Waiting for end of frame lets the current frame finish rendering before the screen is
        // captured.
        yield return new WaitForEndOfFrame();

		// Take screenshot.
		var screenshot = EasyMobile.Sharing.CaptureScreenshot();


		// Show native share dialog with the screenshot.
		yield return new WaitForEndOfFrame();
		EasyMobile.Sharing.ShareTexture2D(screenshot, "screenshot", "I'm playing Candies n' Curses! 🍬", string.Empty);
	}

	void OnSettingsPressed()
	{
		// Settings opens on top of the menu without unhooking handlers or changing state.
		m_viewController.open<SettingsScreen>(ViewDefinition.SETTINGS);
	}

	/// <summary>
	/// Every screen handler comes off, so none stays subscribed after this state leaves.
	/// </summary>
	void removeListeners()
	{
		m_flashlightScreen.playPressedAction -= OnPlayPressed;
		m_flashlightScreen.bossRushAction -= OnBossRushPressed;
		m_flashlightScreen.singleRoomAction -= OnSingleRoomPressed;
		m_flashlightScreen.singleBossAction -= OnSingleBossPressed;
		m_flashlightScreen.storePressedAction -= OnStorePressed;
		m_flashlightScreen.backPressedAction -= OnBackPressed;
		m_flashlightScreen.sharePressedAction -= OnSharePressed;
		m_flashlightScreen.settingsPressedAction -= OnSettingsPressed;
	}
}
