using System.Collections.Generic;
using DG.Tweening;
using GameDataEditor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Charm menu of the flashlight screen, opened by the equip toggle of the equipped charm slots.
/// Its pages list every charm not equipped on the current flashlight; bought charms are dragged
/// from a page into the flashlight's slots, and equipped ones dragged out of the slots go back to
/// the pages. The selected charm's panel buys charms with souls and upgrades them with ectoplasm.
/// </summary>
public class CharmMenu : ViewComponent {
   public const int CHARMS_PER_PAGE = 8;

   public FlashlightScreen m_flashlightScreen;
   public EquipCharmSlotContainer m_equippedCharmContainer;

   public CanvasGroup m_menuCanvas;
   public RectTransform m_dragArea;
   public RectTransform m_charmSlotHolder;
   public CharmSlot m_charmSlotPrefab;
   /// <summary>
   /// Its children carry the drop containers over the equipped slots, in slot order.
   /// </summary>
   public RectTransform m_equipDragContainerHolder;

   public Button m_nextPageButton;
   public Button m_previousPageButton;
   public TextMeshProUGUI m_pageLabel;

   [Header("Selected Charm")]
   public GameObject m_selectedCharmContainer;
   public Image m_selectedCharmIcon;
   public TextMeshProUGUI m_selectedCharmName;
   public TextMeshProUGUI m_selectedCharmDescription;
   public TextMeshProUGUI m_selectedCharmLevel;
   public TextMeshProUGUI m_selectedCharmCp;
   public Button m_buyButton;
   public TextMeshProUGUI m_buyPrice;
   public Button m_upgradeButton;
   public TextMeshProUGUI m_upgradePrice;
   public GameObject m_maxedOutContainer;

   private bool m_initialized;
   private bool m_charmMenuActive;
   private int m_currentPage;

   private FlashlightState m_flashlightState;
   private GDECharmData m_selectedCharm;

   private List<CharmSlot> m_charmSlots = new List<CharmSlot>();
   private List<CharmDragContainer> m_equipDragContainers = new List<CharmDragContainer>();

   private Tweener m_fadeTween;

   private DailyChallengeController m_dailyChallengeController;
   private AchievementsController m_achievementsController;

   public bool charmMenuActive {
      get {
         return m_charmMenuActive;
      }
   }

   /// <summary>
   /// Called on every open of the flashlight screen; the equipped slots, drop containers and
   /// listeners are only set up the first time, and every call starts with the menu closed.
   /// </summary>
   public override void initialize() {
      base.initialize();

      m_dailyChallengeController = m_controller.getController<DailyChallengeController>();
      m_achievementsController = m_controller.getController<AchievementsController>();

      if (!m_initialized) {
         m_equippedCharmContainer.initialize();
         m_equippedCharmContainer.equipAction += OnEquipAction;
         m_equippedCharmContainer.m_dragContainer.dropAction += OnUnequipCharm;

         for (int i = 0; i < m_equipDragContainerHolder.childCount; ++i) {
            CharmDragContainer dragContainer = m_equipDragContainerHolder.GetChild(i).GetComponent<CharmDragContainer>();
            if (dragContainer) {
               dragContainer.initialize();
               m_equipDragContainers.Add(dragContainer);
            }
         }

         m_nextPageButton.onClick.AddListener(OnNextPage);
         m_previousPageButton.onClick.AddListener(OnPreviousPage);
         m_buyButton.onClick.AddListener(OnBuyPressed);
         m_upgradeButton.onClick.AddListener(OnUpgradePressed);

         m_initialized = true;
      }

      m_charmMenuActive = false;
      m_selectedCharm = null;
      m_menuCanvas.gameObject.SetActive(false);
   }

   /// <summary>
   /// Rebuilds the current page from the charms not equipped on p_flashlightState, so charms move
   /// between the pages and the slots as they are equipped and unequipped.
   /// </summary>
   public void refreshCharmPages(FlashlightState p_flashlightState) {
      m_flashlightState = p_flashlightState;

      List<GDECharmData> charms = getMenuCharms();
      int pageCount = System.Math.Max(1, (charms.Count + CHARMS_PER_PAGE - 1) / CHARMS_PER_PAGE);
      m_currentPage = Mathf.Clamp(m_currentPage, 0, pageCount - 1);

      // Slots are made anew because a drop onto an equipped slot destroys the dragged slot's icon.
      for (int i = 0; i < m_charmSlots.Count; ++i) {
         if (m_charmSlots[i]) {
            Destroy(m_charmSlots[i].gameObject);
         }
      }
      m_charmSlots.Clear();

      int first = m_currentPage * CHARMS_PER_PAGE;
      for (int i = first; i < charms.Count && i < first + CHARMS_PER_PAGE; ++i) {
         CharmSlot charmSlot = Instantiate(m_charmSlotPrefab);
         charmSlot.transform.SetParent(m_charmSlotHolder, false);
         charmSlot.gameObject.SetActive(true);
         charmSlot.initialize();
         charmSlot.setLocked(false);
         charmSlot.setActive(true);
         charmSlot.setCharm(charms[i]);
         charmSlot.selectCharmAction += OnSelectCharm;

         DraggableCharm draggableCharm = charmSlot.GetComponent<DraggableCharm>();
         if (draggableCharm) {
            draggableCharm.initialize();
            draggableCharm.setDragElements(m_dragArea, m_equipDragContainers);
         }

         m_charmSlots.Add(charmSlot);
      }

      m_pageLabel.text = string.Format("{0}/{1}", m_currentPage + 1, pageCount);
      m_nextPageButton.gameObject.SetActive(m_currentPage < pageCount - 1);
      m_previousPageButton.gameObject.SetActive(m_currentPage > 0);

      showSelectedCharm(m_selectedCharm);
   }

