/*
 * Drives the end-of-run screen. Enter opens it and hooks its double-souls, exit and share buttons;
 * exit unhooks them. Double souls goes through a rewarded ad when one is ready and is granted
 * directly otherwise, and the ad outcome handlers unhook themselves either way. Exit pays the
 * run's souls and ectoplasm, counts the run, saves, and runs a transition that unloads the Game
 * scene and returns to FLASHLIGHT_SELECT. Share builds a room-specific image through the share
 * controller and posts it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameCompleteState : ZennoMexState
{
	GameCompleteScreen m_completeScreen;

	public GameCompleteState()
	{
	}

	public override void enter()
	{
		m_completeScreen = m_viewController.open<GameCompleteScreen>(ViewDefinition.GAME_COMPLETE);
		addListeners();
	}

	public override void exit()
	{
		removeListeners();
		base.exit();
	}

	void addListeners()
	{
		m_completeScreen.doubleSouls += OnDoubleSoulsButton;
		m_completeScreen.exit += OnExitButton;
		m_completeScreen.share += OnShareButton;
	}

	void removeListeners()
	{ 
		m_completeScreen.doubleSouls -= OnDoubleSoulsButton;
		m_completeScreen.exit -= OnExitButton;
		m_completeScreen.share -= OnShareButton;
	}
	public void OnShareButton()
	{
		m_gameController.StartCoroutine(createShareImage());
	}

	public void OnDoubleSoulsButton()
	{
		if (EasyMobile.Advertising.IsRewardedAdReady())
		{
			// Both outcome handlers detach both subscriptions, so each shown ad is handled once
			// and later ads do not call back into this state.
			EasyMobile.Advertising.RewardedAdCompleted += doubleSoulsSuccess;
			EasyMobile.Advertising.RewardedAdSkipped += doubleSoulsFailure;

			EasyMobile.Advertising.ShowRewardedAd();
		}

        else
        {
            // With no ad ready the reward is still given, and doubleSoulsSuccess still increments
            // the watched-ads counter.
            doubleSoulsSuccess(EasyMobile.RewardedAdNetwork.None, null);
        }
	}

	void doubleSoulsSuccess(EasyMobile.RewardedAdNetwork p_rewardedAdNetwork, EasyMobile.AdLocation p_adLocation)
	{
		//update delegates
		EasyMobile.Advertising.RewardedAdCompleted -= doubleSoulsSuccess;
		EasyMobile.Advertising.RewardedAdSkipped -= doubleSoulsFailure;

		//play effect
		m_completeScreen.m_doubleSoulsButton.gameObject.SetActive(false);
		m_completeScreen.soulsDoubled = true;
		m_completeScreen.m_doubleSoulsPopup.close();

		//inform data
		m_dataController.playerData.totalDoubleSoulsAdsWatched ++;
		m_dataController.save();
	}

	void doubleSoulsFailure(EasyMobile.RewardedAdNetwork p_rewardedAdNetwork, EasyMobile.AdLocation p_adLocation)
	{
		//close pop up
		m_completeScreen.m_doubleSoulsPopup.close();
		//update delegates
		EasyMobile.Advertising.RewardedAdCompleted -= doubleSoulsSuccess;
		EasyMobile.Advertising.RewardedAdSkipped -= doubleSoulsFailure;
	}

	public void OnExitButton()
	{
		GameState state = m_gameController.gameState;

        // Rewards are paid before the transition starts and saved together with the run count.
        m_economyController.giveSoulCurrency(state.totalSoulsCollected, GameSettings.GAMEPLAY_ITEM_TYPE);
        m_economyController.giveEctoplasmCurrency(state.totalEctoplasmCollected, GameSettings.GAMEPLAY_ITEM_TYPE);

		m_dataController.playerData.totalRunsCompleted++;
		m_dataController.save();

		m_gameController.StartCoroutine(transitionToFlashlightScreen());
	}

	IEnumerator createShareImage()
	{
		m_completeScreen.showOverlay(GameSettings.CREATING_SHARE_IMAGE);

        //get room
        int room = 0;

		// Maps the current room key to a share image index from 0 to 5; a room matching none keeps
		// 0, the same image as the haunted room.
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

		// Waits for the share controller's download, which leaves its result in m_shareTexture;
		// the texture is then point-scaled to three times each side, e.g. 256x128 becomes 768x384.
		yield return m_shareController.StartCoroutine(m_shareController.downloadShareAndApplyImage(room));

		// get the texture
		Texture2D shareImage = m_shareController.m_shareTexture;
		// scale 3x
		TextureScale.Point (shareImage, shareImage.width * 3, shareImage.height * 3);
		// share
		EasyMobile.Sharing.ShareTexture2D(shareImage, "zennomex-screen-share", "Playing Candies ’n Curses 🍭✌️ @alnerix", string.Empty);
		// clear
		yield return new WaitForEndOfFrame();
		// After sharing, the texture is destroyed a frame later and its reference cleared, so no
		// stale texture is left in the share controller.
		UnityEngine.Object.Destroy(shareImage);
		m_shareController.m_shareTexture = null;
		m_completeScreen.hideOverlay();
	}

	IEnumerator transitionToFlashlightScreen()
	{
		//close 
		m_completeScreen.m_circleMask.SetActive(false);
		// Both masks are hidden, and the transition canvas is set to sort order 1000, before the
		// close animation plays on the exit button.
		m_completeScreen.m_lightMask.SetActive(false);
		//start transition
		m_transitionController.setCanvasOrder(1000);
		m_transitionController.animateCloseOnUIElement(Utils.getRect(m_completeScreen.m_exitButton).position, 0.5f);

		//wait
		yield return new WaitForSeconds(0.5f);

		//unload levels
		Scene scene = SceneManager.GetSceneByName("Game");

		// The Game scene is unloaded only when it is loaded, and the async unload is awaited
		// before the view reopens.
		if (scene.isLoaded)
		{
			yield return SceneManager.UnloadSceneAsync(scene);
		}

		//open 
		m_transitionController.animateOpen(Vector2.zero, 0.5f);

		//remove views
		m_viewController.close(ViewDefinition.GAME_HUD);
		m_viewController.close(ViewDefinition.GAME_COMPLETE);

		//goto next state
		m_stateController.changeState(StateDefinition.FLASHLIGHT_SELECT);

		// Frees assets the unloaded scene left behind and forces a collection after the state
		// change.
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
}
