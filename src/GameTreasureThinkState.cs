/*
 * Handles the player standing at a treasure pedestal. enter freezes the player in a thinking pose
 * and listens for the take button on the HUD's treasure description view. Pressing the player
 * action instead disables the pedestal and sends the player running. Taking runs treasureConsume.
 * It flies a sprite of the treasure into the player during an eat-candy or cursed clip, whose
 * keyframes drive sounds, pedestal vanishing, screen flashes and addTreasure. It then reports the
 * treasure to challenges and achievements, sets the pedestal's door as current and changes to the
 * exit-room state.
 */
using UnityEngine;
using System.Collections;
using GameDataEditor;
using DG.Tweening;

public class GameTreasureThinkState : ZennoMexState 
{	
	private DailyChallengeController m_dailyChallengeController;
	
	/// <summary>
	/// Set once a take starts; it blocks a second take and blocks walking away during the consume
	/// animation.
	/// </summary>
	protected bool m_treasureTakePlaying;
	
	private GameHud m_gameHud;
	private Player m_player;
	
	public override void enter() 
	{
		AudioController.Play("ExamineCharm");
		
		m_treasureTakePlaying = false;
		
		m_gameController = m_controller.getController<GameController>();
		m_player = m_gameController.player;
		m_player.playingAnimationFromOutside = true;
		m_player.animator.cacheKeyFrameAction = null;
		m_player.animator.cacheCompleteAction = null;
		m_player.animator.Play("thinking");
		m_player.stopImmediate();
		
		m_gameHud = m_viewController.getView<GameHud>(ViewDefinition.GAME_HUD);
		m_gameHud.treasureDescriptionView.treasureTakePressedAction += OnTreasureTake;
		
		m_effectsController = m_controller.getController<EffectsController>();
		
		m_dailyChallengeController = m_controller.getController<DailyChallengeController>();
	}

	public override void update(float p_delta)
	{
		// On action input with no take running, the pedestal is disabled and cleared and the
		// player runs; no state change happens here.
		if(m_player.input.didAction && !m_treasureTakePlaying)
		{
			TreasurePedastal currentPedastal = m_gameController.currentPedastal;
			currentPedastal.disable();
			m_player.showFlashlight();
			m_player.animator.Play("run");
			// With currentPedastal null, a later take press only logs a warning.
			m_gameController.setCurrentPedastal(null);
		}
	}
	
	public override void exit()
	{
		m_gameHud.treasureDescriptionView.treasureTakePressedAction -= OnTreasureTake;
		m_player.playingAnimationFromOutside = false;
	}
	
	private void OnTreasureTake()
	{
		// Extra presses return early; the handler also removes itself below.
		if(m_treasureTakePlaying)
			return;
		
		m_gameHud.treasureDescriptionView.treasureTakePressedAction -= OnTreasureTake;
		
		m_treasureTakePlaying = true;
		
		if(m_gameController.currentPedastal != null)
		{
			m_gameController.StartCoroutine(treasureConsume());
		}
		else 
		{
			Debug.LogWarning("Pedastal is null!");
		}
	}
	
