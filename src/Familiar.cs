using UnityEngine;

/// <summary>
/// A companion the player's charms or treasures summon in each room. It runs a FamiliarState when
/// it has one; despawn takes it out of play (the player drops inactive familiars from its list).
/// Cursed familiars leave when the boss is defeated.
/// </summary>
public class Familiar : Entity
{
	public bool m_cursedFamiliar;

	protected FamiliarState m_state;

	public bool cursedFamiliar { get { return m_cursedFamiliar; } }

	public override void initialize()
	{
		base.initialize();
		m_state = null;
	}

	public virtual void spawn()
	{
		AudioController.Play("GooberSpawn");
		m_animator.PlayWithCallBack("spawn", () => {
			m_animator.Play("idle");
		});
	}

	public virtual void despawn()
	{
		m_state = null;
		m_animator.Play("despawn");
		fadeOutAndDestroy();
	}

	protected void setState(FamiliarState p_state)
	{
		m_state = p_state;
		m_state.enter();
	}

	public override void update(float p_deltaTime)
	{
		base.update(p_deltaTime);
		if (m_state != null)
		{
			m_state.update(p_deltaTime);
		}
	}

	public void setToForeground()
	{
		sortingLayer = "UI";
	}

	public void setToMidground()
	{
		sortingLayer = "Default-Midground";
	}

	public void setToDefaultLayer()
	{
		sortingLayer = "Default";
	}

	/// <summary>
	/// The closest live enemy of the current room within p_range, or null.
	/// </summary>
	protected Entity getClosestEnemy(float p_range)
	{
		NormalRoom room = m_gameController.currentRoom as NormalRoom;
		if (room == null)
		{
			return null;
		}
		Entity closest = null;
		float closestDistance = p_range;
		foreach (Entity entity in room.getSpawnedEntities())
		{
			if (entity is EnemyEntity && entity && entity.m_active)
			{
				float distance = Vector2.Distance(entity.position, position);
				if (distance <= closestDistance)
				{
					closest = entity;
					closestDistance = distance;
				}
			}
		}
		return closest;
	}
}
