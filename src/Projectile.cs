using UnityEngine;

/// <summary>
/// Base of everything shot or thrown: it travels with a velocity and is removed when it leaves the
/// room or has flown LIFETIME seconds. A hit removes it unless it pierces. Enemy projectiles can
/// only be shot down by the flashlight with the charm that lets flashlights destroy projectiles.
/// </summary>
public class Projectile : Entity
{
	public const float LIFETIME = 6f;
	/// <summary>
	/// How far past the room's edges a projectile may go before it is removed.
	/// </summary>
	public const float BOUNDS_MARGIN = 0.5f;

	protected Vector2 m_velocity;
	protected bool m_pierce;
	protected float m_lifeTimer;

	public override void initialize()
	{
		base.initialize();
		m_velocity = Vector2.zero;
		m_pierce = false;
		m_lifeTimer = LIFETIME;
	}

	public override void update(float p_deltaTime)
	{
		base.update(p_deltaTime);
		if (!m_active)
		{
			return;
		}
		move(p_deltaTime);
		m_lifeTimer -= p_deltaTime;
		if (m_active && m_lifeTimer <= 0f)
		{
			fadeOutAndDestroy();
		}
	}

	protected virtual void move(float p_deltaTime)
	{
		position += m_velocity * p_deltaTime;
		if (isOutsideRoom())
		{
			OnLeaveRoom();
		}
	}

	protected bool isOutsideRoom()
	{
		Vector2 pos = position;
		return pos.x < Room.MIN_X - BOUNDS_MARGIN || pos.x > Room.MAX_X + BOUNDS_MARGIN
			|| pos.y < Room.MIN_Y - BOUNDS_MARGIN || pos.y > Room.MAX_Y + BOUNDS_MARGIN;
	}

	protected virtual void OnLeaveRoom()
	{
		destroy();
	}

	public override void OnDidDamage(HitBox p_hitBox)
	{
		if (!m_pierce)
		{
			destroy();
		}
	}

	public override bool canBeDamaged(DamageInfo p_damageInfo, Entity p_entity)
	{
		if (!base.canBeDamaged(p_damageInfo, p_entity))
		{
			return false;
		}
		return p_damageInfo.id != "flashlight" || m_gameController.gameState.flashlightsDestroyProjectiles;
	}
}
