using UnityEngine;

/// <summary>
/// Thrown fire grenade: it flies in an arc under gravity, and where it lands on a floor it becomes a
/// pillar of fire for m_pillarDuration seconds.
/// </summary>
public class Grenade : Projectile
{
	public const float GRAVITY = 12f;

	public float m_pillarDuration;

	private bool m_landed;
	private float m_pillarTimer;

	public override void initialize()
	{
		base.initialize();
		m_landed = false;
		m_pierce = true;
	}

	/// <summary>
	/// Launches along p_force at p_speed units per second.
	/// </summary>
	public void shootBody(float p_speed, Vector2 p_force)
	{
		m_landed = false;
		m_velocity = p_force.normalized * p_speed;
		m_animator.Play("idle");
	}

	protected override void move(float p_deltaTime)
	{
		if (m_landed)
		{
			m_lifeTimer = LIFETIME;
			m_pillarTimer -= p_deltaTime;
			if (m_pillarTimer <= 0f)
			{
				fadeOutAndDestroy();
			}
			return;
		}

		m_velocity.y -= GRAVITY * p_deltaTime;
		base.move(p_deltaTime);
		if (!m_active || m_velocity.y > 0f)
		{
			return;
		}
		float floorY = m_gameController.currentRoom.getFloorYPos(getFloor());
		if (position.y <= floorY)
		{
			position = new Vector2(position.x, floorY);
			m_velocity = Vector2.zero;
			m_landed = true;
			m_pillarTimer = m_pillarDuration;
			m_animator.Play("pillar");
		}
	}
}
