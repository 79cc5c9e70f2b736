using UnityEngine;

/// <summary>
/// The basic enemy: it drifts towards the player, turning to face them. Ghosts that must stay in
/// place (the tutorial's) only turn.
/// </summary>
public class Ghost : EnemyEntity
{
	public const float SPEED = 0.75f;

	public bool m_stayInPlace;

	public override void initialize()
	{
		base.initialize();
		m_stayInPlace = false;
		m_animator.Play("idle");
	}

	public override void update(float p_deltaTime)
	{
		base.update(p_deltaTime);
		if (!m_active || !m_player)
		{
			return;
		}
		// Aims at the player's middle, half a unit above the feet; the sprite faces left unflipped.
		Vector2 target = m_player.position + Vector2.up * 0.5f;
		if (Mathf.Abs(target.x - position.x) > 0.01f)
		{
			scaleX = target.x > position.x ? -1 : 1;
		}
		if (!m_stayInPlace)
		{
			position = Vector2.MoveTowards(position, target, SPEED * p_deltaTime);
		}
	}
}
