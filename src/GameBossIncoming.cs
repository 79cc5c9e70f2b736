/*
 * Holds the player in a forced scared pose while the current room's boss plays its intro, pausing
 * the music on enter. Once the boss reports its intro finished, it releases the pose, starts the
 * run animation and moves to GAME_UPDATE.
 */
using UnityEngine;

public class GameBossIncoming : ZennoMexState
{
	BossEntity m_boss;

	public GameBossIncoming()
	{
	}

	public override void enter()
	{
		GameController gameController = m_controller.getController<GameController>();
		
		Player player = gameController.player;
		player.cancelInvincibility();

		player.forceAnimation = true;
		player.animator.Play("boss-scared");

		AudioController.PauseMusic(0.5f);

		NormalRoom room = (NormalRoom)gameController.currentRoom;

        m_boss = room.boss;

	}

	public override void update(float p_delta)
	{
		GameController gameController = m_controller.getController<GameController>();
		Player player = gameController.player;

		// Replays the pose whenever any other animation has started.
		if (!player.animator.currentAnimationName.Equals("boss-scared"))
		{
			player.animator.Play("boss-scared");
		}

		if (m_boss.finishedIntro)
		{
			player.forceAnimation = false;

			player.animator.Play("run");

			m_stateController.changeState(StateDefinition.GAME_UPDATE);
		}
	}
}
