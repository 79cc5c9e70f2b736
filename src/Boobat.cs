using UnityEngine;

/// <summary>
/// Flying familiar. It keeps beside the player's head and swoops at any enemy that comes within
/// ATTACK_RANGE of it (its damager does the hitting).
/// </summary>
public class Boobat : Familiar
{
	public const float SPEED = 3f;
	public const float ATTACK_RANGE = 1f;
	public const float OFFSET_X = 0.5f;
	public const float OFFSET_Y = 0.75f;

	/// <summary>
	/// Half a unit behind the player and 0.75 above.
	/// </summary>
	public Vector2 getPositionNextToMolli()
	{
		Player player = m_gameController.player;
		return player.position + new Vector2(-OFFSET_X * player.facingDirection, OFFSET_Y);
	}

	public override void update(float p_deltaTime)
	{
		base.update(p_deltaTime);
		if (!m_active)
		{
			return;
		}
		Entity enemy = getClosestEnemy(ATTACK_RANGE);
		Vector2 target = enemy ? enemy.position : getPositionNextToMolli();
		if (Mathf.Abs(target.x - position.x) > 0.01f)
		{
			scaleX = target.x > position.x ? 1 : -1;
		}
		position = Vector2.MoveTowards(position, target, SPEED * p_deltaTime);
	}
}