   /// <summary>
   /// Shows the charm of an equipped slot selected while the menu is open.
   /// </summary>
   public void SetEquippedCharmView(CharmSlot p_slot) {
      deselectSlots(p_slot);
      showSelectedCharm(p_slot.charmData);
   }

   private List<GDECharmData> getMenuCharms() {
      List<GDECharmData> charms = GDEDataManager.GetAllItems<GDECharmData>();
      if (m_flashlightState != null) {
         charms = charms.FindAll(x => !m_flashlightState.charms.Contains(x.Key));
      }
      return charms;
   }

   private void openMenu(FlashlightState p_flashlightState) {
      m_charmMenuActive = true;
      m_selectedCharm = null;

      if (m_fadeTween != null && m_fadeTween.IsActive()) {
         m_fadeTween.Kill(false);
      }
      m_menuCanvas.gameObject.SetActive(true);
      m_menuCanvas.alpha = 0f;
      m_fadeTween = m_menuCanvas.DOFade(1f, 0.25f);

      refreshCharmPages(p_flashlightState);
   }

   /// <summary>
   /// Closing saves, which keeps the charms equipped while the menu was open.
   /// </summary>
   private void closeMenu() {
      m_charmMenuActive = false;
      deselectSlots(null);
      m_selectedCharm = null;

      if (m_fadeTween != null && m_fadeTween.IsActive()) {
         m_fadeTween.Kill(false);
      }
      m_fadeTween = m_menuCanvas.DOFade(0f, 0.25f).OnComplete(() => {
         m_menuCanvas.gameObject.SetActive(false);
      });

      m_dataController.save();
   }

   /// <summary>
   /// Turns off every selected slot of the pages and of the equipped container except p_keep.
   /// </summary>
   private void deselectSlots(CharmSlot p_keep) {
      for (int i = 0; i < m_charmSlots.Count; ++i) {
         if (m_charmSlots[i] != p_keep && m_charmSlots[i].selectToggle.isOn) {
            m_charmSlots[i].selectToggle.isOn = false;
         }
      }

      for (int i = 0; i < m_equippedCharmContainer.m_charmSlotHolder.childCount; ++i) {
         CharmSlot charmSlot = m_equippedCharmContainer.m_charmSlotHolder.GetChild(i).GetComponent<CharmSlot>();
         if (charmSlot && charmSlot != p_keep && charmSlot.selectToggle.isOn) {
            charmSlot.selectToggle.isOn = false;
         }
      }
   }

   /// <summary>
   /// Hidden charms show only the condition that reveals them; bought charms offer an upgrade
   /// until their level passes their number of upgrades.
   /// </summary>
   private void showSelectedCharm(GDECharmData p_charmData) {
      m_selectedCharm = p_charmData;
      m_selectedCharmContainer.SetActive(p_charmData != null);

      if (p_charmData == null) {
         return;
      }

      PlayerData playerData = m_dataController.playerData;
      CharmState charmState = playerData.charmData.getCharmState(p_charmData.Key);

      m_selectedCharmIcon.sprite = Utils.ToSprite(p_charmData.icon);
      m_selectedCharmIcon.color = charmState.hidden ? Color.black : Color.white;

      if (charmState.hidden) {
         m_selectedCharmName.text = "???";
         m_selectedCharmDescription.text = charmState.hiddenDescription;
      } else {
         m_selectedCharmName.text = p_charmData.name.ToUpper();
         m_selectedCharmDescription.text = CharmUtils.ToDescription(p_charmData, charmState);
      }

      m_selectedCharmLevel.text = string.Format("LV {0}", charmState.level);
      m_selectedCharmCp.text = string.Format("{0} CP", p_charmData.cp);

      bool canBuy = !charmState.purchased && !charmState.hidden;
      bool canUpgrade = charmState.purchased && charmState.level <= charmState.upgrades;

      m_buyButton.gameObject.SetActive(canBuy);
      m_buyPrice.text = p_charmData.price.ToString("N0");
      m_buyPrice.color = playerData.souls >= p_charmData.price ? Color.white : ColorUtils.ToColor(GameSettings.NOT_ENOUGH_CURRENCY_COLOR);

      m_upgradeButton.gameObject.SetActive(canUpgrade);
      m_upgradePrice.text = charmState.getUpgradePrice().ToString("N0");
      m_upgradePrice.color = playerData.ectoplasm >= charmState.getUpgradePrice() ? Color.white : ColorUtils.ToColor(GameSettings.NOT_ENOUGH_CURRENCY_COLOR);

      m_maxedOutContainer.SetActive(charmState.purchased && !canUpgrade);
   }

