using UnityEngine;

/// <summary>
/// Firefly summoned by a treasure. It hovers bobbing above the player's shoulder, on the side the
/// player faces, and darts at enemies within ATTACK_RANGE (its damager does the hitting).
/// </summary>
public class FireflyFamiliar : Familiar
{
	public const float SPEED = 4f;
	public const float ATTACK_RANGE = 0.75f;
	public const float OFFSET_X = 0.5f;
	public const float OFFSET_Y = 1f;
	public const float BOB_HEIGHT = 0.125f;

	private float m_time;

	/// <summary>
	/// Half a unit ahead of the player and one unit above.
	/// </summary>
	public Vector2 getPositionNextToMolli()
	{
		Player player = m_gameController.player;
		return player.position + new Vector2(OFFSET_X * player.facingDirection, OFFSET_Y);
	}

	public override void update(float p_deltaTime)
	{
		base.update(p_deltaTime);
		if (!m_active)
		{
			return;
		}
		m_time += p_deltaTime;
		Entity enemy = getClosestEnemy(ATTACK_RANGE);
		Vector2 target = enemy ? enemy.position : getPositionNextToMolli() + Vector2.up * (Mathf.Sin(m_time * 4f) * BOB_HEIGHT);
		position = Vector2.MoveTowards(position, target, SPEED * p_deltaTime);
	}
}
