/*
 * Alternates between charging and recharging on a countdown. While charging, an overlay copying
 * the player's sprite blinks faster as the timer runs down, changing color each time it turns on;
 * at zero it throws a grenade and hides the overlay and effect for the recharge delay, then starts
 * charging again. Timings come from the upgrade level in applyFlashlight.
 */
using UnityEngine;
using GameDataEditor;

public class PulverizerFlashlight : RegularFlashlight
{
  public const float FIREBALL_SPEED = 6f;

  public SpriteCopier m_molliChargeOverlay;
  public SpriteAnimation m_molliChargeEffect;
  public Projectile m_molliGrenade;
  public Transform m_grenadeSpawnPoint;

  bool m_recharging;
  float m_timer;
  float m_interval;
  float m_maxBlinkInterval;
  float m_minBlinkInterval;
  float m_shootDelay;
  float m_rechargeDelay;
  float m_pillarDuration;
  int m_overlayIndex;
  bool m_overlayState;
  Color[] m_chargeColors;

  public override void applyFlashlight (GDEFlashlightData p_flashlightData)
  {
    base.applyFlashlight (p_flashlightData);

    m_recharging = false;
    m_minBlinkInterval = 0.2f;
    m_maxBlinkInterval = 2f;
    m_overlayIndex = 0;
    m_overlayState = false;
    m_molliChargeOverlay.m_rendererToCopy = m_player.spriteRenderer;
    m_molliChargeEffect.spriteRenderer.enabled = false;
    m_molliChargeOverlay.spriteRenderer.enabled = false;

    m_chargeColors = new Color[]
    {
      ColorUtils.ToColor ("#fd87b8"),
      ColorUtils.ToColor ("#fff275"),
      ColorUtils.ToColor ("#b34ceb"),
      ColorUtils.ToColor ("#fff275")
    };

    // Levels 1 and 2 match and level 3 only lengthens the pillar; every other level, including 0,
    // gets the shortest cycle: 3 s charge, 1 s recharge, 2.5 s pillar.
    if (m_upgradeLevel == 1) {
      m_shootDelay = 4f;
      m_rechargeDelay = 2f;
      m_pillarDuration = 1.5f;
    } else if (m_upgradeLevel == 2) {
      m_shootDelay = 4f;
      m_rechargeDelay = 2f;
      m_pillarDuration = 1.5f;
    } else if (m_upgradeLevel == 3) {
      m_shootDelay = 4f;
      m_rechargeDelay = 2f;
      m_pillarDuration = 2.5f;
    } else {
      m_shootDelay = 3f;
      m_rechargeDelay = 1f;
      m_pillarDuration = 2.5f;
    }

    m_timer = m_shootDelay;
  }

  public override void applyFlashlightForPreview (GDEFlashlightData p_flashlightData, int p_upgradeLevel, SpriteAnimation p_playerAnimator)
  {
    base.applyFlashlightForPreview (p_flashlightData, p_upgradeLevel, p_playerAnimator);

    // Uses whatever m_shootDelay already holds, since the preview path sets no timings, and caps
    // the blink interval at 1.2 s instead of 2.
    m_timer = m_shootDelay;
    m_recharging = false;
    m_minBlinkInterval = 0.2f;
    m_maxBlinkInterval = 1.2f;
    m_molliChargeOverlay.m_rendererToCopy = p_playerAnimator.spriteRenderer;
    m_molliChargeEffect.spriteRenderer.enabled = false;
    m_molliChargeOverlay.spriteRenderer.enabled = false;
  }

  public override void update (float p_deltaTime)
  {
    m_timer -= p_deltaTime;

    // Example at level 1: 4 s charging, grenade thrown, 2 s recharging with visuals hidden, then
    // visuals back on and 4 s charging again.
    if (m_timer <= 0) {
      if (m_recharging) {
        m_timer = m_shootDelay;
        m_recharging = false;
        m_molliChargeEffect.spriteRenderer.enabled = true;
        m_molliChargeOverlay.spriteRenderer.enabled = true;
      } else {
        m_timer = m_rechargeDelay;
        m_recharging = true;
        shootFireball ();
        m_molliChargeEffect.spriteRenderer.enabled = false;
        m_molliChargeOverlay.spriteRenderer.enabled = false;
      }
    }

    if (!m_recharging) {
      // The last half second of charging switches the effect to its fast animation; the name
      // checks avoid restarting an animation already playing.
      if (m_timer < 0.5) {
        if (!m_molliChargeEffect.currentAnimationName.Equals ("fast")) {
          m_molliChargeEffect.Play ("fast");
        }
      } else {
        if (!m_molliChargeEffect.currentAnimationName.Equals ("normal")) {
          m_molliChargeEffect.Play ("normal");
        }
      }

      // Blink interval shrinks linearly with the timer: at level 1 a full 4 s gives 2, 2 s left
      // gives 0.2 + 0.5 * 1.8 = 1.1, and 0 gives 0.2.
      m_interval = m_minBlinkInterval + (m_timer / m_shootDelay * (m_maxBlinkInterval - m_minBlinkInterval));

      m_overlayState = m_molliChargeOverlay.spriteRenderer.enabled;
      // PingPong rises and falls over the interval, so the overlay shows only in the upper half of
      // each swing.
      m_molliChargeOverlay.spriteRenderer.enabled = Mathf.PingPong (Time.time, m_interval) > m_interval / 2f;

      if (m_molliChargeEffect.enabled) {
        m_molliChargeEffect.spriteRenderer.enabled = true;
      }

      // Color advances only when the overlay turns on this frame, walking the four colors and
      // wrapping back to the first.
      if (!m_overlayState && m_molliChargeOverlay.spriteRenderer.enabled) {
        m_molliChargeOverlay.spriteRenderer.color = m_chargeColors [m_overlayIndex];
        m_overlayIndex++;

        if (m_overlayIndex >= m_chargeColors.Length) {
          m_overlayIndex = 0;
        }
      }

      m_overlayState = m_molliChargeOverlay.spriteRenderer.enabled;
    }
  }

  public override void setActive (bool p_active)
  {
    base.setActive (p_active);

    // While recharging, the charge visuals stay hidden even when activated.
    if (!m_recharging) {
      m_molliChargeEffect.spriteRenderer.enabled = p_active;
      m_molliChargeOverlay.spriteRenderer.enabled = p_active;
    }
  }

  void shootFireball ()
  {
    Grenade grenade = m_gameController.currentRoom.spawnProjectile<Grenade> (m_molliGrenade.gameObject);
    grenade.position = m_grenadeSpawnPoint.position;
    grenade.scaleX = m_player.facingDirection;
    grenade.m_pillarDuration = m_pillarDuration;

    float offset = 0.25f;
    // Throw leans forward and up: facing right gives (0.75, 1.25), facing left (-0.75, 1.25).
    Vector2 force = new Vector2 (m_player.facingDirection * (1f - offset), 1f + offset);

    grenade.shootBody (FIREBALL_SPEED, force);
  }
}