   private void OnEquipAction(bool p_isOn, GDEFlashlightData p_flashlightData, FlashlightState p_flashlightState) {
      if (p_isOn) {
         openMenu(p_flashlightState);
      } else if (m_charmMenuActive) {
         closeMenu();
      }
   }

   private void OnSelectCharm(CharmSlot p_slot, bool p_isOn) {
      if (!p_isOn) {
         return;
      }

      deselectSlots(p_slot);

      // Looking at a charm clears its new badge.
      CharmState charmState = p_slot.charmState;
      if (charmState != null && charmState.isNew) {
         charmState.isNew = false;
      }

      showSelectedCharm(p_slot.charmData);
      AudioController.Play("UI-ClickDrop");
   }

   /// <summary>
   /// A charm dragged out of an equipped slot is removed from the flashlight's list; the later
   /// charms move up one slot, so the list stays without gaps.
   /// </summary>
   private void OnUnequipCharm(DraggableCharm p_draggableCharm) {
      FlashlightState flashlightState = m_equippedCharmContainer.flashlightState;
      int index = p_draggableCharm.m_charmSlot.transform.GetSiblingIndex();

      if (flashlightState == null || index >= flashlightState.charms.Count) {
         return;
      }

      flashlightState.charms.RemoveAt(index);

      m_equippedCharmContainer.refresh();
      if (m_charmMenuActive) {
         refreshCharmPages(flashlightState);
      }

      MainMenuHud mainMenuHud = m_flashlightScreen.mainMenuHud;
      if (mainMenuHud) {
         mainMenuHud.refresh();
      }

      m_dataController.save();
   }

   private void OnNextPage() {
      m_currentPage++;
      refreshCharmPages(m_flashlightState);
      AudioController.Play("UI-ClickDrop");
   }

   private void OnPreviousPage() {
      m_currentPage--;
      refreshCharmPages(m_flashlightState);
      AudioController.Play("UI-ClickDrop");
   }

   /// <summary>
   /// Charms are bought with souls; without enough souls the store opens instead.
   /// </summary>
   private void OnBuyPressed() {
      if (m_selectedCharm == null) {
         return;
      }

      PlayerData playerData = m_dataController.playerData;
      CharmState charmState = playerData.charmData.getCharmState(m_selectedCharm.Key);

      if (charmState.purchased || charmState.hidden) {
         return;
      }

      if (playerData.souls >= m_selectedCharm.price) {
         m_economyController.purchaseUsingSouls(m_selectedCharm.price, GameSettings.CHARM_ITEM_TYPE, m_selectedCharm.Key);
         charmState.purchased = true;
         charmState.isNew = false;

         m_dailyChallengeController.OnPurchaseCharm();
         m_achievementsController.OnPurchaseCharm(m_selectedCharm);

         // Saved after the challenge and achievement updates so all of them persist together.
         m_dataController.save();

         refreshCharmPages(m_flashlightState);
         AudioController.Play("UI-ClaimReward");
      } else {
         m_flashlightScreen.OnStorePressed();
      }
   }

   /// <summary>
   /// Upgrades cost ectoplasm; without enough, the currency conversion popup asks for the
   /// shortfall, as the flashlight upgrade does.
   /// </summary>
   private void OnUpgradePressed() {
      if (m_selectedCharm == null) {
         return;
      }

      PlayerData playerData = m_dataController.playerData;
      CharmState charmState = playerData.charmData.getCharmState(m_selectedCharm.Key);

      if (!charmState.purchased || charmState.level > charmState.upgrades) {
         return;
      }

      int price = charmState.getUpgradePrice();

      if (playerData.ectoplasm >= price) {
         m_economyController.purchaseUsingEctoplasm(price, GameSettings.CHARM_UPGRADE_ITEM_TYPE, m_selectedCharm.Key);
         charmState.level++;

         m_dailyChallengeController.OnUpgradeCharm();
         m_achievementsController.OnUpgradedCharm(m_selectedCharm);

         m_dataController.save();

         // The level changes the charm's heart modifiers, so the equipped slots and the hud are
         // refreshed as well.
         m_equippedCharmContainer.refresh();
         refreshCharmPages(m_flashlightState);

         MainMenuHud mainMenuHud = m_flashlightScreen.mainMenuHud;
         if (mainMenuHud) {
            mainMenuHud.refresh();
         }
         AudioController.Play("UI-ClaimReward");
      } else {
         CurrencyConversionPopup currencyConversionPopup = m_viewController.open<CurrencyConversionPopup>(ViewDefinition.CURRENCY_CONVERSION_POPUP);
         currencyConversionPopup.setEctoplasmNeeded(price - playerData.ectoplasm);
      }
   }
}
