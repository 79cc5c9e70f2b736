using UnityEngine;
using GameDataEditor;

/// <summary>
/// An enemy with a bestiary entry. Spawning it marks the entry as seen; a killing blow counts the
/// kill (bestiary, daily challenges, stats, achievements, streak) and drops a pickup.
/// </summary>
public class EnemyEntity : Entity
{
	protected GDEBestiaryData m_bestiaryData;
	protected string m_meta;

	/// <summary>
	/// A pooled enemy comes back with full health.
	/// </summary>
	public override void initialize()
	{
		base.initialize();
		m_meta = string.Empty;
		m_health.currentHealth = m_health.maxHealth;
		m_health.currentArmor = 0;
		m_health.invincible = false;
	}

	/// <summary>
	/// Spawn-time option string (from the spawner); subclasses read m_meta after calling base.
	/// </summary>
	public virtual void applyMeta(string p_meta)
	{
		m_meta = p_meta;
	}

	public void setBeastiaryData(GDEBestiaryData p_data)
	{
		m_bestiaryData = p_data;
		BeastiaryState state = m_dataController.playerData.beastiaryData.getBeastiaryState(p_data.Key);
		if (state != null)
		{
			state.seen = true;
		}
	}

	public override void OnDeath(DamageInfo p_damageInfo, Entity p_entity)
	{
		// Only the first killing blow counts; mass removals pass no damage and count nothing.
		if (m_active && p_damageInfo != null)
		{
			countKill(p_entity);
			dropPickup(p_entity);
		}
		base.OnDeath(p_damageInfo, p_entity);
	}

	protected void countKill(Entity p_killer)
	{
		PlayerData playerData = m_dataController.playerData;
		GameState gameState = m_gameController.gameState;
		ApplicationController appController = Singleton<ApplicationController>.Instance;

		playerData.totalEnemiesDefeated += 1;
		if (gameState != null)
		{
			// The streak grows with every kill; taking damage breaks it (StreakView.chainBreak).
			gameState.currentCombo += 1;
			if (gameState.currentCombo > gameState.highestStreak)
			{
				gameState.highestStreak = gameState.currentCombo;
			}
			if (gameState.highestStreak > playerData.longestCombo)
			{
				playerData.longestCombo = gameState.highestStreak;
			}
		}

		appController.getController<AchievementsController>().OnEnemyDefeated();
		// The challenge controller also adds to the bestiary defeat count and saves.
		if (m_bestiaryData != null && playerData.beastiaryData.getBeastiaryState(m_bestiaryData.Key) != null)
		{
			appController.getController<DailyChallengeController>().OnDefeatGhost(m_bestiaryData.Key);
		}
	}

	/// <summary>
	/// Drops with the run's soul drop chance; the pickup is thrown away from the killer.
	/// </summary>
	protected void dropPickup(Entity p_killer)
	{
		GameState gameState = m_gameController.gameState;
		if (gameState == null || m_gameController.currentRoom == null || Random.Range(0f, 1f) > gameState.soulDropPercent)
		{
			return;
		}
		Vector2 direction = p_killer ? position - p_killer.position : Vector2.up;
		if (direction == Vector2.zero)
		{
			direction = Vector2.up;
		}
		m_entityController.spawnPickup(direction, position);
	}
}
