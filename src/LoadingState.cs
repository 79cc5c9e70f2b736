/*
 * Shows the splash screen while purchases are restored through EasyMobile's InAppPurchasing, and
 * each completed purchase sets flags in player data. update waits for data loading and for the
 * restore to end, either in success or in failure. Once the splash finishes, it applies audio
 * settings and starts notifications if the player opted in. It then sends an unfinished tutorial
 * to the intro cutscene and everything else to flashlight selection.
 */
using UnityEngine;
using System.Collections;
using EasyMobile;
using GameDataEditor;

public class LoadingState : ZennoMexState 
{
	public const float SPLASH_OPEN_DELAY = 0f;
	
	private SplashScreen m_splashScreen;
	private float m_splashTimer;

	/// <summary>
	/// Set by OnRestoreComplete on success or failure; update does nothing until it is true.
	/// </summary>
	private bool m_purchasesConfirmed;
	
	public override void enter() 
	{
		m_splashTimer = 0f;
		m_splashScreen = m_viewController.open<SplashScreen>(ViewDefinition.SPLASH);

		m_purchasesConfirmed = false;
		m_gameController.StartCoroutine(restorePurchases());
	}

	private IEnumerator restorePurchases()
	{
		// Handlers are attached before RestorePurchases, so PurchaseCompleted events raised during
		// the restore reach OnPurchasesComplete.
		InAppPurchasing.PurchaseCompleted += OnPurchasesComplete;
		InAppPurchasing.RestoreCompleted += OnRestoreComplete;
		InAppPurchasing.RestoreFailed += OnRestoreComplete;
		InAppPurchasing.RestorePurchases();
		yield break;
	}

	private void OnRestoreComplete()
	{
		// Detaching here means purchases made later are not handled by this state.
		InAppPurchasing.PurchaseCompleted -= OnPurchasesComplete;
		InAppPurchasing.RestoreCompleted -= OnRestoreComplete;
		InAppPurchasing.RestoreFailed -= OnRestoreComplete;

		m_purchasesConfirmed = true;
	}

	private void OnPurchasesComplete(IAPProduct p_product)
	{
		// Product names must match the store names exactly; unknown names change nothing.
		switch(p_product.Name)
		{
			case "Remove Ads":
				m_dataController.playerData.adsRemoved = true;
				break;
			case "Soul Doubler":
				m_dataController.playerData.soulDoublerObtained = true;
				break;
			// This pack removes ads and also marks a charm purchased and visible and a flashlight
			// purchased and unlocked.
			case "Launch Sale - Ads Free Pack":				
				m_dataController.playerData.adsRemoved = true;
				
				CharmState pupState = m_dataController.playerData.charmData.getCharmState(GDEItemKeys.Charm_pupCharm);
			    pupState.purchased = true;
			    pupState.hidden = false;

				FlashlightState gorgersLampState = m_dataController.playerData.getFlashlightState(GDEItemKeys.Flashlight_GorgersLamp);
				gorgersLampState.purchased = true;
				gorgersLampState.locked = false;
			break;       
		}
	}

	public override void update(float p_delta)
	{
		if(!m_dataController.m_dataLoaded || !m_purchasesConfirmed)
		{
			return;
		}
		
		if(m_splashScreen != null && m_splashScreen.m_finished)
		{
			m_viewController.close(ViewDefinition.SPLASH);
			DialogueMenu.instance.initialize();
			
			DataController dataController = m_controller.getController<DataController>();
			PlayerData playerData = dataController.playerData;
			AudioController.EnableMusic(playerData.settings.musicEnabled);
			// Sound is only on or off: the SFX volume is 1 or 0.
			AudioController.SetCategoryVolume("SFX", (playerData.settings.soundEnabled ? 1 : 0));
		
			if(playerData.initialNotificationOptInGiven)
			{
				m_notificationController.startNotificationCycle();
			}

			//Play tutorial if it isn't finished
			if(!playerData.tutorialData.tutorialGameplayFinished)
			{
				// The tutorial run forces a set flashlight, normal mode and a set starting room
				// before the intro.
				playerData.lastFlashlight = GDEItemKeys.Flashlight_MollisFlashlight;
				m_gameController.m_gameMode = GameState.GameMode.NORMAL;
				m_gameController.m_startingRoomName = GDEItemKeys.Room_HauntedRoom;
				m_stateController.changeState(StateDefinition.INTRO_CUTSCENE);
			}
			else
			{
				m_stateController.changeState(StateDefinition.FLASHLIGHT_SELECT);
			}
			
			
		}
	}
}
