/*
 * Runs the exit from a room as one coroutine. enter advances the room index, refills health if the
 * run heals after rooms, and starts transitionToNextRoom. That coroutine waits for the door to
 * open, walks the player through it and closes the screen transition around the player. In a
 * non-treasure room with a soul cost, it then plays an eat-souls sequence that spends souls for
 * armour. Afterwards it clears pooled objects and pickups, shows the treasure map screen or
 * possibly an interstitial ad, and changes state only once m_showingAd is false.
 * eatSoulsOnKeyFrameEvent drives the soul object's jump and sounds from animation frames.
 */
using UnityEngine;
using System.Collections;
using GameDataEditor;
using EasyMobile;
using DG.Tweening;

public class GameExitRoomState : ZennoMexState 
{
	/// <summary>
	/// Number of non-treasure room exits counted in playerData.adsRoomExitCount before an ad is
	/// tried; with 2, the second counted exit since the last shown ad tries one.
	/// </summary>
	public const int ROOM_EXITS_UNTIL_ADS = 2;
	
	/// <summary>
	/// True while an interstitial ad is showing; set when one is shown, cleared by the completion
	/// handler, and polled by the coroutine before it changes state.
	/// </summary>
	private bool m_showingAd;

	private Player m_player;
	private Door m_door;
    /// <summary>
    /// Soul object spawned for the eat-souls animation; it jumps on keyframe 3 and is destroyed on
    /// keyframe 19.
    /// </summary>
    private Transform m_soulForEating;
	private GameHud m_gameHud;
	
	private bool m_completeLookingDemoFeatures;
	private DemoPopup m_demoPopup;
	
	public override void enter() 
	{
		m_player = m_gameController.player;
		m_door = m_gameController.currentDoor;
		
		// The room index moves on as soon as the exit starts, before any animation runs.
		m_gameController.gameState.incrementRoomIndex();

		m_showingAd = false;

		startRoomTransition();
	}

	private void InterstitialAdCompleteHandler(InterstitialAdNetwork p_network, AdLocation p_location)
	{
		// The handler removes itself, so one subscription covers exactly one shown ad.
		Advertising.InterstitialAdCompleted -= InterstitialAdCompleteHandler;
		m_showingAd = false;
	}

	private void startRoomTransition()
	{
		if (m_gameController.gameState.healAfterRoom) 
		{
			m_player.health.currentHealth = m_player.health.maxHealth;
		}
		m_player.OnExitRoom();
		
		// Runs on the state controller; every later step of the exit happens inside
		// transitionToNextRoom.
		m_stateController.StartCoroutine(transitionToNextRoom());
	}
	
