/*
 * Boss-defeated state: enter takes the boss from the current room, which must be a NormalRoom, and
 * tells the player; update keeps ticking the boss while it still exists.
 */
using UnityEngine;

public class GameBossDeathState : ZennoMexState 
{
   BossEntity m_boss;

	public GameBossDeathState () : base () {}

	public override void enter ()
	{
		base.enter ();

		GameController gameController = Singleton<ApplicationController>.Instance.getController<GameController>();
		NormalRoom room = (NormalRoom)gameController.currentRoom;

        m_boss = room.boss;

		gameController.player.OnBossDefeated();
	}

	public override void update (float p_delta)
	{
		if (m_boss)
		{
			m_boss.update(p_delta);
		}
	}
}
