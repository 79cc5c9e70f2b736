using UnityEngine;
using GameDataEditor;

/// <summary>
/// Something dropped for the player: souls (small, medium, large), a heart, a soul heart or
/// ectoplasm. It either waits in place or homes in on the player; touching the player collects it.
/// </summary>
public class PickupEntity : Entity
{
	public const int SMALL_SOUL_VALUE = 1;
	public const int MEDIUM_SOUL_VALUE = 5;
	public const int LARGE_SOUL_VALUE = 10;
	public const float HOMING_SPEED = 6f;
	public const float HOMING_ACCELERATION = 12f;
	/// <summary>
	/// A homing pickup is collected once it is this close to the player.
	/// </summary>
	public const float COLLECT_DISTANCE = 0.25f;

	private GDEPickupData m_pickupData;
	private bool m_movingToPlayer;
	private Vector2 m_velocity;

	public override void initialize()
	{
		base.initialize();
		m_movingToPlayer = false;
		m_velocity = Vector2.zero;
	}

	public void setPickupData(GDEPickupData p_data)
	{
		m_pickupData = p_data;
	}

	public void startIdle()
	{
		m_movingToPlayer = false;
		m_velocity = Vector2.zero;
		if (m_active)
		{
			m_animator.Play("idle");
		}
	}

	/// <summary>
	/// Starts with the given velocity, which then turns towards the player.
	/// </summary>
	public void startMoveToPlayer(Vector2 p_velocity)
	{
		m_movingToPlayer = true;
		m_velocity = p_velocity;
		m_animator.Play("idle");
	}

	public override void update(float p_deltaTime)
	{
		base.update(p_deltaTime);
		if (!m_active || !m_movingToPlayer || !m_player)
		{
			return;
		}
		Vector2 toPlayer = m_player.position + Vector2.up * 0.5f - position;
		m_velocity = Vector2.MoveTowards(m_velocity, toPlayer.normalized * HOMING_SPEED, HOMING_ACCELERATION * p_deltaTime);
		position += m_velocity * p_deltaTime;
		if (Vector2.Distance(position, m_player.position + Vector2.up * 0.5f) <= COLLECT_DISTANCE)
		{
			collect();
		}
	}

	private void OnTriggerEnter2D(Collider2D p_other)
	{
		if (p_other.GetComponentInParent<Player>())
		{
			collect();
		}
	}

	/// <summary>
	/// Gives the pickup to the player and removes it. Souls are worth 1, 5 or 10 times the run's
	/// soul value; a heart heals one heart (times the heart value) up to max health; a soul heart
	/// adds a heart of armor; ectoplasm adds the run's ectoplasm value.
	/// </summary>
	public void collect()
	{
		if (!m_active || m_pickupData == null)
		{
			return;
		}
		GameState gameState = m_gameController.gameState;
		Player player = m_gameController.player;
		string key = m_pickupData.Key;

		if (key == GDEItemKeys.Pickup_smallSoul || key == "mediumSoul" || key == "largeSoul")
		{
			int baseValue = key == GDEItemKeys.Pickup_smallSoul ? SMALL_SOUL_VALUE : (key == "mediumSoul" ? MEDIUM_SOUL_VALUE : LARGE_SOUL_VALUE);
			int souls = Mathf.Max(1, Mathf.RoundToInt(baseValue * gameState.soulValue));
			gameState.totalSoulsCollected += souls;
			m_dataController.playerData.totalSoulsCollected += souls;
			Singleton<ApplicationController>.Instance.getController<AchievementsController>().OnSoulPickedUp();
		}
		else if (key == GDEItemKeys.Pickup_heart)
		{
			AudioController.Play("Pickup-Heart");
			int heal = Mathf.RoundToInt(GameSettings.HEART_HEALTH_VALUE * gameState.heartValue);
			player.health.currentHealth = Mathf.Min(player.health.maxHealth, player.health.currentHealth + heal);
			player.updateHealthAnimated();
		}
		else if (key == GDEItemKeys.Pickup_soulHeart)
		{
			AudioController.Play("Pickup-Heart");
			player.health.currentArmor += Mathf.RoundToInt(gameState.soulHeartValue);
			player.updateHealthAnimated();
		}
		else if (key == "ectoplasm")
		{
			gameState.totalEctoplasmCollected += Mathf.Max(1, Mathf.RoundToInt(gameState.ectoplasmValue));
		}

		m_animator.Play("collect");
		destroy();
	}
}
