/*
 * Deals damage on trigger contact: when its 2D trigger touches an object whose children hold a
 * HitBox, it checks team flags, stamps its own id on the shared DamageInfo and passes it to the
 * HitBox. It calls back its owning Entity when the hit lands. initialize must run first, since it
 * sets active and caches the entity and collider.
 */
using System; 
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Damager : MonoBehaviour {

  public string id;
  public bool active;
  public bool hitPause;
  [EnumFlag]
  public Team team;

  public DamageInfo damageInfo;
  public float screenShakeForce = 2;

  private Collider2D  m_collider;
  private Entity      m_entity;

  /// <summary>
  /// Null until initialize has run, or when the attached collider is not a box.
  /// </summary>
  public BoxCollider2D boxCollider {
    get {
      return m_collider as BoxCollider2D;
    }
  }

  public void initialize(Entity p_entity) {
    active      = true;
    m_entity    = p_entity;
    m_collider  = GetComponent<Collider2D>();
  }

  private void OnTriggerEnter2D(Collider2D p_other) {
    if (!active) {
      return;  
    }

    HitBox hitBox = p_other.transform.GetComponentInChildren<HitBox>();
    if (hitBox != null) {
      // A damager flagged as both PLAYER and ENEMY hits every HitBox. Otherwise it only hits boxes
      // sharing no team bit: a PLAYER damager hits an ENEMY box, but not a PLAYER or PLAYER|ENEMY
      // one.
      bool both = (team & Team.PLAYER) > 0 && (team & Team.ENEMY) > 0;
      if (both || (hitBox.team & team) == 0) {

        // The same DamageInfo object is reused for every hit, so its id is overwritten each time.
        damageInfo.id = id;
        if (hitBox.damage(damageInfo, m_entity) && m_entity) {
          m_entity.OnDidDamage(hitBox);
        }

        // Hit stop and shake run whenever the teams allow the hit, even if the HitBox or Health
        // refused the damage.
        if (hitPause) {
          ApplicationController applicationController = Singleton<ApplicationController>.Instance;
          EffectsController effectsController = applicationController.getController<EffectsController>();
          effectsController.HitStopWithScreenShake(0.1f, screenShakeForce);
        }
      }
    }
  }
}

[Serializable]
public class DamageInfo {
  public string             id;
  public int                amount;
  public DamageType         type;
}