	private IEnumerator transitionToNextRoom()
	{
		// Polls each frame until the door reports open.
		while (!m_door.m_open)
		{
			yield return null;
		}

		// Walks to the door's x while keeping the player's own y, and waits for that animation
		// coroutine to end.
		yield return m_gameController.StartCoroutine(m_player.playWalkThroughDoorAnimation(new Vector2(m_door.position.x, m_player.position.y)));
		
		m_transitionController.animateClose(m_player.m_pivot.position, 0.5f, 48f);
		
		bool treasureRoom = m_gameController.currentRoom is TreasureRoom;	
		
		// Treasure rooms never charge souls, even when soulRemovalAfterRoom is set.
		if(m_gameController.gameState.soulRemovalAfterRoom > 0 && !treasureRoom)
		{
            m_soulForEating = Object.Instantiate(m_player.m_bigSoulPrefab.transform);
			// Spawn point is half a unit ahead in the facing direction and half a unit up; a
			// facing of -1 puts it to the left.
			Vector2 startPoint = new Vector2(m_player.position.x + (m_player.facingDirection * 0.5f), m_player.position.y + 0.5f);
            m_soulForEating.position = startPoint;
            m_soulForEating.GetComponent<SpriteAnimation>().Play("idle");
            m_player.setToForeground();
            
            m_player.animator.PlayWithOnKeyFrameEvent("eat-souls", eatSoulsOnKeyFrameEvent);
            // Waits out the whole clip so the keyframe events, including the soul's destruction on
            // frame 19, have fired.
            yield return new WaitForSeconds(m_player.animator.GetCurrentAnimationLength());

			// Example: 30 souls and a cost of 20 leave 10 souls and add soulGainFromEating hearts
			// of armour at HEART_HEALTH_VALUE each; 15 souls drop to 0 with no armour.
			if (m_gameController.gameState.totalSoulsCollected >= m_gameController.gameState.soulRemovalAfterRoom)
			{
				m_gameController.gameState.totalSoulsCollected -= m_gameController.gameState.soulRemovalAfterRoom;
				m_player.health.currentArmor += m_gameController.gameState.soulGainFromEating*GameSettings.HEART_HEALTH_VALUE;
				m_player.updateHealthAnimated();
			}
			else
			{
				m_gameController.gameState.totalSoulsCollected = 0;
			}
            m_player.setToDefaultLayer();
            m_player.animator.Play("enter-door");
        }

		m_gameController.currentRoom.OnExitRoom();
		
		yield return new WaitForSeconds(1f);
		
		m_transitionController.animateCloseNoReset(m_player.m_pivot.position, 0.5f, 0f, DG.Tweening.Ease.InBack);
		
		yield return new WaitForSeconds(1f);
		
		// Pooled objects are returned before the next room.
		QuickPool.PoolsManager.DespawnAll();

		if (m_gameController.currentRoom is TreasureRoom)
		{
			// Treasure rooms show the map transition screen instead of any ad and wait until it
			// reports finished.
			TransitionScreen transitionScreen = m_viewController.open<TransitionScreen>(ViewDefinition.TRANSITION_MAP_SCREEN);
			while (!transitionScreen.finished)
			{
				yield return null;
			}
			
			// The fade goes on the UI layer at order 1000 to cover the map screen; sorting and
			// flash are reset after the 2 second wait.
			m_effectsController.SetScreenFadeSorting("UI", 1000);
			m_effectsController.ScreenFade(Color.black, 1f, 1f);
			
			yield return new WaitForSeconds(2f);
			m_viewController.close(ViewDefinition.TRANSITION_MAP_SCREEN);
			m_transitionController.setupOverlay();
			m_effectsController.ResetScreenFadeSorting();
			m_effectsController.StopScreenFlash();
		}
		else if(!m_dataController.playerData.adsRemoved)
		{
			// The count rises only when ads are not removed and the room is not a treasure room.
			m_dataController.playerData.adsRoomExitCount ++;			
			if(m_dataController.playerData.adsRoomExitCount >= ROOM_EXITS_UNTIL_ADS)
			{
				// With no ad ready, the count stays at or above the limit, so the next counted
				// exit tries again.
				if (EasyMobile.Advertising.IsInterstitialAdReady())
				{
					// The count is reset and saved, and the handler is attached before the ad is
					// shown so that completion can clear m_showingAd.
					m_dataController.playerData.adsRoomExitCount = 0;
					m_dataController.save();
					EasyMobile.Advertising.InterstitialAdCompleted += InterstitialAdCompleteHandler;
					EasyMobile.Advertising.ShowInterstitialAd();
					m_showingAd = true;
				}
			}
		
		}
		PickupEntity[] pickups = GameController.FindObjectsOfType<PickupEntity>();
		for (int i = pickups.Length - 1; i > -1; i--)
		{
			pickups[i].destroy();
		}

		// Holds the state change until the ad completion handler runs.
		while(m_showingAd)
		{
			yield return null;
		}
		
		// A completed game goes to the complete state instead of entering another room.
		m_stateController.changeState(m_gameController.gameState.gameComplete ? StateDefinition.GAME_COMPLETE : StateDefinition.GAME_ENTER_ROOM);
	}
    /// <summary>
    /// Called for each keyframe of the eat-souls clip; only frames 3, 19, 25 and 40 act.
    /// </summary>
    public void eatSoulsOnKeyFrameEvent(int frame)
    {
        if (frame == 3)
        {
            AudioController.Play("CandyCurseKickTable");

            Vector2 jumpEndPoint = new Vector2(m_player.position.x, m_player.position.y + 0.5f);
            // The soul jumps to half a unit above the player over 0.9 seconds, with linear easing.
            m_soulForEating.DOJump(jumpEndPoint, 1f, 1, 0.9f).SetEase(Ease.Linear);

        }
        if (frame == 19)
        {
            AudioController.Play("Candy-Eat");
            m_effectsController.ScreenShake(0.5f);

            if (m_soulForEating)
            {
                Object.Destroy(m_soulForEating.gameObject);
            }
        }
        if (frame == 25)
        {
            AudioController.Play("Candy-Munch");
        }
        if (frame == 40)
        {
            AudioController.Play("Candy-Swallow_Effect");
        }
    }
}
