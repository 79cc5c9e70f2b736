/// <summary>
/// Fire boss. In the ember cellar its arrival stirs up the extreme embers, and its defeat puts them
/// out again.
/// </summary>
public class FireGhost : BossEntity
{
	protected override void startIntro()
	{
		EmberCellarRoom room = m_gameController.currentRoom as EmberCellarRoom;
		if (room)
		{
			room.turnOnExtremeEmbers();
		}
	}

	protected override void onDefeated()
	{
		EmberCellarRoom room = m_gameController.currentRoom as EmberCellarRoom;
		if (room)
		{
			room.turnOffExtremeEmbers();
		}
	}
}
