/*
 * A regular flashlight whose ghost reacts to each hit the beam deals: it bites on ordinary hits
 * and, after a level-dependent number of hits, bursts with a light explosion, also firing four
 * diagonal bullets at level 3. Each update copies the ghost's current frame onto the beam overlay.
 * HUD pause and unpause events freeze all three animations; they are subscribed when applied and
 * removed in destroy.
 */
using UnityEngine;
using GameDataEditor;

public class GrogersLamp : RegularFlashlight
{
  const int GHOSTS_UNTIL_BURST_0 = 8;
  const int GHOSTS_UNTIL_BURST_1 = 6;
  const int GHOSTS_UNTIL_BURST_2 = 5;
  const int GHOSTS_UNTIL_BURST_3 = 5;

  public SpriteAnimation m_gorgerGhost;
  public SpriteAnimation m_explosion;
  public Bullet m_bulletPrefab;

  int m_ghostsUntilBurst;
  int m_ghostsDefeatCount;
  bool m_isExploding;

  bool m_spawnBulletsOnExplode;

  public override void applyFlashlight (GDEFlashlightData p_flashlightData, int p_upgradeLevel)
  {
    base.applyFlashlight (p_flashlightData, p_upgradeLevel);

    // Independent checks for levels 0 to 3; any other level keeps the previous threshold, which on
    // a fresh instance is 0, so every hit would burst. The bullet flag is only ever set to true
    // here.
    if (m_upgradeLevel == 0) {
      m_ghostsUntilBurst = GHOSTS_UNTIL_BURST_0;
    }
    if (m_upgradeLevel == 1) {
      m_ghostsUntilBurst = GHOSTS_UNTIL_BURST_1;
    }
    if (m_upgradeLevel == 2) {
      m_ghostsUntilBurst = GHOSTS_UNTIL_BURST_2;
    }
    if (m_upgradeLevel == 3) {
      m_ghostsUntilBurst = GHOSTS_UNTIL_BURST_3;
      m_spawnBulletsOnExplode = true;
    }

    m_animator.Play ("idle");

    m_gorgerGhost.Play ("disabled");
    m_explosion.gameObject.SetActive (false);

    // Each apply adds another subscription; destroy removes one pair.
    m_gameHud.pauseAction += OnPause;
    m_gameHud.unpauseAction += OnUnPause;
  }

  public override void update (float p_deltaTime)
  {
    base.update (p_deltaTime);

    m_lightBeamOverlay.sprite = m_gorgerGhost.spriteRenderer.sprite;
  }

  public override void OnEnterRoom ()
  {
    base.OnEnterRoom ();

    m_animator.Play ("idle");

    m_gorgerGhost.PlayWithCallBack ("spawn", BackToIdle);
  }

  public override void OnExitRoom ()
  {
    m_animator.Play ("despawn");
    base.OnExitRoom ();
  }

  public override void applyFlashlightForPreview (GDEFlashlightData p_flashlightData, int p_upgradeLevel, SpriteAnimation p_playerAnimator)
  {
    base.applyFlashlightForPreview (p_flashlightData, p_upgradeLevel, p_playerAnimator);

    m_animator.Play ("idle");

    m_gorgerGhost.PlayWithCallBack ("spawn", BackToIdle);
    m_explosion.gameObject.SetActive (false);

    m_lightBeamOverlay.color = Color.clear;
  }

  public override void setSortingOrder (int p_order)
  {
    base.setSortingOrder (p_order);
    m_explosion.spriteRenderer.sortingOrder = p_order - 1;
    // The ghost at p + 2 draws over the beam, and the overlay is lifted from the base's p + 1 to p
    // + 3 so the copied ghost frame draws on top.
    m_gorgerGhost.spriteRenderer.sortingOrder = p_order + 2;
    m_lightBeamOverlay.sortingOrder = p_order + 3;
  }

  public override void setSortingLayer (string p_name)
  {
    base.setSortingLayer (p_name);
    m_explosion.spriteRenderer.sortingLayerName = p_name;
  }

  public override void OnDidDamage (HitBox p_hitBox)
  {
    // Hits during a burst are neither counted nor animated until OnFinishExplosion clears the
    // flag. Example at level 1 (threshold 6): hits 1 to 5 bite, hit 6 bursts and resets the count
    // to 0. The base's punch flash is not called.
    if (m_isExploding) {
      return;
    }

    m_ghostsDefeatCount++;
    m_isExploding = m_ghostsDefeatCount >= m_ghostsUntilBurst;

    if (m_isExploding) {
      m_ghostsDefeatCount = 0;
      m_explosion.gameObject.SetActive (true);
      m_explosion.PlayWithCallBack ("light-burst", OnFinishExplosion);
      m_gorgerGhost.PlayWithCallBack ("burst", BackToIdle);

      if (m_spawnBulletsOnExplode) {
        spawnBullets ();
      }
    } else {
      m_gorgerGhost.PlayWithCallBack ("bite", BackToIdle);
    }
  }

  public void BackToIdle ()
  {
    m_gorgerGhost.Play ("idle");
  }

  public void OnFinishExplosion ()
  {
    m_isExploding = false;
    this.m_explosion.gameObject.SetActive (false);
  }

  void spawnBullets ()
  {
    // Four bullets at speed 1 along the diagonals, each starting 0.25 times its direction from
    // this position, e.g. (0.25, 0.25) away for (1, 1).
    float bulletSpeed = 1f;

    Bullet bullet = m_gameController.currentRoom.spawnProjectile<Bullet> (m_bulletPrefab.gameObject);
    Vector2 dir = new Vector2 (1f, 1f);
    bullet.position = this.position + dir * 0.25f;
    bullet.shootDefault (bulletSpeed, dir, false);

    bullet = m_gameController.currentRoom.spawnProjectile<Bullet> (m_bulletPrefab.gameObject);
    dir = new Vector2 (-1f, 1f);
    bullet.position = this.position + dir * 0.25f;
    bullet.shootDefault (bulletSpeed, dir, false);

    bullet = m_gameController.currentRoom.spawnProjectile<Bullet> (m_bulletPrefab.gameObject);
    dir = new Vector2 (1f, -1f);
    bullet.position = this.position + dir * 0.25f;
    bullet.shootDefault (bulletSpeed, dir, false);

    bullet = m_gameController.currentRoom.spawnProjectile<Bullet> (m_bulletPrefab.gameObject);
    dir = new Vector2 (-1f, -1f);
    bullet.position = this.position + dir * 0.25f;
    bullet.shootDefault (bulletSpeed, dir, false);
  }

  void OnPause ()
  {
    m_animator.m_paused = true;
    m_gorgerGhost.m_paused = true;
    m_explosion.m_paused = true;
  }

  void OnUnPause ()
  {
    m_animator.m_paused = false;
    m_gorgerGhost.m_paused = false;
    m_explosion.m_paused = false;
  }

  public override void OnPlayerDeath ()
  {
    m_gorgerGhost.Play ("despawn");
  }

  public override void OnPlayerRevive ()
  {
  }

  public override void destroy ()
  {
    if (m_gameHud) {
      m_gameHud.pauseAction -= OnPause;
      m_gameHud.unpauseAction -= OnUnPause;
    }

    base.destroy ();
  }
}
