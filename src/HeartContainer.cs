/*
 * Draws a Health's hearts as a row of HeartView prefabs, rebuilt from scratch on each update.
 * setHealth binds the Health once and subscribes to its damage and death events, so each hit
 * redraws the row. Health hearts come first, then armor hearts, with at most ten shown and an "xN"
 * label counting the rest.
 */
using UnityEngine; 
using UnityEngine.UI;
using TMPro;

public class HeartContainer : MonoBehaviour {
  public const int        MAX_HEARTS_TO_DISPLAY = 10;

  public RectTransform    m_heartPrefab;

  public TextMeshProUGUI  m_invisibleHeartsDisplay;

  public GridLayoutGroup gridLayout {
    get {
      return GetComponent<GridLayoutGroup>();
    }
  }

  private Health m_health;

  public void setHealth(Health p_health) {
    if (m_health == null) {
      m_health = p_health;
      m_health.OnDamaged += OnDamaged;
      m_health.OnDeath += OnDeath;
    }

    updateHealth(m_health.getHealthData());
  }

  public void updateHealthAnimated() {
    updateHealth(m_health.getHealthData());
  }

  public void updateHealth() {
    updateHealth(m_health.getHealthData());
  }

  public void updateHealth(HealthData p_healthData) {
    // Iterates backwards so removing children does not shift the indices still to be visited.
    for (int heartIterator = transform.childCount - 1; heartIterator > -1; heartIterator--) {
      Destroy(transform.GetChild(heartIterator).gameObject);
    }

    HealthData healthData       = p_healthData;
    // Rounds up: a maxHealth worth two and a half hearts gives 3 health hearts. Armor is sized by
    // currentArmor, health by maxHealth, so empty health hearts still show.
    int healthHearts    = healthData.maxHealth / GameSettings.HEART_HEALTH_VALUE;
    healthHearts        += healthData.maxHealth % GameSettings.HEART_HEALTH_VALUE > 0 ? 1 : 0;
    int armorHearts     = healthData.currentArmor / GameSettings.HEART_HEALTH_VALUE;
    armorHearts         += healthData.currentArmor % GameSettings.HEART_HEALTH_VALUE > 0 ? 1 : 0;
    int virtualHearts   = healthHearts + armorHearts;
    // With 8 health hearts and 4 armor hearts, 12 are wanted; 2 are hidden, 10 drawn, and the
    // label reads "x2". Health hearts fill the first slots, so armor hearts are the ones cut.
    int hiddenHearts    = Mathf.Clamp(virtualHearts - MAX_HEARTS_TO_DISPLAY, 0, int.MaxValue);
    if (virtualHearts > MAX_HEARTS_TO_DISPLAY) {
      virtualHearts = MAX_HEARTS_TO_DISPLAY;
    }
    int currentHealth = 0;
    int currentArmor  = 0;

    // Display our hearts.
    for (int heartIterator = 0; heartIterator < virtualHearts; heartIterator++) {
      RectTransform heartTransform  = Instantiate(m_heartPrefab);
      heartTransform.SetParent(transform, false);

      // Put the hearts in the order health then armor.
      HeartView heartView           = heartTransform.GetComponent<HeartView>();
      heartView.initialize(heartIterator < healthHearts ? HeartType.HEALTH : HeartType.ARMOR);

      // Fill it with hearts!
      for (int heartFill = 0; heartFill < GameSettings.HEART_HEALTH_VALUE; heartFill++) {
        if (heartView.m_heartType == HeartType.HEALTH && currentHealth < healthData.currentHealth) {
          currentHealth++;
          heartView.incrementHeart();
        } else if (heartView.m_heartType == HeartType.ARMOR && currentArmor < healthData.currentArmor) {
          currentArmor++;
          heartView.incrementHeart();
        }
      }
    }

    // Show that you can't see those hidden hearts.
    if (hiddenHearts > 0) {
      m_invisibleHeartsDisplay.text = string.Format("x{0}", hiddenHearts);
      // The active checks avoid calling SetActive when the label is already in the wanted state.
      if (!m_invisibleHeartsDisplay.gameObject.activeSelf) { 
        m_invisibleHeartsDisplay.gameObject.SetActive(true);
      }
    } else if (m_invisibleHeartsDisplay.gameObject.activeSelf) {
      m_invisibleHeartsDisplay.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Subscribes again to the Health that OnDisable let go, so hearts shown again keep updating.
  /// </summary>
  void OnEnable() {
    if (m_health) {
      m_health.OnDamaged += OnDamaged;
      m_health.OnDeath += OnDeath;
    }
  }

  /// <summary>
  /// Only the first subscription is removed here; OnEnable adds it back.
  /// </summary>
  void OnDisable() {
    if (m_health) {
      m_health.OnDamaged -= OnDamaged;
      m_health.OnDeath -= OnDeath;
    }
  }

  private void OnDamaged(DamageInfo p_info, Entity p_entity) {
    updateHealth(m_health.getHealthData());
  }

  private void OnDeath(DamageInfo p_info, Entity p_entity) {
    updateHealth(m_health.getHealthData());
  }
}
