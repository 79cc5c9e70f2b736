/*
 * Handles the player's death. Intro waits for the body to land and the death animation to end. It
 * then either revives at once when the run has revive-on-death set, or closes a black circle over
 * the death point and opens the continue screen. The screen's buttons cover an ad revive, double
 * souls, store pages, leaderboards, achievements, share and exit; reviving is handed to the
 * screen, and update starts outro once the screen reports FINISHED. Outro closes any screen,
 * revives the player, reopens the view and returns to GAME_UPDATE. Exit pays the run rewards,
 * moves to GAME_OVER and unloads the Game scene before returning to FLASHLIGHT_SELECT.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameContinueState : ZennoMexState
{
	/// <summary>
	/// Seconds outro waits after player.revive() before the room resumes.
	/// </summary>
	const float animLength = 4.23f;

	public EffectsController m_effects;
	public ContinueScreen m_continueScreen;

	/// <summary>
	/// Set when update starts outro, so a screen that stays FINISHED over many frames starts it
	/// only once; enter clears it.
	/// </summary>
	bool m_exiting;

	public GameContinueState()
	{
	}

	public override void enter()
	{
		m_exiting = false;
		m_gameController = m_controller.getController<GameController>();
		m_effects = m_controller.getController<EffectsController>();
		m_effects.StopAllScreenEffects();

        m_gameController.StartCoroutine(intro());
	}

	public override void update(float p_delta)
	{
		// There is nothing to watch until intro opens the continue screen; on the revive-on-death
		// path intro calls outro itself.
		if (m_continueScreen == null)
		{
			return;
		}

		if (m_continueScreen.m_currentState == ContinueScreen.State.FINISHED && !m_exiting)
		{
			m_exiting = true;
			m_gameController.StartCoroutine(outro());
		}
	}

	public override void exit()
	{
		removeListeners();
		base.exit();
	}
		
	IEnumerator intro()
	{
        Player player = m_gameController.player;

		// Polls once per frame until the player lands, so the death sequence plays on the ground.
		while (!player.character.Grounded)
		{
            yield return new WaitForEndOfFrame();
		}
        
		yield return new WaitForEndOfFrame();
		player.setToMidGround();

        //fade room
        NormalRoom room = (m_gameController.currentRoom as NormalRoom);

		// Spawned entities fade only when a continue screen will follow; an automatic revive skips
		// the fade, and so does a room that is not a NormalRoom, since the as cast then gives
		// null.
		if (room && !m_gameController.gameState.reviveOnDeath)
		{
        	room.fadeAllSpawnedEntities();
		}

        //wait for death anim to finish
        yield return new WaitForSeconds(player.animator.GetCurrentAnimationLength());

        // Revive-on-death skips the circle and the continue screen: outro runs inline and intro
        // ends.
        if (m_gameController.gameState.reviveOnDeath)
		{
            yield return m_gameController.StartCoroutine(outro());
            yield break;
        }
        //show circle
		m_effects.CloseBlackCircleInRadius(player.m_deathPosition.position, 1f, 48f);

		yield return new WaitForSeconds(1.5f);
		//close 
		m_effects.CloseBlackCircleNoReset(player.m_deathPosition.position, 0.5f, Ease.InBack);
		//wait 
		yield return new WaitForSeconds(0.5f);
		//show continue screen
		player.setToDefaultLayer();
		m_effects.RemoveBlendMode();

		m_continueScreen = m_viewController.open<ContinueScreen>(ViewDefinition.CONTINUE);

		// Only one ad revive per run: once it has been used, its button is hidden.
		if (m_gameController.gameState.playerRevivedUsingAds)
		{
			m_continueScreen.m_reviveWithRewardedAdsButton.gameObject.SetActive(false);
		}

		addListeners();
		//wait
		yield return new WaitForSeconds(0.25f);
		//open up overlay
		m_effects.DisableBlackOverlay();
		player.setToDefaultLayer();
	}

	IEnumerator outro()
	{
		//hide continue popup
		if (m_continueScreen)
		{
			m_transitionController.setupOverlay();
			removeListeners();
			m_viewController.close(ViewDefinition.CONTINUE);
		}
		else
		{
			m_effectsController.BlendModeFade(ColorUtils.ToColor("#3c2f88"), BlendModes.BlendMode.Exclusion, 1f, 0f, 1f);
		}

		Player player = m_gameController.player;
		player.setToForeground();
		player.revive();

		// With a continue screen, this 4.23 s wait plus the 1 s open below means about 5.23 s from
		// revive to GAME_UPDATE.
		yield return new WaitForSeconds(animLength);

		//open 
		if (!m_gameController.gameState.reviveOnDeath)
		{
        	m_transitionController.animateOpen(player.m_pivot.position, 1f);
			yield return new WaitForSeconds(1f);
		}

		//open up overlay
		m_gameController.gameState.reviveOnDeath = false;
		m_effects.DisableBlackOverlay();
		player.setToDefaultLayer();
		m_gameController.currentRoom.OnPlayerRevived();

		m_stateController.changeState(StateDefinition.GAME_UPDATE);
	}

	void addListeners()
	{
		m_continueScreen.reviveWithRewardedAd += OnReviveWithRewardedAdsButton;
		m_continueScreen.doubleSouls += OnDoubleSoulsButton;
		m_continueScreen.moreGames += OnMoreGamesButton;
        m_continueScreen.leaderboard += OnLeaderBoardButton;
        m_continueScreen.achievements += OnAchievementsButton;
		m_continueScreen.exit += OnExitButton;
		m_continueScreen.share += OnShareButton;
	}

	void removeListeners()
	{ 
		// Exit can run when intro never opened a screen, as on the revive-on-death path, so a null
		// screen is skipped.
		if (!m_continueScreen)
		{
			return;
		}

		m_continueScreen.reviveWithRewardedAd -= OnReviveWithRewardedAdsButton;
		m_continueScreen.doubleSouls -= OnDoubleSoulsButton;
		m_continueScreen.moreGames -= OnMoreGamesButton;
        m_continueScreen.leaderboard -= OnLeaderBoardButton;
        m_continueScreen.achievements -= OnAchievementsButton;
		m_continueScreen.exit -= OnExitButton;
		m_continueScreen.share -= OnShareButton;
	}

	/// <summary>
	/// Clears the room's spawned entities and the blend mode, then lets the continue screen run its
	/// revive; outro follows when update sees FINISHED.
	/// </summary>
	public void revive()
	{
		NormalRoom room = m_gameController.currentRoom as NormalRoom;
		room.destroyAllSpawnedEntities();
		m_effects.RemoveBlendMode();
		m_continueScreen.revive();
	}

	public void OnReviveWithRewardedAdsButton()
	{
		if (EasyMobile.Advertising.IsRewardedAdReady())
		{
			EasyMobile.Advertising.RewardedAdCompleted += revivedWithRewardedAdComplete;
			EasyMobile.Advertising.RewardedAdSkipped += revivedWithRewardedAdFailed;

			EasyMobile.Advertising.ShowRewardedAd();
		}

		else
		{
			// With no ad ready, the revive happens at once without an ad.
			revive();
		}

		// Set whether or not an ad was shown, so the ad-revive button is hidden at any later death
		// in this run.
		m_gameController.gameState.playerRevivedUsingAds = true;
	}

	void revivedWithRewardedAdComplete(EasyMobile.RewardedAdNetwork p_rewardedAdNetwork, EasyMobile.AdLocation p_adLocation)
	{
		EasyMobile.Advertising.RewardedAdCompleted -= revivedWithRewardedAdComplete;
		EasyMobile.Advertising.RewardedAdSkipped -= revivedWithRewardedAdFailed;

		m_dataController.playerData.totalReviveAdsWatched ++;
		m_dataController.save();

		revive();
	}

	void revivedWithRewardedAdFailed(EasyMobile.RewardedAdNetwork p_rewardedAdNetwork, EasyMobile.AdLocation p_adLocation)
	{
		EasyMobile.Advertising.RewardedAdCompleted -= revivedWithRewardedAdComplete;
		EasyMobile.Advertising.RewardedAdSkipped -= revivedWithRewardedAdFailed;

		//do nothing, treat as skip
		m_continueScreen.OnSkipContinueButton();
	}

	public void OnDoubleSoulsButton()
	{
		if (EasyMobile.Advertising.IsRewardedAdReady())
		{
			EasyMobile.Advertising.RewardedAdCompleted += doubleSoulsSuccess;
			EasyMobile.Advertising.RewardedAdSkipped += doubleSoulsFailure;

			EasyMobile.Advertising.ShowRewardedAd();
		}

        else
        {
            // As on the end-of-run screen, no ready ad still grants the doubling and counts it as
            // watched.
            doubleSoulsSuccess(EasyMobile.RewardedAdNetwork.None, null);
        }
	}

	void doubleSoulsSuccess(EasyMobile.RewardedAdNetwork p_rewardedAdNetwork, EasyMobile.AdLocation p_adLocation)
	{
		//update delegates
		EasyMobile.Advertising.RewardedAdCompleted -= doubleSoulsSuccess;
		EasyMobile.Advertising.RewardedAdSkipped -= doubleSoulsFailure;

		//play effect
		m_continueScreen.m_doubleSoulsButton.gameObject.SetActive(false);
		m_continueScreen.m_soulsDoubled = true;
		m_continueScreen.m_doubleSoulsPopup.close();

		//inform data
		m_dataController.playerData.totalDoubleSoulsAdsWatched ++;
		m_dataController.save();
	}

	void doubleSoulsFailure(EasyMobile.RewardedAdNetwork p_rewardedAdNetwork, EasyMobile.AdLocation p_adLocation)
	{
		//close pop up
		m_continueScreen.m_doubleSoulsPopup.close();
		//update delegates
		EasyMobile.Advertising.RewardedAdCompleted -= doubleSoulsSuccess;
		EasyMobile.Advertising.RewardedAdSkipped -= doubleSoulsFailure;
	}

	public void OnMoreGamesButton()
	{
			// Chooses the store page by platform: Android opens the Play store developer page, and
			// every other platform opens the Apple one.
			if (Application.platform == RuntimePlatform.Android)
			{
				Application.OpenURL("https://play.google.com/store/apps/developer?id=Ralnozo");
			}

			else
			{
				Application.OpenURL("https://itunes.apple.com/developer/ralnozo/idYOUR_DEVELOPER_ID");
			}
	}

	public void OnLeaderBoardButton()
	{
		EasyMobile.GameServices.ShowLeaderboardUI();
	}

	public void OnAchievementsButton()
	{
		EasyMobile.GameServices.ShowAchievementsUI();
	}

	public void OnShareButton()
	{
		m_gameController.StartCoroutine(createShareImage());

	}

	IEnumerator createShareImage()
	{
		m_continueScreen.showOverlay(GameSettings.CREATING_SHARE_IMAGE);

		//get room
        int room = 0;

		// Uses the same room-to-index mapping as the end-of-run share; unknown rooms fall back to
		// 0.
		if (m_gameController.gameState.currentRoom == GameDataEditor.GDEItemKeys.Room_HauntedRoom)
		{
			room = 0;
		}
		else if (m_gameController.gameState.currentRoom == GameDataEditor.GDEItemKeys.Room_HellRoom)
		{
			room = 1;
		}
		else if (m_gameController.gameState.currentRoom == GameDataEditor.GDEItemKeys.Room_UndeadRoom)
		{
			room = 2;
		}
		else if (m_gameController.gameState.currentRoom == GameDataEditor.GDEItemKeys.Room_GooeyRoom)
		{
			room = 3;
		}
		else if (m_gameController.gameState.currentRoom == GameDataEditor.GDEItemKeys.Room_PumpkinRoom)
		{
			room = 4;
		}
		else if (m_gameController.gameState.currentRoom == GameDataEditor.GDEItemKeys.Room_EvilRoom)
		{
			room = 5;
		}

		// After the download, the texture is tripled on each side, shared, destroyed a frame later
		// and cleared from the share controller.
		yield return m_shareController.StartCoroutine(m_shareController.downloadShareAndApplyImage(room));

		// get the texture
		Texture2D shareImage = m_shareController.m_shareTexture;
		// scale 3x
		TextureScale.Point (shareImage, shareImage.width * 3, shareImage.height * 3);
		// share
		EasyMobile.Sharing.ShareTexture2D(shareImage, "zennomex-screen-share", "Playing Candies ’n Curses 🍭✌️ @alnerix", string.Empty);
		// clear
		yield return new WaitForEndOfFrame();
		UnityEngine.Object.Destroy(shareImage);
		m_shareController.m_shareTexture = null;
		m_continueScreen.hideOverlay();

	}

	public void OnExitButton()
	{
		GameState state = m_gameController.gameState;
        
        m_economyController.giveSoulCurrency(state.totalSoulsCollected, GameSettings.GAMEPLAY_ITEM_TYPE);
        m_economyController.giveEctoplasmCurrency(state.totalEctoplasmCollected, GameSettings.GAMEPLAY_ITEM_TYPE);

		m_dataController.playerData.totalRunsCompleted++;
		m_dataController.save();

		// The state moves to GAME_OVER first, and the transition coroutine then runs on the game
		// controller rather than on this state.
		m_stateController.changeState(StateDefinition.GAME_OVER);
		m_gameController.StartCoroutine(transitionToFlashlightScreen());
	}

	IEnumerator transitionToFlashlightScreen()
	{
		//close 
		m_continueScreen.m_circleMask.gameObject.SetActive(false);
		//start transition
		m_transitionController.setCanvasOrder(1000);
		m_transitionController.animateCloseOnUIElement(Utils.getRect(m_continueScreen.m_exitButton).position, 0.5f);

		//wait
		yield return new WaitForSeconds(0.5f);

		//unload levels
		yield return SceneManager.UnloadSceneAsync("Game");

		//open 
		m_transitionController.animateOpen(Vector2.zero, 0.5f);

		//remove views
		m_viewController.close(ViewDefinition.GAME_HUD);
		// Both views close only after the Game scene has unloaded and the open animation has
		// started.
		m_viewController.close(ViewDefinition.CONTINUE);
		//goto next state
		m_stateController.changeState(StateDefinition.FLASHLIGHT_SELECT);

		// Frees assets left by the unloaded scene and forces a collection once the menu state is
		// set.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
