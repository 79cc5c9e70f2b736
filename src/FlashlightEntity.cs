/*
 * Base class holding a flashlight's data, the player's saved state for it and its upgrade level,
 * with virtual hooks for setup, visibility, sorting and room or player events. The data-lookup
 * overload of applyFlashlight fills data and state, then passes the saved level to the
 * two-argument overload, which subclasses extend.
 */
using UnityEngine;
using GameDataEditor;

public class FlashlightEntity : Entity
{
  protected GDEFlashlightData m_flashlightData;
  public GDEFlashlightData flashlightData { get { return m_flashlightData; } }

  protected FlashlightState m_flashlightState;
  public FlashlightState flashlightState { get { return m_flashlightState; } }

  protected int m_upgradeLevel;
  public int upgradeLevel { get { return m_upgradeLevel; } }

  protected FlashlightTv m_flashlightTv;

  protected SpriteAnimation m_playerPreviewAnimator;

  public virtual string idleAnimation { get { return "idle"; } }
  public virtual string runAnimation { get { return "run"; } }
  public virtual string fallAnimation { get { return "jump-fall"; } }
  public virtual string risingAnimation { get { return "jump-rising"; } }
  public virtual string landAnimation { get { return "jump-land"; } }

  public virtual void applyFlashlight(GDEFlashlightData p_flashlightData)
  {
    PlayerData playerData = m_dataController.playerData;

    m_flashlightData = p_flashlightData;
    m_flashlightState = playerData.getFlashlightState(p_flashlightData.Key);

    // Virtual call, so a subclass's two-argument override runs here with the saved level.
    applyFlashlight(p_flashlightData, m_flashlightState.level);
  }

  /// <summary>
  /// Sets only the level; m_flashlightData and m_flashlightState stay as they were, so subclasses
  /// reading them rely on the data-lookup overload having run.
  /// </summary>
  public virtual void applyFlashlight (GDEFlashlightData p_flashlightData, int p_upgradeLevel)
  {
    m_upgradeLevel = p_upgradeLevel;
    setActive (true);
  }

  /// <summary>
  /// Fills the same fields itself instead of going through applyFlashlight, so apply-time setup in
  /// subclasses doesn't run for previews.
  /// </summary>
  public virtual void applyFlashlightForPreview(GDEFlashlightData p_flashlightData, int p_upgradeLevel, SpriteAnimation p_playerAnimator)
  {
    PlayerData playerData = m_dataController.playerData;

    m_flashlightData = p_flashlightData;
    m_flashlightState = playerData.getFlashlightState(p_flashlightData.Key);
    m_upgradeLevel = p_upgradeLevel;
    m_playerPreviewAnimator = p_playerAnimator;

    setActive(true);
  }

  public virtual void setFlashlightTv(FlashlightTv p_flashlightTv)
  {
		m_flashlightTv = p_flashlightTv;
  }

	public virtual void updateFlashlightTv(float p_deltaTime)
	{}

  public virtual void setActive (bool p_active)
  {
    m_renderer.enabled = p_active;
  }

  public virtual void setSortingOrder (int p_order)
  {
    sortingOrder = p_order;
  }

  public virtual void setSortingLayer (string p_name)
  {
    sortingLayer = p_name;
  }

  public virtual void setDamager (bool p_active)
  {}

  public virtual void OnPlayerDeath ()
  {}

  public virtual void OnPlayerRevive ()
  {}

  public virtual void OnGameStart()
  {}

  public virtual void OnEnterRoom ()
  {}

  public virtual void OnExitRoom ()
  {}
}
