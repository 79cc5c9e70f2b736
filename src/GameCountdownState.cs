/*
 * Freezes game time while the countdown screen shows; on exit it restores normal time, tells the
 * HUD to unpause and closes the countdown.
 */
using UnityEngine;

public class GameCountdownState : ZennoMexState
{
	public GameCountdownState ()
	{

	}

	public override void enter()
	{
		GameTime.timeScale = 0f;
		m_viewController.open<GameCountdownScreen>(ViewDefinition.GAME_COUNT_DOWN);
	}

	public override void exit()
	{
		GameTime.timeScale = 1f;

		GameHud hud = m_viewController.getView<GameHud>(ViewDefinition.GAME_HUD);
		hud.DoUnpauseAction();

		m_viewController.close(ViewDefinition.GAME_COUNT_DOWN);
	}

}
