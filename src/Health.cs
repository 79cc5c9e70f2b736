using System.Collections.Generic;
using System; 
using UnityEngine;

public class Health : MonoBehaviour {

  //
  // Signals
  //  for handling state change of health.
  public event Action<DamageInfo, Entity> OnDamaged = (a,b) => {};
  public event Action<DamageInfo, Entity> OnDeath = (a,b) => {};

  public bool                             invincible;
  public int                              currentHealth;
  public int                              currentArmor;

  public int                              maxHealth;
  [EnumFlag]
  public DamageType                       immunities;
  [EnumFlag]
  public DamageType                       sicknesses;

  // Every DamageType should have a multiplier value here.
  public Dictionary<DamageType, float>    damageMultipliers =
    new Dictionary<DamageType, float> {{DamageType.PHYSICAL,     1.0f},
    {DamageType.FIRE,     1.0f},
    {DamageType.POISON,   1.0f},
    {DamageType.PROJECTILE, 1.0f},
    {DamageType.FLOOR_HAZARD, 1.0f},
    {DamageType.WALL_HAZARD, 1.0f},};

  protected Entity                m_entity;
  protected ApplicationController m_appController;
  protected GameController        m_gameController;

  private HealthData              m_healthData;
  
  public void initialize(Entity p_entity) {
    m_entity              = p_entity;
    m_appController       = Singleton<ApplicationController>.Instance;
    m_gameController      = m_appController.getController<GameController>();
  }

  /// <summary>
  /// Returns false when the hit is refused because of invincibility, immunity or canBeDamaged.
  /// Returns true whenever the hit was applied, even if all of it went into armor.
  /// </summary>
  public bool damage(DamageInfo p_damageInfo,
                     Entity p_entity) {
    // If the health component is invincible, damage fails.
    if (invincible) {
      return false;
    }

    // Check if we're immune to the damage type.
    if ((immunities & p_damageInfo.type) != 0) {
        return false;
    }

    // Check if the entity can damage us.
    if (!m_entity.canBeDamaged(p_damageInfo, p_entity)) {
      return false;
    }

    // Denote the initial damage amount.
    int damage = (int) (p_damageInfo.amount * damageMultipliers[p_damageInfo.type]);
    // A negative amount or multiplier still does damage and never heals.
    if (damage < 0) {
      damage *= -1;
    }

    // Armor absorbs damage before health does.
    if (currentArmor > 0) {
      // Armor takes the damage first, and any overflow goes to health. For example, armor 2 and
      // damage 5 leave armor 0 and 3 damage to health.
      currentArmor -= damage;
      if (currentArmor < 0) {
        damage = Mathf.Abs(currentArmor);
        currentArmor = 0;
      } else {
        damage = 0;
      }
    }

    // Whatever the armor did not absorb goes to health.
    currentHealth -= damage;
    // Death fires only when both health and armor are at or below zero. Health is clamped so it
    // never goes below 0.
    if (currentHealth <= 0 && currentArmor <= 0) {
      currentHealth = 0;
      OnDeath(p_damageInfo, p_entity);
    } else {
      OnDamaged(p_damageInfo, p_entity);
    }
    return true;
  }

  /// <summary>
  /// Fills in the kept HealthData with the current values and returns it. HealthData is a struct, so
  /// each caller gets its own copy, which later calls do not change.
  /// </summary>
  public HealthData getHealthData() {
    m_healthData.currentHealth  = currentHealth;
    m_healthData.currentArmor   = currentArmor;
    m_healthData.maxHealth      = maxHealth;
    m_healthData.immunities     = immunities;
    m_healthData.sicknesses     = sicknesses;
    return m_healthData;
  }
}
