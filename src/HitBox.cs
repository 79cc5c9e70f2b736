/*
 * The receiving side of a hit: a Damager finds it, checks its team flags and calls damage, which
 * forwards to the owning Entity's Health.
 */
using UnityEngine;
using System; 

public class HitBox : MonoBehaviour {

  public event Action<Entity> hitEvent = (a) => {};

  public bool  active = true;
  public string id;

  [EnumFlag]
  public Team  team;

  public Entity entity {
    get {
      return m_entity;
    }
  }

  private Entity m_entity;

  private Health m_health;

  public void initialize(Entity p_entity) {
    m_entity = p_entity;
    m_health = m_entity.health;

    if (m_health == null) {
      Debug.LogErrorFormat("No health on entity, {0}.", m_entity.name);
    }
  }

  /// <summary>
  /// hitEvent fires on every hit while active, even when Health then rejects it. The returned bool
  /// tells the Damager whether to call OnDidDamage.
  /// </summary>
  public bool damage(DamageInfo p_info, Entity p_entity) {
    // This will tell us if we've been damaged successfully.. or not!
    if (active) {
      hitEvent(p_entity);
      return m_health.damage(p_info, p_entity);
    }
    return false;
  }
}
