using System;
using DG.Tweening;
using GameDataEditor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One charm slot: shows a charm's icon, or an empty or locked slot, and reports when it is
/// selected. Used for the flashlight's equipped slots and for the slots of the charm menu pages.
/// </summary>
public class CharmSlot : ViewComponent {
   public Toggle selectToggle;
   public RectTransform m_charmIconRect;
   public Image m_icon;
   public TextMeshProUGUI m_cpLabel;
   public GameObject m_emptyContainer;
   public GameObject m_lockedContainer;
   public GameObject m_newContainer;

   /// <summary>
   /// Raised with the slot and the toggle value whenever a slot that holds a charm is selected or
   /// deselected.
   /// </summary>
   public event Action<CharmSlot, bool> selectCharmAction = (a, b) => {};
   /// <summary>
   /// Raised when an empty, unlocked slot is pressed; the slot does not stay selected.
   /// </summary>
   public event Action emptySlotPressed = () => {};

   private GDECharmData m_charmData;
   private CharmState m_charmState;

   private bool m_active;
   private bool m_locked;
   private bool m_initialized;

   private Vector2 m_iconOrigin;
   private Tweener m_bobbleTween;
   private Tweener m_jiggleTween;

   public GDECharmData charmData {
      get {
         return m_charmData;
      }
   }

   public CharmState charmState {
      get {
         return m_charmState;
      }
   }

   public RectTransform charmIconRect {
      get {
         return m_charmIconRect;
      }
   }

   /// <summary>
   /// True while the slot holds a charm; only active slots can be selected or dragged.
   /// </summary>
   public bool active {
      get {
         return m_active;
      }
   }

   public bool locked {
      get {
         return m_locked;
      }
   }

   public override void initialize() {
      base.initialize();

      // Owners may initialize a slot again; the listener and the icon's resting place are only
      // taken the first time.
      if (!m_initialized) {
         selectToggle.onValueChanged.AddListener(OnSelectToggle);
         m_iconOrigin = m_charmIconRect.anchoredPosition;
         m_initialized = true;
      }

      refresh();
   }

   public void setCharm(GDECharmData p_data) {
      m_charmData = p_data;
      m_charmState = m_dataController.playerData.charmData.getCharmState(p_data.Key);

      m_icon.sprite = Utils.ToSprite(p_data.icon);
      m_cpLabel.text = p_data.cp.ToString();

      refresh();
   }

   public void setActive(bool p_active) {
      m_active = p_active;
      refresh();
   }

   public void setLocked(bool p_locked) {
      m_locked = p_locked;
      refresh();
   }

   /// <summary>
   /// Hidden charms show as a black silhouette and charms not bought yet are greyed out.
   /// </summary>
   private void refresh() {
      bool hasCharm = m_active && m_charmData != null;

      // The icon may have been destroyed after a drop onto an equip container.
      if (m_charmIconRect) {
         m_charmIconRect.gameObject.SetActive(hasCharm);
      }

      m_cpLabel.gameObject.SetActive(hasCharm);
      m_emptyContainer.SetActive(!hasCharm && !m_locked);
      m_lockedContainer.SetActive(m_locked);
      m_newContainer.SetActive(hasCharm && m_charmState != null && m_charmState.isNew);

      if (hasCharm && m_icon) {
         if (m_charmState == null || m_charmState.purchased) {
            m_icon.color = Color.white;
         } else if (m_charmState.hidden) {
            m_icon.color = Color.black;
         } else {
            m_icon.color = new Color(0.4f, 0.4f, 0.4f, 1f);
         }
      }
   }

   public void startIconBobble() {
      stopIconBobble();
      m_bobbleTween = m_charmIconRect.DOAnchorPos(m_iconOrigin + Vector2.up * 2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
   }

   public void stopIconBobble() {
      if (m_bobbleTween != null && m_bobbleTween.IsActive()) {
         m_bobbleTween.Kill(false);
         m_charmIconRect.anchoredPosition = m_iconOrigin;
      }
      m_bobbleTween = null;
   }

   /// <summary>
   /// A short sideways shake telling the player the slot or charm can't be used.
   /// </summary>
   public void startLockedJiggle() {
      if (m_jiggleTween != null && m_jiggleTween.IsActive()) {
         m_jiggleTween.Kill(true);
      }
      m_jiggleTween = transform.DOPunchPosition(Vector3.right * 2f, 0.3f, 10, 1f, false);
   }

   private void OnSelectToggle(bool p_isOn) {

      // Empty and locked slots never stay selected: a locked one jiggles, an empty one asks its
      // owner for a charm.
      if (!m_active || m_charmData == null) {
         if (p_isOn) {
            selectToggle.isOn = false;

            if (m_locked) {
               startLockedJiggle();
            } else {
               emptySlotPressed();
            }
         }
         return;
      }

      if (p_isOn) {
         startIconBobble();
      } else {
         stopIconBobble();
      }

      selectCharmAction(this, p_isOn);
   }
}
