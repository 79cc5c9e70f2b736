/*
 * Replaces a beam with ORB_COUNT Firefly entities circling a point just below this entity.
 * applyFlashlight attaches the lantern to the player sprite and only prepares an empty orb list.
 * OnEnterRoom spawns the orbs at radius zero, and while the intro tween grows the radius, Unity's
 * Update slides the circle's center toward center. Once the tween completes, the game-driven
 * update takes over with an accumulated angle; orbs are destroyed on room exit and on destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GameDataEditor;

public class FireflyLantern : FlashlightEntity
{
  public const float CENTER_OFFSET_Y = 0.6f;
  public const float RADIUS = 0.7f;
  /// <summary>
  /// Degrees per second added to each orb's angle, so a full turn takes 2 seconds; Update also
  /// reuses it as the center's move rate in units per second.
  /// </summary>
  public const float SPEED = 180f;
  public const int ORB_COUNT = 3;

  public Firefly m_orbPrefab;

  /// <summary>
  /// Null until applyFlashlight or the preview path runs; updateSortingLayer and updateSortingOrder
  /// loop over it without a null check, so those must come after.
  /// </summary>
  protected List<Firefly> m_orbs;

  //Anim
  protected float m_delta;
  protected bool m_startAnimFinished;
  protected bool m_updateStartAnim;
  protected float m_startAnimRadius;
  protected Vector3 m_startCenter;
  protected Tweener m_startAnimTween;

  protected Vector2 center { get { return position + (Vector2.down * CENTER_OFFSET_Y); } }

  public override void applyFlashlight (GDEFlashlightData p_flashlightData, int p_upgradeLevel)
  {
    base.applyFlashlight (p_flashlightData, p_upgradeLevel);

    m_startAnimFinished = false;

    this.transform.SetParent (m_player.spriteRenderer.transform);
    this.transform.localPosition = Vector2.zero;
    this.scaleX = 1f;

    m_animator.Play ("idle");

    m_orbs = new List<Firefly> ();

    // Each call adds to the shared multiplier again, so applying twice at level 4 raises it by
    // 0.3; other levels add nothing. flashlightState is only set by the base's data-lookup
    // overload, which must run first.
    if (flashlightState.id.Equals (GDEItemKeys.Flashlight_FireflyLantern)) {
      if (m_upgradeLevel == 3) {
        m_gameController.gameState.soulBigDropMultiplier += 0.1f;
      } else if (m_upgradeLevel == 4) {
        m_gameController.gameState.soulBigDropMultiplier += 0.15f;
      }
    }
  }

  public override void setActive (bool p_active)
  {
    // The check is needed because base.applyFlashlight calls setActive(true) before m_orbs is
    // first created.
    if (m_orbs != null) {
      for (int i = 0; i < m_orbs.Count; i++) {
        m_orbs [i].setActive (p_active);
      }
    }

    if (m_renderer) {
      m_renderer.enabled = p_active;
      m_shadowRenderer.enabled = p_active;
    }
  }

  public override void setSortingLayer (string p_name)
  {
    base.setSortingLayer (p_name);
    this.sortingLayer = p_name;

    updateSortingLayer ();
  }

  public override void setSortingOrder (int p_order)
  {
    base.setSortingOrder (p_order);
    // Base stores p_order, then this lowers it by one while orbs get sortingOrder + 1, so p_order
    // 10 leaves the lantern at 9 and the orbs at 10.
    this.sortingOrder = p_order - 1;

    updateSortingOrder ();
  }

  public override void update (float p_deltaTime)
  {
    // Before the intro tween completes, Update drives the orbs instead. Angle is slot + m_delta *
    // 180, so 0.5 s in, the first orb sits at 90 degrees.
    if (m_startAnimFinished) {
      float speed = 1f;
      m_delta += p_deltaTime * speed;

      orb3DMovementXY (center, RADIUS, SPEED, m_delta);
    }
  }

  void updateSortingLayer ()
  {
    for (int i = 0; i < m_orbs.Count; i++) {
      m_orbs [i].setSortingLayer (this.sortingLayer);
    }
  }

  void updateSortingOrder ()
  {
    for (int i = 0; i < m_orbs.Count; i++) {
      m_orbs [i].setSortingOrder (sortingOrder + 1);
    }
  }

  protected override void Update ()
  {
    if (!m_startAnimFinished && m_updateStartAnim) {
      float speed = SPEED;

      m_startCenter = Vector3.MoveTowards (m_startCenter, center, speed * Time.deltaTime);
      orb3DMovementXY (m_startCenter, m_startAnimRadius, speed, Time.time);
    }
  }

  void orb3DMovementXY (Vector3 p_center, float radius, float speed, float time)
  {
    for (int i = 0; i < m_orbs.Count; i++) {
      // Integer division: with 3 orbs each slot is 120 degrees (0, 120, 240). Example: slot 120,
      // time 0.5, speed 180 gives 210 degrees.
      float slice = 360 / m_orbs.Count * i;
      Firefly firefly = m_orbs [i];
      firefly.position = GetCirclePointXY (p_center, radius, Mathf.RoundToInt (slice + (time * speed)));
      if(m_player) firefly.rendererScaleX = m_player.character.LastFacedDirection;
    }
  }

  public override void OnEnterRoom ()
  {
    m_startAnimFinished = false;
    m_updateStartAnim = true;
    m_startAnimRadius = 0f;

    m_startCenter = m_renderer.transform.position;
    createOrbs ();

    // Radius grows to RADIUS over 2 seconds; OutBack overshoots slightly before settling. The last
    // room's intro, if still running, is stopped so that it cannot end this one.
    if (m_startAnimTween != null && m_startAnimTween.IsActive ()) {
      m_startAnimTween.Kill ();
    }
    m_startAnimTween = DOTween
      .To (() => m_startAnimRadius, x => m_startAnimRadius = x, RADIUS, 2f)
      .SetEase (Ease.OutBack)
      .OnComplete (() => {
        m_startAnimFinished = true;
        m_updateStartAnim = false;
        });
  }

  public override void OnExitRoom ()
  {
    destroyOrbs ();
  }

  public void createOrbs ()
  {
    destroyOrbs ();

    m_orbs = new List<Firefly> ();

    for (int i = 0; i < ORB_COUNT; i++) {
      int angle = 120 * i;
      Vector3 pos = GetCirclePointXY (m_startCenter, 0f, angle);

      Firefly firefly = m_gameController.currentRoom.spawnEntity<Firefly> (m_orbPrefab);
      firefly.setUpgradeLevel (m_upgradeLevel);
      firefly.position = pos;

      m_orbs.Add (firefly);
    }
  }

  Vector3 GetCirclePointXY (Vector3 p_center, float radius, int p_angle)
  {
    float angle = p_angle;
    Vector3 pos;
    // Sin for x and cos for y put angle 0 straight above the center and turn clockwise: center (0,
    // 0), radius 0.7, angle 90 gives (0.7, 0).
    pos.x = p_center.x + radius * Mathf.Sin (angle * Mathf.Deg2Rad);
    pos.y = p_center.y + radius * Mathf.Cos (angle * Mathf.Deg2Rad);
    pos.z = p_center.z;
    return pos;
  }

  public void destroyOrbs ()
  {
    if (m_orbs != null && m_orbs.Count > 0) {
      // Drops entries already gone or killed so destroy runs once per live orb; the list itself is
      // kept until createOrbs or an apply replaces it.
      m_orbs.RemoveAll (x => x == null || x.m_killed);

      for (int i = 0; i < m_orbs.Count; i++) {
        m_orbs [i].destroy ();
      }
    }
  }

  public override void destroy ()
  {
    destroyOrbs ();
    base.destroy ();
  }

  public override void applyFlashlightForPreview (GDEFlashlightData p_flashlightData, int p_upgradeLevel, SpriteAnimation p_playerAnimator)
  {
    base.applyFlashlightForPreview (p_flashlightData, p_upgradeLevel, p_playerAnimator);

    // Skips the intro so update orbits at once; orbs are instantiated as children at full RADIUS
    // instead of being spawned into the room.
    m_startAnimFinished = true;

    m_animator.Play ("idle");

    m_orbs = new List<Firefly> ();

    for (int i = 0; i < ORB_COUNT; i++)
    {
      int angle = 120 * i;
      Vector3 pos = GetCirclePointXY(center, RADIUS, angle);

      Transform orb = Object.Instantiate(m_orbPrefab.transform);
      orb.SetParent(this.transform);
      orb.position = pos;

      Firefly firefly = orb.GetComponent<Firefly>();
      firefly.initialize();

      m_orbs.Add(firefly);
    }
  }

	public override void updateFlashlightTv(float p_deltaTime)
	{
    update(p_deltaTime);
	}
}
