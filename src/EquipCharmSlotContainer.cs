/*
 * Shows one flashlight's equipped charm slots, their charm-point total, and a toggle that opens
 * the charm equip menu. initialize wires every child slot to the selection handler and points each
 * slot's draggable charm at the single drop container. setFlashlight fills the slots from the
 * flashlight state's charm keys, locks slots beyond the upgrade's slot count, and flags an
 * overload when the summed points exceed the player's points. refresh reapplies the last
 * flashlight, so setFlashlight must run first. Toggle changes are debounced by a timer in Update
 * and then reported through equipAction.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EquipCharmSlotContainer : ViewComponent {
   public enum State {
      SIMPLE_VIEW,
      EQUIP_VIEW
   }

   /// <summary>
   /// Seconds after an accepted equip-toggle change during which further changes are ignored.
   /// </summary>
   public const float ON_VALUE_CHANGE_DELAY_TO_CALL_AGAIN = 0.06f;


   public CharmMenu m_charmMenu;
   public CharmQuickViewPopup m_charmQuickViewPopup;
   public RectTransform m_charmSlotHolder;
   public Toggle m_equipToggle;
   public TextMeshProUGUI m_cpCount;
   public Image m_outline;
   public RectTransform m_dragArea;
   public CharmDragContainer m_dragContainer;

   private bool m_charmMenuOpen;
   private bool m_charmsOverloaded;

   private State m_state;

   private GameDataEditor.GDEFlashlightData m_flashlightData;
   private FlashlightState m_flashlightState;

   private Tweener m_cpCountFlashTween;
   private Tweener m_outlineFlashTween;

   private Vector2 m_origin;

   private bool m_valueCanBeChanged;
   private float m_valueChangeTimer;
   private Tweener m_punch;

   /// <summary>
   /// Starts as an empty delegate, so invoking it works with no subscribers.
   /// </summary>
   public Action<bool, GameDataEditor.GDEFlashlightData, FlashlightState> equipAction = (a, b, c)=>{};

   public bool charmsOverloaded {
      get {
         return m_charmsOverloaded;
      }
   }

   public bool charmMenuOpen {
      get {
         return m_charmMenuOpen;
      }
   }

   public FlashlightState flashlightState {
      get {
         return m_flashlightState;
      }
   }

   public override void initialize() {
      base.initialize();

      m_state = State.SIMPLE_VIEW;
      m_charmQuickViewPopup.initialize();
      m_charmQuickViewPopup.gameObject.SetActive(false);
      m_dragContainer.initialize();

      for (int i = 0; i < m_charmSlotHolder.childCount; ++i) {

         Transform child = m_charmSlotHolder.GetChild(i);
         CharmSlot charmSlot = child.GetComponent<CharmSlot>();
         charmSlot.initialize();
         charmSlot.selectCharmAction += OnSelectCharm;

         DraggableCharm draggableCharm = charmSlot.GetComponent<DraggableCharm>();
         draggableCharm.initialize();
         // Each slot gets its own list holding the one drop container.
         draggableCharm.setDragElements(m_dragArea, new List<CharmDragContainer>(){ m_dragContainer });
      }

      m_equipToggle.onValueChanged.AddListener(OnEquipButton);
      // The anchored position is saved so that a shake can end exactly where it began.
      m_origin = rect.anchoredPosition;
      m_valueCanBeChanged = true;
   }

   private void Update() {

      // The timer runs only while changes are blocked. At 60 fps, with about 0.0167s per frame,
      // the 0.06s delay lifts after four frames.
      if (!m_valueCanBeChanged) {
         m_valueChangeTimer += Time.deltaTime;

         if (m_valueChangeTimer >= ON_VALUE_CHANGE_DELAY_TO_CALL_AGAIN) {
            m_valueCanBeChanged = true;
            m_valueChangeTimer = 0f;
         }
      }
   }

   public void refresh() {
      setFlashlight(m_flashlightData);
   }

   public void setFlashlight(GameDataEditor.GDEFlashlightData p_flashlightData) {

      PlayerData playerData = m_dataController.playerData;

      m_flashlightData = p_flashlightData;
      m_flashlightState = playerData.getFlashlightState(m_flashlightData.Key);

      // The upgrade for the flashlight's current level supplies the number of unlocked slots.
      GameDataEditor.GDEFlashlightUpgradesData flashlightUpgradeData = FlashlightUtils.getFlashlightUpgrade(m_flashlightData.Key, m_flashlightState.level);

      int cpLoad = 0;
      int maxCpLoad = playerData.charmData.cp;

      m_charmsOverloaded = false;

      for (int i = 0; i < m_charmSlotHolder.childCount; ++i) {

         Transform child = m_charmSlotHolder.GetChild(i);
         CharmSlot charmSlot = child.GetComponent<CharmSlot>();

         // Slot i is filled only when the charm list reaches index i and holds a non-empty key.
         // With two keys, slots 2 and later are set inactive.
         if (m_flashlightState.charms.Count > i && !string.IsNullOrEmpty(m_flashlightState.charms[i])) {

            GameDataEditor.GDECharmData charmData = new GameDataEditor.GDECharmData(m_flashlightState.charms[i]);

            charmSlot.setActive(true);
            charmSlot.setCharm(charmData);

            cpLoad += charmData.cp;

         } else {
            charmSlot.setActive(false);
         }

         // Removing before adding leaves exactly one subscription, however often setFlashlight
         // runs.
         charmSlot.emptySlotPressed -= OnEmptySlotPressed;
         charmSlot.emptySlotPressed += OnEmptySlotPressed;
         // Slots from index charmSlots onward are locked; for example, with 3 slots, indices 3 and
         // up are locked.
         charmSlot.setLocked(i >= flashlightUpgradeData.charmSlots);

         if (charmSlot.selectToggle.isOn) {
            charmSlot.selectToggle.isOn = false;
         }
      }

      // Earlier flash loops are completed before the new state is chosen, so a stale loop doesn't
      // keep recoloring.
      if (m_cpCountFlashTween != null && m_cpCountFlashTween.IsActive()) {
         m_cpCountFlashTween.Kill(true);
      }

      if (m_outlineFlashTween != null && m_outlineFlashTween.IsActive()) {
         m_outlineFlashTween.Kill(true);
      }

      m_cpCount.text = string.Format("{0}/{1}", cpLoad, maxCpLoad);

      // The overload check is strictly greater-than: 5/5 stays white, while 6/5 flashes.
      if (cpLoad > maxCpLoad) {

         m_charmsOverloaded = true;

         m_cpCount.color = ColorUtils.ToColor("#ffee6b");
         // A loop count of -1 repeats forever, swinging between the two colors every 0.1s.
         m_cpCountFlashTween = m_cpCount.DOColor(ColorUtils.ToColor("#e14141"), 0.1f).SetEase(Ease.Flash).SetLoops(-1, LoopType.Yoyo);

         m_outline.gameObject.SetActive(true);
         m_outline.color = ColorUtils.ToColor("#ffee6b");
         m_outlineFlashTween = m_outline.DOColor(ColorUtils.ToColor("#e14141"), 0.1f).SetEase(Ease.Flash).SetLoops(-1, LoopType.Yoyo);
      } else {
         m_cpCount.color = Color.white;
         m_charmsOverloaded = false;
         m_outline.gameObject.SetActive(false);
      }
   }

   public void doPunchPosition() {

      if (m_punch != null && m_punch.IsActive()) {
         m_punch.Kill(true);
      }

      // A one-second horizontal shake of 6 units with zero randomness; on completion the anchored
      // position is reset to the saved origin.
      m_punch = rect.DOShakeAnchorPos(1f, Vector2.right * 6f, 10, 0f, false, false).OnComplete(()=> {
         rect.anchoredPosition = m_origin;
      });
   }

   private void OnEmptySlotPressed() {
      // Setting the toggle opens the equip view through the listener on OnEquipButton, but only
      // when the charm menu isn't already active.
      if (!m_charmMenu.charmMenuActive) {
         m_equipToggle.isOn = true;
      }
      AudioController.Play("UI-ClickDrop");
   }

   private void OnSelectCharm(CharmSlot p_charmSlot, bool p_isOn) {
      // While the menu is active, selecting a slot shows it in the menu. Otherwise the quick-view
      // popup appears on select, aimed at the slot's x position, and hides on deselect.
      if (m_charmMenu.charmMenuActive) {
         if (p_isOn) {
            m_charmMenu.SetEquippedCharmView(p_charmSlot);
         }
      } else {
         if (p_isOn) {
            m_charmQuickViewPopup.setCharm(p_charmSlot.charmData);
            m_charmQuickViewPopup.setPointerPosition(p_charmSlot.transform.position.x);
         }
         m_charmQuickViewPopup.gameObject.SetActive(p_isOn);
      }
   }

   private void OnEquipButton(bool p_isOn) {
      // Changes inside the debounce window are dropped; the first accepted one restarts the
      // window.
      if (!m_valueCanBeChanged) {
         return;
      }

      m_valueCanBeChanged = false;
      m_valueChangeTimer = 0f;

      m_charmMenuOpen = p_isOn;
      m_charmMenu.m_flashlightScreen.refresh();

      // Every slot is deselected, so no selection carries over between views.
      for (int i = 0; i < m_charmSlotHolder.childCount; ++i) {

         Transform child = m_charmSlotHolder.GetChild(i);
         CharmSlot charmSlot = child.GetComponent<CharmSlot>();

         if (charmSlot.selectToggle.isOn) {
            charmSlot.selectToggle.isOn = false;
         }
      }
      equipAction.Invoke(p_isOn, m_flashlightData, m_flashlightState);
   }

   private void OnCloseButton() {
   }
}