	private IEnumerator treasureConsume()
	{	
		m_treasureTakePlaying = true;
							
		// Every pedestal is collected now, so the others can vanish on frame 3.
		var pedastals = GameObject.FindObjectsOfType<TreasurePedastal>();
		var pedastal = m_gameController.currentPedastal;
		var treasure = pedastal.treasure;
		var treasureData = treasure.treasure;
		
		// A new sprite object on the UI sorting layer at order 1000 carries the treasure's icon.
		// It draws above the scene while flying, because the pedestal's own treasure is removed
		// next.
		var treasureContainer = new GameObject("treasure", typeof(SpriteRenderer));
		treasureContainer.transform.position = treasure.position;
		var treasureRenderer = treasureContainer.GetComponent<SpriteRenderer>();
		
		treasureRenderer.sprite = Utils.ToSprite(treasureData.icon);
		treasureRenderer.sortingLayerName  = "UI";
		treasureRenderer.sortingOrder = 1000;
		
		pedastal.removeTreasure();
		
		float jumpDuration = 0.9f;
		var treasureAnimation = string.Empty;
		// Any type other than CANDY uses the cursed clip, but the CURSE-only flashes below fire
		// only for exactly CURSE.
		if(treasureData.treasureType.Equals("CANDY"))
		{
			treasureAnimation = "eat-candy";                
        }
		else
		{
			treasureAnimation = "cursed";
		}
		
		m_player.forceAnimation = true;
		m_player.animator.PlayWithOnKeyFrameEvent(treasureAnimation, 
			(int frame)=>{
				// Frame 3: the chosen pedestal plays kicked and then vanish, every other pedestal
				// vanishes, and the icon jumps to half a unit above the player over jumpDuration.
				if(frame == 3)
				{
					AudioController.Play("CandyCurseKickTable");
					pedastal.animator.PlayWithCallBack("kicked", ()=>{   
						AudioController.Play("PedestalVanish");
						pedastal.animator.Play("vanish");
					});
					for(int i = 0; i < pedastals.Length; i ++)
					{
						if(pedastals[i] != pedastal)
						{
							pedastals[i].vanish();
						}
					}
					treasureContainer.transform.DOJump(m_player.position + Vector2.up * 0.5f, 1f, 1, jumpDuration).SetEase(Ease.Linear);
				}
				// Frame 19 hides the flying icon as it is eaten.
				if(frame == 19)
				{              
					treasureContainer.gameObject.SetActive(false);
					m_effectsController.ScreenShake(0.5f);
					AudioController.Play("Candy-Eat");
				}     
				if(frame == 25)
				{
					if(treasureData.treasureType.Equals("CANDY"))
					{
						AudioController.Play("Candy-Munch");
					}
					else
					{
						AudioController.Play("Curse-Hit");
					}
				}
				if(frame == 38)
				{
					m_player.setToForeground();
					if(treasureData.treasureType.Equals("CURSE"))
					{
						m_effectsController.ScreenFlashInstant(ColorUtils.ToColor("#593fc6"));
						AudioController.Play("Curse-Effect");
					}
				}
				if(frame == 39)
				{
					if(treasureData.treasureType.Equals("CURSE"))
						m_effectsController.ScreenFlashInstant(ColorUtils.ToColor("#b34ceb"));
				}
				// addTreasure runs at frame 40 for non-candy treasure and at frame 42 for candy,
				// each with a white flash and a shake.
				if(frame == 40)
				{         
					if(treasureData.treasureType.Equals("CANDY"))
					{
						AudioController.Play("Candy-Swallow_Effect");
						m_effectsController.ScreenFlashInstant(ColorUtils.ToColor("#b34ceb"));
					}
					else
					{					
						m_effectsController.ScreenFlashInstant(ColorUtils.ToColor("#ffffff"));
						m_gameController.addTreasure(treasureData.Key);
						m_effectsController.ScreenShake(1);
					}
				}
				if(frame == 41)
				{
					if(treasureData.treasureType.Equals("CANDY"))
					{
						m_effectsController.ScreenFlashInstant(ColorUtils.ToColor("#fd87b8"));
					}
					else
					{
						m_effectsController.StopScreenFlash();
					}
				}
				if(frame == 42)
				{
					if(treasureData.treasureType.Equals("CANDY"))
					{
						m_effectsController.ScreenFlashInstant(ColorUtils.ToColor("#ffffff"));
						m_gameController.addTreasure(treasureData.Key);
						m_effectsController.ScreenShake(1);
					}
				}
				// Frame 43 ends the effects and opens the pedestal's treasure door.
				if(frame == 43)
				{
					m_player.setToDefaultLayer();
					m_effectsController.StopScreenFlash();
					pedastal.treasureDoor.open();
				}
			});
		 
		
		// Waits out the whole clip so every keyframe event, including addTreasure, runs before the
		// treasure is reported.
		yield return new WaitForSeconds(m_player.animator.GetCurrentAnimationLength());
        
		m_dailyChallengeController.OnTreasureEaten(treasureData);
		m_achievementsController.OnTreasureEaten(treasureData);
		m_player.animator.Play("idle");
		m_player.forceAnimation = false;
		m_player.showFlashlight();
		
		// The exit-room state walks the player through this door.
		m_gameController.setCurrentDoor(pedastal.treasureDoor);
		
		m_stateController.changeState(StateDefinition.GAME_EXIT_ROOM);
	}
}
