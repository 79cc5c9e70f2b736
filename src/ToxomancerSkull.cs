using UnityEngine;

/// <summary>
/// The Toxomancer's skull: it flies to a point by the floor tile the caster marked, then lingers
/// there as a poison cloud for LINGER_DURATION seconds before the tile stops blinking and the skull
/// fades.
/// </summary>
public class ToxomancerSkull : Projectile
{
	public const float LINGER_DURATION = 2f;

	private FloorSegmentEntity m_floorTile;
	private Vector2 m_target;
	private float m_speed;
	private bool m_lingering;
	private float m_lingerTimer;

	public override void initialize()
	{
		base.initialize();
		m_floorTile = null;
		m_lingering = false;
		m_pierce = true;
	}

	public void setFloorTile(FloorSegmentEntity p_tile)
	{
		m_floorTile = p_tile;
	}

	public void shootToTarget(float p_speed, Vector2 p_target)
	{
		m_speed = p_speed;
		m_target = p_target;
		m_lingering = false;
		m_animator.Play("idle");
	}

	protected override void move(float p_deltaTime)
	{
		m_lifeTimer = LIFETIME;
		if (m_lingering)
		{
			m_lingerTimer -= p_deltaTime;
			if (m_lingerTimer <= 0f)
			{
				if (m_floorTile)
				{
					m_floorTile.stopBlink();
				}
				fadeOutAndDestroy();
			}
			return;
		}

		position = Vector2.MoveTowards(position, m_target, m_speed * p_deltaTime);
		if (Vector2.Distance(position, m_target) <= 0.01f)
		{
			m_lingering = true;
			m_lingerTimer = LINGER_DURATION;
			m_animator.Play("linger");
		}
	}
}
