/*
 * Standard beam flashlight attached to the player's animator: a body, a beam and an overlay that
 * flashes white with a quick scale punch each time the beam deals damage. Sorting stacks the three
 * renderers body, beam, overlay from p_order - 1 upward.
 */
using DG.Tweening;
using UnityEngine;
using GameDataEditor;

public class RegularFlashlight : FlashlightEntity
{
  public SpriteRenderer m_flashlight;
  public SpriteRenderer m_lightBeam;
  public SpriteRenderer m_lightBeamOverlay;

  float m_totalFlashTime;
  float m_flashTimer;

  Tweener m_lightPunchTween;

  public override void applyFlashlight (GDEFlashlightData p_flashlightData, int p_upgradeLevel)
  {
    base.applyFlashlight (p_flashlightData, p_upgradeLevel);
    this.transform.SetParent (m_player.animator.transform);
    this.transform.localPosition = Vector3.zero;
    this.transform.localScale = Vector3.one;
    this.scaleX = 1f;
    m_lightBeamOverlay.color = Color.clear;

    m_totalFlashTime = 0.2f;

    // m_flashlightData is set only by the base's data-lookup overload, so that must run first.
    // Each call adds again, so applying at level 4 twice adds 0.06.
    if (m_flashlightData.Key.Equals (GDEItemKeys.Flashlight_MollisFlashlight)) {
      if (m_upgradeLevel == 3) {
        m_gameController.gameState.heartDropMultiplier += 0.01f;
      } else if (m_upgradeLevel == 4) {
        m_gameController.gameState.heartDropMultiplier += 0.03f;
      }
    }
  }

  public override void setActive (bool p_active)
  {
    // Doesn't call the base, so visibility covers these renderers and the shadow but not
    // m_renderer.
    m_flashlight.enabled = p_active;
    m_lightBeam.enabled = p_active;
    m_lightBeamOverlay.enabled = p_active;
    m_shadowRenderer.enabled = p_active;
  }

  public override void setSortingOrder (int p_order)
  {
    base.setSortingOrder (p_order);

    m_flashlight.sortingOrder = p_order - 1;
    m_lightBeam.sortingOrder = p_order;
    m_lightBeamOverlay.sortingOrder = p_order + 1;
  }

  public override void setSortingLayer (string p_name)
  {
    base.setSortingLayer (p_name);

    m_flashlight.sortingLayerName = p_name;
    m_lightBeam.sortingLayerName = p_name;
    m_lightBeamOverlay.sortingLayerName = p_name;
  }

  public override void setDamager (bool p_active)
  {
    m_damager.active = p_active;
  }

  public override void OnDidDamage (HitBox p_hitBox)
  {
    m_flashTimer = 0f;

    // Completes the running punch first so the scale returns to normal before a new punch starts,
    // instead of stacking; its completion clears the overlay before this hit's flash is set.
    if (m_lightPunchTween != null && m_lightPunchTween.IsActive ()) {
      m_lightPunchTween.Kill (true);
    }
    m_lightBeamOverlay.color = Color.white;

    // DOPunchScale pushes the scale out by 0.5 on both axes and back within 0.2 s, with one
    // vibration and full elasticity.
    m_lightPunchTween = m_lightBeamOverlay.transform
      .DOPunchScale (Vector2.one * 0.5f, 0.2f, 1, 1)
      .OnComplete (() => {
        m_lightBeamOverlay.color = Color.clear;
      });
  }
}
