/*
 * Shows one heart whose sprite reflects how full it is. Index 0 of each sprite list is the empty
 * heart, and each increment steps one sprite further.
 */
using System.Collections.Generic; 
using UnityEngine; 
using UnityEngine.UI; 

public class HeartView : MonoBehaviour {
  public List<Sprite> normalHearts;
  public List<Sprite> armorHearts;

  /// <summary>
  /// This is the child Image's RectTransform, not this object's own, and it is only set after
  /// initialize.
  /// </summary>
  public RectTransform rect {
    get {
      return m_rect;
    }
  }

  [HideInInspector]
  public HeartType  m_heartType;

  /// <summary>
  /// Starts at 0 on a fresh instance; neither initialize nor setAsEmptyHeart resets it.
  /// </summary>
  private int       heartIndex;
  private Image     m_image;
  private RectTransform m_rect;

  public void initialize(HeartType p_type) {
    m_heartType     = p_type;
    m_image         = GetComponentInChildren<Image>();
    m_rect = m_image.GetComponent<RectTransform>();
    setAsEmptyHeart();
  }

  public void setAsEmptyHeart() {
    if (m_heartType == HeartType.HEALTH) {
      m_image.sprite = normalHearts[0];
    } else if (m_heartType == HeartType.ARMOR) {
      m_image.sprite = armorHearts[0];
    }
  }

  /// <summary>
  /// HeartContainer calls this up to HEART_HEALTH_VALUE times per heart, so a full heart needs
  /// HEART_HEALTH_VALUE + 1 sprites in its list.
  /// </summary>
  public void incrementHeart() {
    heartIndex++;
    if (m_heartType == HeartType.HEALTH) {
      m_image.sprite = normalHearts[heartIndex];
    } else if (m_heartType == HeartType.ARMOR) {
      m_image.sprite = armorHearts[heartIndex];
    }
  }
}
