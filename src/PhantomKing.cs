/// <summary>
/// Final boss. It drops no key: its defeat brings in the Phantom King room's own door, already
/// open, and the player leaves through it.
/// </summary>
public class PhantomKing : BossEntity
{
	protected override void finishDeath()
	{
		PhantomKingRoom room = m_gameController.currentRoom as PhantomKingRoom;
		if (room == null)
		{
			base.finishDeath();
			return;
		}
		room.spawnDoor();
		m_stateController.changeState(StateDefinition.GAME_EXIT_ROOM);
		fadeOutAndDestroy();
	}
}
