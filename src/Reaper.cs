using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Familiar from the reaper treasure. It follows the player while the room is clear; while enemies
/// are about it hides and reappears at the walls to attack, and leaves for good once they are gone.
/// Each state is a ReaperState, kept so that attack sides alternate.
/// </summary>
public class Reaper : Familiar
{
	public enum State
	{
		SPAWN,
		FOLLOW_MOLLI,
		SPAWN_ATTACK,
		DESPAWN_WAIT,
		DESPAWN
	}

	/// <summary>
	/// Distance kept behind the player.
	/// </summary>
	public const float FOLLOW_OFFSET_X = 0.75f;

	public Bullet m_bulletPrefab;
	public Transform m_attackSpawnPoint;

	private Dictionary<State, ReaperState> m_states;

	public override void initialize()
	{
		base.initialize();
		m_states = new Dictionary<State, ReaperState> {
			{ State.SPAWN, new ReaperSpawnState(this) },
			{ State.FOLLOW_MOLLI, new ReaperFollowMolliState(this) },
			{ State.SPAWN_ATTACK, new ReaperSpawnAttackState(this) },
			{ State.DESPAWN_WAIT, new ReaperDespawnWaitState(this) },
			{ State.DESPAWN, new ReaperDespawnState(this) }
		};
		// The attack state switches the damager on for the swing only.
		m_damager.gameObject.SetActive(false);
	}

	public override void spawn()
	{
		changeState(State.SPAWN);
	}

	public override void despawn()
	{
		m_active = false;
		changeState(State.DESPAWN);
	}

	public void changeState(State p_state)
	{
		setState(m_states[p_state]);
	}

	/// <summary>
	/// True while a live enemy (the boss included) is in the current room.
	/// </summary>
	public bool roomHasEnemies()
	{
		NormalRoom room = m_gameController.currentRoom as NormalRoom;
		if (room == null)
		{
			return false;
		}
		if (room.boss && room.boss.m_active)
		{
			return true;
		}
		return room.getSpawnedEntities().Exists(x => x is EnemyEntity && x && x.m_active);
	}

	/// <summary>
	/// The spot on the player's floor FOLLOW_OFFSET_X behind the way the player faces.
	/// </summary>
	public Vector2 getPlayerOffsetPoint()
	{
		Player player = m_gameController.player;
		Room room = m_gameController.currentRoom;
		return new Vector2(player.position.x - FOLLOW_OFFSET_X * player.facingDirection, room.getFloorYPos(player.getFloor()));
	}
}
