/*
 * Main play state: entities update while it is active, the HUD pause button moves to the pause
 * state, and the continue state follows once health and armour are both at or below zero.
 */
using UnityEngine;
using GameDataEditor;

public class GameUpdateState : ZennoMexState 
{
	public override bool updateEntities{get{return true;}}
	
	private GameHud m_gameHud;
	private Player m_player;
	
	public override void enter() 
	{
		m_gameController = m_controller.getController<GameController>();
		m_player = m_gameController.player;
		m_gameHud = m_viewController.open<GameHud>(ViewDefinition.GAME_HUD);
        
		m_gameHud.pauseAction += OnPauseButton;
	}
	
	public override void exit()
	{
		m_gameHud.pauseAction -= OnPauseButton;
	}

	public override void update(float p_delta)
	{
		// Armour acts as extra life: health at 0 with armour left keeps play going.
		if(m_player.health.currentHealth <= 0 && m_player.health.currentArmor <= 0)
		{
			m_stateController.changeState(StateDefinition.GAME_CONTINUE);
		}
	}
	
	private void OnPauseButton()
	{
		m_stateController.changeState(StateDefinition.GAME_PAUSE);
	}
	
}
