using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Brings one kind of enemy (a bestiary key) into the room at its own position, one every
/// m_spawnDelay seconds while fewer than m_maxAlive of its enemies are alive. It tells its wave's
/// room through OnSpawnedEntity and OnDestroyedEntity, and keeps its live enemies by floor.
/// </summary>
public class Spawner : MonoBehaviour
{
	public const int FLOOR_COUNT = 4;

	public string m_entityName = "ghost";
	/// <summary>
	/// Passed to each spawned enemy's applyMeta, e.g. "ceilingJumper" for a spider.
	/// </summary>
	public string m_meta;
	public float m_spawnDelay = 2f;
	public int m_maxAlive = 3;

	public event Action<Entity> OnSpawnedEntity = (a) => {};
	public event Action<Entity> OnDestroyedEntity = (a) => {};

	/// <summary>
	/// The live enemies of this spawner, by the floor (0 to 3) each stood on at the last update.
	/// </summary>
	[NonSerialized]
	public List<List<Entity>> m_entitiesByFloor;

	private Room m_room;
	private List<Entity> m_entities;
	private float m_timer;
	private bool m_spawning;

	/// <summary>
	/// Set by the wave before initialize.
	/// </summary>
	public void setRoom(Room p_room)
	{
		m_room = p_room;
	}

	/// <summary>
	/// Called again each time its wave becomes current: enemies still alive stay tracked.
	/// </summary>
	public void initialize()
	{
		if (m_entities == null)
		{
			m_entities = new List<Entity>();
		}
		if (m_entitiesByFloor == null)
		{
			m_entitiesByFloor = new List<List<Entity>>();
			for (int i = 0; i < FLOOR_COUNT; i++)
			{
				m_entitiesByFloor.Add(new List<Entity>());
			}
		}
		m_timer = 0f;
		m_spawning = true;
	}

	/// <summary>
	/// The first enemy comes one delay after the start.
	/// </summary>
	public void startSpawning()
	{
		m_timer = 0f;
		m_spawning = true;
	}

	public void stopSpawning()
	{
		m_spawning = false;
	}

	public void update(float p_delta)
	{
		removeDestroyedEntities();

		if (m_spawning && m_room != null && m_entities.Count < m_maxAlive)
		{
			m_timer += p_delta;
			if (m_timer >= m_spawnDelay)
			{
				m_timer = 0f;
				spawn();
			}
		}

		sortByFloor();
	}

	private void spawn()
	{
		// Spawned without the room's message: the wave's room hears of it through OnSpawnedEntity.
		EnemyEntity enemy = m_room.spawnEntity<EnemyEntity>(m_entityName, false);
		if (enemy == null)
		{
			return;
		}
		enemy.position = transform.position;
		enemy.applyMeta(m_meta);
		m_entities.Add(enemy);
		OnSpawnedEntity(enemy);
	}

	/// <summary>
	/// An enemy is gone once it is no longer active (dying, fading out) or killed; its lastDamage is
	/// already set then, so the room can tell a flashlight kill.
	/// </summary>
	private void removeDestroyedEntities()
	{
		for (int i = m_entities.Count - 1; i > -1; i--)
		{
			Entity entity = m_entities[i];
			if (entity == null || !entity.m_active || entity.killed)
			{
				m_entities.RemoveAt(i);
				// A destroyed object is only dropped.
				if (entity)
				{
					OnDestroyedEntity(entity);
				}
			}
		}
	}

	private void sortByFloor()
	{
		for (int i = 0; i < m_entitiesByFloor.Count; i++)
		{
			m_entitiesByFloor[i].Clear();
		}
		for (int i = 0; i < m_entities.Count; i++)
		{
			int floor = Mathf.Clamp(m_room.getCurrentFloor(m_entities[i].position.y), 0, FLOOR_COUNT - 1);
			m_entitiesByFloor[floor].Add(m_entities[i]);
		}
	}
}
