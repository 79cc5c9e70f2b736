using UnityEngine;
using DG.Tweening;

/// <summary>
/// A room's boss. playIntro plays its entrance (GameBossIncoming waits for finishedIntro); after
/// that it closes in on the player. Its death enters GameBossDeathState, which keeps updating it
/// through the death sequence; at the end it drops the key to the room's door and play goes on.
/// </summary>
public class BossEntity : EnemyEntity
{
	public const float SPEED = 1f;
	public const string KEY_PREFAB = "Key";

	public float m_introDuration = 3f;
	public float m_deathDuration = 2f;
	/// <summary>
	/// Set on bosses that fill the HUD health bar themselves, so the HUD does not show it on arrival.
	/// </summary>
	public bool m_healthBarFilledManual;

	protected bool m_finishedIntro;
	protected bool m_dying;
	protected float m_deathTimer;

	public bool finishedIntro { get { return m_finishedIntro; } }
	public bool healthBarFilledManual { get { return m_healthBarFilledManual; } }

	public override void initialize()
	{
		base.initialize();
		m_finishedIntro = false;
		m_dying = false;
	}

	/// <summary>
	/// Health scales with the run's boss health percent. The boss cannot be hit until the intro ends.
	/// </summary>
	public void playIntro()
	{
		m_finishedIntro = false;
		m_health.currentHealth = Mathf.Max(1, Mathf.RoundToInt(m_health.maxHealth * m_gameController.gameState.bossHealthPercent));
		m_hitBox.active = false;
		m_animator.Play("intro");
		m_gameController.currentRoom.playBossMusic();
		startIntro();
		DOVirtual.DelayedCall(m_introDuration, finishIntro);
	}

	protected virtual void startIntro()
	{
	}

	private void finishIntro()
	{
		if (m_dying || !m_active)
		{
			return;
		}
		m_finishedIntro = true;
		m_hitBox.active = true;
		m_animator.Play("idle");
	}

	public override void update(float p_deltaTime)
	{
		base.update(p_deltaTime);

		if (m_dying)
		{
			m_deathTimer -= p_deltaTime;
			if (m_deathTimer <= 0f)
			{
				m_dying = false;
				finishDeath();
			}
			return;
		}

		if (m_finishedIntro && m_active && m_player)
		{
			// Hovers towards a point half a unit above the player; the sprite faces left unflipped.
			Vector2 target = m_player.position + Vector2.up * 0.5f;
			position = Vector2.MoveTowards(position, target, SPEED * p_deltaTime);
			scaleX = target.x > position.x ? -1 : 1;
		}
	}

	public override void OnDamaged(DamageInfo p_damageInfo, Entity p_entity)
	{
		base.OnDamaged(p_damageInfo, p_entity);
		if (m_gameHud)
		{
			m_gameHud.updateBossHealth();
		}
	}

	public override void OnDeath(DamageInfo p_damageInfo, Entity p_entity)
	{
		if (!m_active)
		{
			return;
		}
		m_lastDamage = copyDamage(p_damageInfo);
		if (p_damageInfo != null)
		{
			countKill(p_entity);
		}
		deactivate();
		m_dying = true;
		m_deathTimer = m_deathDuration;
		m_animator.Play("death");
		if (m_gameHud)
		{
			m_gameHud.updateBossHealth();
		}

		NormalRoom room = m_gameController.currentRoom as NormalRoom;
		if (room)
		{
			room.OnBossDestroyed(this);
		}
		onDefeated();
		m_stateController.changeState(StateDefinition.GAME_BOSS_DEATH);
	}

	protected virtual void onDefeated()
	{
	}

	/// <summary>
	/// End of the death sequence: the key drops on the floor below the boss, the door becomes
	/// available and play resumes so the player can carry the key to it.
	/// </summary>
	protected virtual void finishDeath()
	{
		Room room = m_gameController.currentRoom;
		// Spawned without the message so the room's mass clears leave the key alone.
		Key key = room.spawnUsingPrefabName<Key>(KEY_PREFAB, false);
		if (key)
		{
			key.position = new Vector2(Mathf.Clamp(position.x, Room.MIN_X, Room.MAX_X), room.getFloorYPos(getFloor()));
		}
		m_gameController.makeDoorAvailable();
		m_stateController.changeState(StateDefinition.GAME_UPDATE);
		fadeOutAndDestroy();
	}
}
