/*
 * Opens the intro cutscene and polls it each frame; once it is finished, the state closes the view
 * and starts the game.
 */
using UnityEngine;

public class IntroCutsceneState : ZennoMexState 
{
	private IntroCutscene m_cutscene;
	private EndingCutscene m_endingCutscene;
	
	public override void enter() 
	{
		m_cutscene = m_viewController.open<IntroCutscene>(ViewDefinition.INTRO_CUTSCENE);
	}

	public override void update(float p_delta)
	{
		if(m_cutscene.finished)
		{
            m_viewController.close(ViewDefinition.INTRO_CUTSCENE);
            m_stateController.changeState(StateDefinition.GAME_START);
        }
    }
}
