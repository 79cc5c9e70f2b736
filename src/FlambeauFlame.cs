using UnityEngine;

/// <summary>
/// A flame dropped by the hero or the Atomic Fenix: it sinks to the floor below and burns there for
/// BURN_DURATION seconds.
/// </summary>
public class FlambeauFlame : Projectile
{
	public const float BURN_DURATION = 3f;

	private bool m_landed;
	private float m_burnTimer;

	public override void initialize()
	{
		base.initialize();
		m_landed = false;
		m_pierce = true;
	}

	/// <summary>
	/// p_facing (1 or -1) mirrors the flame to the way it was dropped.
	/// </summary>
	public void shoot(float p_speed, Vector2 p_direction, int p_facing)
	{
		m_landed = false;
		m_velocity = p_direction.normalized * p_speed;
		scaleX = p_facing;
		m_animator.Play("fall");
	}

	protected override void move(float p_deltaTime)
	{
		m_lifeTimer = LIFETIME;
		if (m_landed)
		{
			m_burnTimer -= p_deltaTime;
			if (m_burnTimer <= 0f)
			{
				fadeOutAndDestroy();
			}
			return;
		}

		base.move(p_deltaTime);
		if (!m_active)
		{
			return;
		}
		float floorY = m_gameController.currentRoom.getFloorYPos(getFloor());
		if (position.y <= floorY)
		{
			position = new Vector2(position.x, floorY);
			m_landed = true;
			m_burnTimer = BURN_DURATION;
			m_animator.Play("burn");
		}
	}
}
