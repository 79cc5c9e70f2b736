/*
 * Builds a swipeable page for each active flashlight data entry, sorted by unlock level, and hands
 * every page the screen's shared widgets so the pages reuse one set of buttons, labels and TV
 * preview. open() runs the login-bonus, launch-sale and store-rating checks, resets page tracking,
 * destroys the old pages and starts waitToCreateTabs. That coroutine builds the pages and tabs,
 * restores the saved page, adds button listeners and sets m_initialized so Update can begin.
 * Update then polls the tab view for page changes, handles the back button and counts down the
 * sale sticker. Button handlers either raise the public events for game modes, store, back, share
 * and settings, or spend souls or ectoplasm to buy and upgrade flashlights and then save. The TV
 * player is disabled while a popup is open and re-enabled half a second after the popup closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EasyMobile;
using GameDataEditor;
using MaterialUI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Toggle = UnityEngine.UI.Toggle;
using Object = UnityEngine.Object;

public class FlashlightScreen : ZennoMexView
{
    /// <summary>
    /// Each event starts with an empty delegate, so the handlers can invoke it without a null check
    /// even when nothing has subscribed.
    /// </summary>
    public event Action playPressedAction = delegate { };
    public event Action bossRushAction = delegate { };
    public event Action singleRoomAction = delegate { };
    public event Action singleBossAction = delegate { };
    public event Action storePressedAction = delegate { };
    public event Action purchaseFlashlightAction = delegate { };
    public event Action backPressedAction = delegate { };
    public event Action sharePressedAction = delegate { };
    public event Action settingsPressedAction = delegate { };

    /// <summary>
    /// Null until Update's first page-change block runs after the tabs are built, so refresh() and
    /// the purchase and upgrade handlers depend on that block having run.
    /// </summary>
    public FlashlightPage currentFlashlight
    {
        get { return m_currentFlashlight; }
    }

    public MainMenuHud mainMenuHud
    {
        get { return m_mainMenuHud; }
    }

    /// <summary>
    /// When false, waitToCreateTabs hides both game-mode cycle arrows, so the current mode cannot
    /// be changed from this screen.
    /// </summary>
    public bool m_allowMultipleModes = false;
    
    [SerializeField]
    private TabView m_tabView;

    [SerializeField]
    protected FlashlightPageTabs m_flashlightTabs;
    
    [SerializeField]
    protected RectTransform m_flashlightPagePrefab;

    [SerializeField]
    protected Button m_storeButton;

    [SerializeField]
    protected Button m_dailyChallengesButton;

    [SerializeField]
    protected Button m_settingsButton;

    [SerializeField]
    protected Button m_shareButton;

    [SerializeField]
    protected Button m_nextButton;

    [SerializeField]
    protected Button m_previousButton;

    [SerializeField]
    protected CharmMenu m_charmMenu;

    public TutorialContainer m_tutorialContainer;

    [Header("Sale Promo")]

    public UnityEngine.UI.Button m_promoButton;
    public RectTransform m_promoContainer;
    public TextMeshProUGUI m_promoTimeLeft;

    [Header("Flashlight Page Components")]

    public TextMeshProUGUI m_flashlightCost;
    public TextMeshProUGUI m_upgradePrice;
    public TextMeshProUGUI m_flashlightInfoFlavorText;
    public TextMeshProUGUI m_flashlightUpgradeHeader;
    public Toggle m_infoToggle;
    public FlashlightInfoWindow m_flashlightInfoWindow;

    public GameObject m_lockedContainer;

    public UnityEngine.UI.Button m_flashlightPreviewExitButton;
    public UnityEngine.UI.Button m_flashlightUpgradeActivateButton;
    public UnityEngine.UI.Button m_flashlightUpgradeConfirmButton;
    public UnityEngine.UI.Button m_flashlightPurchaseButton;

    public GameObject m_maxedOutContainer;
    public GameObject m_flashlightTvContainer;
    public FlashlightTv m_flashlightTv;
    public GameObject m_flashlightTvBackground;
    public GameObject m_upgradeFlashlightTvBackground;
    public FlashlightSign m_flashlightSign;

    public EquipCharmSlotContainer m_charmContainer;
    public GameObject m_lockedFlashlightConditionContainer;
    public TextMeshProUGUI m_lockedFlashlightConditionLabel;
    public GameObject m_purchasePendingContainer;

    public Button m_playButton;
    public Button m_bossRushButton;
    public Button m_singleRoomButton;
    public Button m_singleBossButton;
    public Button m_cycleGameModeRight;
    public Button m_cycleGameModeLeft;
    public Button m_buyButton;
    
    public DailyChallengeButton m_dailyChallengeButton;

    /// <summary>
    /// Reassigned on every open() from the view controller, and refreshed by Update whenever the
    /// visible page changes.
    /// </summary>
    private MainMenuHud m_mainMenuHud;

    /// <summary>
    /// Gates Update. It is false from open() until waitToCreateTabs finishes, and it is cleared
    /// again just before the back event is raised.
    /// </summary>
    private bool m_initialized = false;
    /// <summary>
    /// Kept so the next open() can rewind and kill the bounce loop before it starts a new one.
    /// </summary>
    private Tweener m_flashlightSignTween;

    /// <summary>
    /// Held so TurnOnTvCamera can unsubscribe itself from the popup that invoked it.
    /// </summary>
    private DailyChallengesPopup m_dailyChallengesPopup;
    private CurrencyConversionPopup m_currencyConversionPopup;

    /// <summary>
    /// The page index Update last handled. It is -1 right after open().
    /// </summary>
    private int m_currentPage;
    private FlashlightPage m_currentFlashlight;
    /// <summary>
    /// Assigned in waitToCreateTabs. Update and the upgrade confirm handler read it, so both need
    /// the coroutine to have run first.
    /// </summary>
    private PlayerData m_playerData;

    public override void open()
    {
        // Pulls the screen's top edge down by 20 units when the m_iPhoneX flag is set.
        if(m_iPhoneX){
            RectTransform screenRect = transform as RectTransform;
            screenRect.offsetMax = new Vector2(screenRect.offsetMax.x, -20);
        }
		
        // On the first open the view is initialized with the application controller singleton.
        // Later opens reuse the existing controller.
        if (m_controller == null)
        {
            initialize(ApplicationController.Instance);
        }

        // Login bonus and launch sale only run once the charm tutorial is finished. If the login
        // bonus popup opens, the sale logic is skipped for this open.
        if (m_dataController.playerData.tutorialData.tutorialCharmFinished)
        {
            LoginBonusController loginBonusController = m_controller.getController<LoginBonusController>();
            loginBonusController.checkForLoginRewards();
            if (loginBonusController.showLoginRewards)
            {
                m_viewController.open<LoginBonusPopup>(ViewDefinition.LOGIN_BONUS_POPUP);
            }
            else
            {
                LaunchSaleData launchPromoData = m_dataController.playerData.launchSaleData;
                // timeLeft holds an end time in ticks, not a duration. Once DateTime.Now passes
                // it, disabled is set, and nothing here clears it again.
                if(launchPromoData.timeLeft - DateTime.Now.Ticks <= 0){
                    launchPromoData.disabled = true;
                }
                
                // Every fourth qualifying open shows the sale popup. With disableCount 0 the popup
                // is shown and the count is set to 3. The next three opens step it down 3→2→1→0
                // and show nothing, and the fifth open shows the popup again.
                if(m_dataController.playerData.totalRunsCompleted >= 4 && !launchPromoData.purchased && !launchPromoData.disabled){
                    if(launchPromoData.disableCount > 0){
                        launchPromoData.disableCount--;
                    }
                    else{
                        launchPromoData.disableCount = 3;
                         // Hides the sticker, then opens the popup one second later. Closing the
                         // popup runs OnClosePromotionPopup, which brings the sticker back if the
                         // sale is still live.
                         DOVirtual.DelayedCall(1.0f, delegate()
                        {
                            hidePromoSticker();
                            SalePromotion launchPromo = m_viewController.open<SalePromotion>(ViewDefinition.SALE_PROMOTION);
                            launchPromo.closeAction += OnClosePromotionPopup;
                        });
                    }
                }
                else if(!launchPromoData.disabled){
                    showPromoSticker();
                }
                else{
                    m_promoContainer.gameObject.SetActive(false);
                }
            }
        }

        // Asks for a store rating once ten runs are completed, but only when Easy Mobile's
        // StoreReview reports that a request is allowed.
        if (m_dataController.playerData.totalRunsCompleted >= 10 && StoreReview.CanRequestRating())
        {
            StoreReview.RequestRating();
        }
        
        m_dailyChallengeButton.initialize();
        m_flashlightInfoWindow.initialize();

        // Update waits until the new tabs are built. -1 never matches a real page, which forces
        // Update to run its page-change block once after they are.
        m_initialized = false;
        m_currentPage = -1;
        // An endless yoyo loop, two units up and back each second, starts on every open(); the
        // last open's loop is first rewound to the sign's resting spot and killed.
        if (m_flashlightSignTween != null && m_flashlightSignTween.IsActive())
        {
            m_flashlightSignTween.Rewind();
            m_flashlightSignTween.Kill();
        }
        // Because the previous loop was rewound before being killed, the anchoredPosition read
        // here is the sign's resting spot and not a point partway through a bounce.
        m_flashlightSignTween = m_flashlightSign.GetComponent<RectTransform>().DOAnchorPos(m_flashlightSign.GetComponent<RectTransform>().anchoredPosition + Vector2.up * 2.0f, 1.0f).SetLoops(-1, LoopType.Yoyo);
        m_flashlightTabs.init();

        m_charmMenu.initialize();

        m_flashlightTv.initialize();

        m_mainMenuHud = m_viewController.open<MainMenuHud>(ViewDefinition.MAIN_MENU_HUD);

        // The TV preview stays hidden until the info toggle or the upgrade button turns it on.
        m_flashlightTvContainer.SetActive(false);

        // Destroy only takes effect at the end of the frame, so the old pages are still children
        // here. The rebuild waits for end of frame in waitToCreateTabs before adding new ones.
        for(int i = m_tabView.pagesContainer.childCount - 1; i > -1; i--)
        {
            Destroy(m_tabView.pagesContainer.GetChild(i).gameObject);
        }

        StartCoroutine(waitToCreateTabs());
    }

    /// <summary>
    /// Builds the pages and tabs one frame after open(), then finishes setup. Listeners and Update
    /// only become active after this coroutine completes.
    /// </summary>
    private IEnumerator waitToCreateTabs()
    {
        yield return new WaitForEndOfFrame();
        List<GDEFlashlightData> flashlights = GDEDataManager.GetAllItems<GDEFlashlightData>();
        // OrderBy is a stable sort, so flashlights with the same unlock level keep the order
        // GetAllItems returned.
        flashlights = flashlights.OrderBy(x => PlayerUtils.getFlashlightUnlockLevel(x.Key)).ToList();

        for (int i = 0; i < flashlights.Count; i++)
        {
            // Inactive entries get neither a page nor a tab. Page index i therefore means the i-th
            // active flashlight in sorted order, not the i-th data item.
            if(flashlights[i].active){
                RectTransform page = Instantiate(m_flashlightPagePrefab);
                page.SetParent(m_tabView.pagesContainer, false);
                page.anchoredPosition = Vector2.zero;
                page.localPosition = Vector3.zero;
                FlashlightPage flashlightPage = page.GetComponent<FlashlightPage>();
                // initialize() runs before the shared widgets are assigned, and setFlashlight runs
                // only after every widget reference is in place.
                flashlightPage.initialize();
                flashlightPage.m_flashlightScreen = this;
                flashlightPage.m_flashlightCost = m_flashlightCost;
                flashlightPage.m_upgradeContainer = m_flashlightUpgradeActivateButton;
                flashlightPage.m_upgradeConfirmContainer = m_flashlightUpgradeConfirmButton;
                flashlightPage.m_purchaseContainer = m_flashlightPurchaseButton;
                flashlightPage.m_lockedContainer = m_lockedContainer;
                flashlightPage.m_maxedOutContainer = m_maxedOutContainer;
                flashlightPage.m_flashlightTvContainer = m_flashlightTvContainer;
                flashlightPage.m_flashlightTv = m_flashlightTv;
                flashlightPage.m_upgradeFlashlightTvBackground = m_upgradeFlashlightTvBackground;
                flashlightPage.m_flashlightSign = m_flashlightSign;
                flashlightPage.m_charmContainer = m_charmContainer;
                flashlightPage.m_lockedFlashlightConditionContainer = m_lockedFlashlightConditionContainer;
                flashlightPage.m_lockedFlashlightConditionLabel = m_lockedFlashlightConditionLabel;
                flashlightPage.m_purchasePendingContainer = m_purchasePendingContainer;
                flashlightPage.m_playButton = m_playButton;
                flashlightPage.m_bossRushButton = m_bossRushButton;
                flashlightPage.m_singleRoomButton = m_singleRoomButton;
                flashlightPage.m_singleBossButton = m_singleBossButton;
                flashlightPage.m_cycleGameModeLeft = m_cycleGameModeLeft;
                flashlightPage.m_cycleGameModeRight = m_cycleGameModeRight;
                flashlightPage.m_buyButton = m_buyButton;
                flashlightPage.setFlashlight(flashlights[i]);

                // Tabs are created in the same loop as the pages, so tab i matches page i.
                // Update's selectTab(m_currentPage) relies on that match.
                m_flashlightTabs.createTab(flashlights[i].Key);
            }
        }

        // One more frame boundary passes before the tab view is reset and the saved page is
        // selected.
        yield return new WaitForEndOfFrame();

        m_tabView.resetTabs();

        m_playerData = m_controller.getController<DataController>().playerData;

        // Restores the page saved by Update on the previous visit, so the player returns to the
        // flashlight they last viewed.
        m_tabView.SetPage(m_playerData.flashlightScreenData.currentPage, false);

        // Listeners are added here and not in open(), so the buttons do nothing until the pages
        // exist. close() removes them again.
        addListeners();

        // From the next Update on, m_currentPage (-1) differs from the tab view's page, so the
        // selected page is set up once.
        m_initialized = true;

        // The same tutorial flag also gates the login bonus, the sale checks and back-button
        // handling.
        if (!m_playerData.tutorialData.tutorialCharmFinished)
        {
            m_tutorialContainer.initialize();
            m_tutorialContainer.startTutorial();
        }

        if (!m_allowMultipleModes)
        {
            m_cycleGameModeLeft.gameObject.SetActive(false);
            m_cycleGameModeRight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Removes exactly the listeners addListeners registered, so the next open() does not stack
    /// duplicate handlers.
    /// </summary>
    public override void close()
    {
        removeListeners();
    }

    /// <summary>
    /// Runs only after setup. Each frame it handles page changes, back-button presses and the sale
    /// countdown, in that order.
    /// </summary>
    private void Update()
    {
        if (!m_initialized)
            return;
        
        // Page changes are found by polling the tab view, so swipes, tab taps and the arrow
        // buttons all end up in this one block.
        if (m_currentPage != m_tabView.currentPage)
        {
            m_currentPage = m_tabView.currentPage;
            TabPage page = m_tabView.pages[m_currentPage];
            FlashlightPage flashlightPage = page.GetComponent<FlashlightPage>();
            flashlightPage.OnTabSelected();
            m_flashlightTabs.selectTab(m_currentPage);
            m_currentFlashlight = flashlightPage;
            // Stores the selection in player data so the next open() can restore it. No save is
            // made here.
            m_playerData.currentFlashlight = m_currentFlashlight.getFlashlightKey();
            m_playerData.flashlightScreenData.currentPage = m_currentPage;
            m_mainMenuHud.refresh();
            refreshArrowButtons(m_currentPage);
            AudioController.Play("CycleFlashlights");
        }

        // checks to see if the back button has been pressed 
        if (backButtonPressed && m_dataController.playerData.tutorialData.tutorialCharmFinished)
        {
            // The back button is ignored while the settings screen or the daily challenges popup
            // can be found. The == false test uses Unity's object truthiness, which is true for
            // null and for destroyed objects.
            SettingsScreen settingsScreen = m_viewController.getView<SettingsScreen>(ViewDefinition.SETTINGS);

            if (settingsScreen == false)
            {
                DailyChallengesPopup dailyChallengesPopup = m_viewController.getView<DailyChallengesPopup>(ViewDefinition.DAILY_CHALLENGE_POPUP);
                
                if(dailyChallengesPopup == false)
                {
                    // If the equipped-charm menu is open, back only closes it by switching its
                    // toggle off. Otherwise back leaves the screen.
                    if (m_charmMenu.m_equippedCharmContainer.charmMenuOpen)
                    {
                        m_charmMenu.m_equippedCharmContainer.m_equipToggle.isOn = false;
                    }
                    else
                    {
                        // Clearing the flag stops Update entirely, so the back event is raised
                        // only once until the next open() rebuilds the screen.
                        m_initialized = false;
                        OnBackPressed();
                    }
                }
            }
        }

        // The countdown only runs while the sticker is interactable, which showPromoSticker and
        // hidePromoSticker switch.
        if(m_promoButton.interactable){
            LaunchSaleData launchPromoData = m_dataController.playerData.launchSaleData;

            if(!launchPromoData.purchased && !launchPromoData.disabled){
                long timeLeft = launchPromoData.timeLeft - DateTime.Now.Ticks;
                if(timeLeft > 0){
                    TimeSpan timeLeftSpan = new TimeSpan(timeLeft);
                    // TotalHours folds whole days into the hour field. For example, 90,061 seconds
                    // left gives 25.01 hours, so the text reads "25:01:01" rather than "01:01:01".
                    m_promoTimeLeft.text = string.Format("{0}:{1}:{2}", ((int)timeLeftSpan.TotalHours).ToString("D2"), timeLeftSpan.Minutes.ToString("D2"), timeLeftSpan.Seconds.ToString("D2"));
                }
                else{
                    // On expiry the sale is disabled and its popup is closed. On the next frame
                    // the else branch below hides the sticker button.
                    launchPromoData.disabled = true;
                    m_viewController.close(ViewDefinition.SALE_PROMOTION);
                }
            }
            else if(m_promoButton.isActive()){
                m_promoButton.setActive(false);
            }
        }
    }

    /// <summary>
    /// Must stay in step with removeListeners. A handler added here but not removed there would
    /// fire once more after every reopen, because this runs on each open.
    /// </summary>
    private void addListeners()
    {
        m_playButton.onClick.AddListener(OnPlayPressed);
        m_bossRushButton.onClick.AddListener(OnBossRushPressed);
        m_singleRoomButton.onClick.AddListener(OnSingleRoomPressed);
        m_singleBossButton.onClick.AddListener(OnSingleBossPressed);
        m_cycleGameModeRight.onClick.AddListener(OnCycleGameModeRight);
        m_cycleGameModeLeft.onClick.AddListener(OnCycleGameModeLeft);
        m_storeButton.onClick.AddListener(OnStorePressed);
        m_dailyChallengesButton.onClick.AddListener(OnDailyChallengesButton);
        m_settingsButton.onClick.AddListener(OnSettingsPressed);
        m_shareButton.onClick.AddListener(OnSharePressed);
        m_nextButton.onClick.AddListener(OnNextButton);
        m_previousButton.onClick.AddListener(OnPreviousButton);

        m_promoButton.onClick.AddListener(OnPromoSticker);

        m_infoToggle.onValueChanged.AddListener(OnFlashlightInfo);
        m_flashlightPreviewExitButton.onClick.AddListener(OnFlashlightPreviewExit);
        m_flashlightUpgradeActivateButton.onClick.AddListener(OnFlashlightUpgradeActivatePressed);
        m_flashlightUpgradeConfirmButton.onClick.AddListener(OnFlashlightUpgradeConfirmPressed);
        m_flashlightPurchaseButton.onClick.AddListener(OnPurchaseFlashlightPressed);
    }

    private void removeListeners()
    {
        m_playButton.onClick.RemoveListener(OnPlayPressed);
        m_bossRushButton.onClick.RemoveListener(OnBossRushPressed);
        m_singleRoomButton.onClick.RemoveListener(OnSingleRoomPressed);
        m_singleBossButton.onClick.RemoveListener(OnSingleBossPressed);
        m_cycleGameModeRight.onClick.RemoveListener(OnCycleGameModeRight);
        m_cycleGameModeLeft.onClick.RemoveListener(OnCycleGameModeLeft);
        m_storeButton.onClick.RemoveListener(OnStorePressed);
        m_dailyChallengesButton.onClick.RemoveListener(OnDailyChallengesButton);
        m_settingsButton.onClick.RemoveListener(OnSettingsPressed);
        m_shareButton.onClick.RemoveListener(OnSharePressed);
        m_nextButton.onClick.RemoveListener(OnNextButton);
        m_previousButton.onClick.RemoveListener(OnPreviousButton);

        m_promoButton.onClick.RemoveListener(OnPromoSticker);

        m_infoToggle.onValueChanged.RemoveListener(OnFlashlightInfo);
        m_flashlightPreviewExitButton.onClick.RemoveListener(OnFlashlightPreviewExit);
        m_flashlightUpgradeActivateButton.onClick.RemoveListener(OnFlashlightUpgradeActivatePressed);
        m_flashlightUpgradeConfirmButton.onClick.RemoveListener(OnFlashlightUpgradeConfirmPressed);
        m_flashlightPurchaseButton.onClick.RemoveListener(OnPurchaseFlashlightPressed);
    }

    /// <summary>
    /// Modes run 0 to 3: play, boss rush, single room, single boss. There is no clamp here; the
    /// right arrow hides once the mode reaches 3, which keeps it in range. For example, going from
    /// 2 to 3 hides the right arrow, shows the left one and leaves only the single boss button
    /// visible.
    /// </summary>
    private void OnCycleGameModeRight()
    {
        m_dataController.playerData.flashlightScreenData.currentGameMode++;
        m_cycleGameModeRight.gameObject.SetActive(m_dataController.playerData.flashlightScreenData.currentGameMode < 3);
        m_cycleGameModeLeft.gameObject.SetActive(m_dataController.playerData.flashlightScreenData.currentGameMode > 0);

        m_playButton.gameObject.SetActive(false);
        m_bossRushButton.gameObject.SetActive(false);
        m_singleBossButton.gameObject.SetActive(false);
        m_singleRoomButton.gameObject.SetActive(false);

        if (m_dataController.playerData.flashlightScreenData.currentGameMode == 0)
        {
            m_playButton.gameObject.SetActive(true);
        }
        else if (m_dataController.playerData.flashlightScreenData.currentGameMode == 1)
        {
            m_bossRushButton.gameObject.SetActive(true);
        }
        else if (m_dataController.playerData.flashlightScreenData.currentGameMode == 2)
        {
            m_singleRoomButton.gameObject.SetActive(true);
        }
        else if (m_dataController.playerData.flashlightScreenData.currentGameMode == 3)
        {
            m_singleBossButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Mirrors the right arrow. Going from 1 to 0 hides the left arrow and shows only the play
    /// button, while the lower-bound arrow hiding keeps the mode from going below 0.
    /// </summary>
    private void OnCycleGameModeLeft()
    {
        m_dataController.playerData.flashlightScreenData.currentGameMode--;
        m_cycleGameModeRight.gameObject.SetActive(m_dataController.playerData.flashlightScreenData.currentGameMode < 3);
        m_cycleGameModeLeft.gameObject.SetActive(m_dataController.playerData.flashlightScreenData.currentGameMode > 0);

        m_playButton.gameObject.SetActive(false);
        m_bossRushButton.gameObject.SetActive(false);
        m_singleBossButton.gameObject.SetActive(false);
        m_singleRoomButton.gameObject.SetActive(false);

        if (m_dataController.playerData.flashlightScreenData.currentGameMode == 0)
        {
            m_playButton.gameObject.SetActive(true);
        }
        else if (m_dataController.playerData.flashlightScreenData.currentGameMode == 1)
        {
            m_bossRushButton.gameObject.SetActive(true);
        }
        else if (m_dataController.playerData.flashlightScreenData.currentGameMode == 2)
        {
            m_singleRoomButton.gameObject.SetActive(true);
        }
        else if (m_dataController.playerData.flashlightScreenData.currentGameMode == 3)
        {
            m_singleBossButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// While the equipped charms are overloaded, the press only shakes the charm container and no
    /// mode starts. Otherwise the TV player is disabled before the event is raised.
    /// </summary>
    private void OnPlayPressed()
    {
        if (m_charmMenu.m_equippedCharmContainer.charmsOverloaded)
        {
            m_charmMenu.m_equippedCharmContainer.doPunchPosition();
        }
        else
        {
            m_flashlightTv.setPlayerEnabled(false);
            playPressedAction();
        }
    }

    /// <summary>
    /// Same overload guard as the play button, but raises bossRushAction.
    /// </summary>
    private void OnBossRushPressed()
    {
        if (m_charmMenu.m_equippedCharmContainer.charmsOverloaded)
        {
            m_charmMenu.m_equippedCharmContainer.doPunchPosition();
        }
        else
        {
            m_flashlightTv.setPlayerEnabled(false);
            bossRushAction();
        }
    }

    /// <summary>
    /// Same overload guard, raising singleRoomAction.
    /// </summary>
    private void OnSingleRoomPressed()
    {
        if (m_charmMenu.m_equippedCharmContainer.charmsOverloaded)
        {
            m_charmMenu.m_equippedCharmContainer.doPunchPosition();
        }
        else
        {
            m_flashlightTv.setPlayerEnabled(false);
            singleRoomAction();
        }
    }

    /// <summary>
    /// Same overload guard, raising singleBossAction.
    /// </summary>
    private void OnSingleBossPressed()
    {
        if (m_charmMenu.m_equippedCharmContainer.charmsOverloaded)
        {
            m_charmMenu.m_equippedCharmContainer.doPunchPosition();
        }
        else
        {
            m_flashlightTv.setPlayerEnabled(false);
            singleBossAction();
        }
    }

    /// <summary>
    /// Takes the page index as an argument so the arrow handlers can pass the target page before
    /// Update catches up. With 5 pages, page 4 hides next and page 0 hides previous, and a single
    /// page hides both.
    /// </summary>
    private void refreshArrowButtons(int currentPage)
    {
        if(currentPage >= m_tabView.pages.Length - 1){
            m_nextButton.gameObject.SetActive(false);
        }
        else{
            m_nextButton.gameObject.SetActive(true);
        }

        if(currentPage <= 0){
            m_previousButton.gameObject.SetActive(false);
        }
        else{
            m_previousButton.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Calls refresh() first, which needs m_currentFlashlight to be set, so this must not run
    /// before Update has selected a page. It is also the fallback when a purchase lacks souls.
    /// </summary>
    public void OnStorePressed()
    {
        refresh();

        storePressedAction();
    }

    /// <summary>
    /// Only reached from Update's back-button handling, after m_initialized has been cleared.
    /// </summary>
    private void OnBackPressed()
    {
        backPressedAction();
    }

    private void OnSharePressed()
    {
        sharePressedAction();
    }

    private void OnSettingsPressed()
    {
        refresh();
        
        settingsPressedAction();
    }

    /// <summary>
    /// Relies on Update's m_currentPage. The next arrow is hidden on the last page, so +1 stays in
    /// range when pressed from the UI.
    /// </summary>
    private void OnNextButton()
    {
        m_tabView.SetPage(m_currentPage+1, true);
        refreshArrowButtons(m_currentPage+1);
    }

    /// <summary>
    /// The previous arrow is hidden on page 0, so -1 does not go below zero when pressed from the
    /// UI.
    /// </summary>
    private void OnPreviousButton()
    {
        m_tabView.SetPage(m_currentPage-1, true);
        refreshArrowButtons(m_currentPage-1);
    }

    /// <summary>
    /// Setting the toggle to false fires onValueChanged when it was on, which runs
    /// OnFlashlightInfo(false) and hides the info window.
    /// </summary>
    public void refresh()
    {
        m_infoToggle.isOn = false;
        m_flashlightPreviewExitButton.gameObject.SetActive(false);
        m_flashlightTvContainer.SetActive(false);
        m_currentFlashlight.refresh();
    }

    /// <summary>
    /// Buys the flashlight shown on the current page with souls. When the cost exceeds the balance,
    /// for example cost 500 with 300 souls, it falls through to the store path instead.
    /// </summary>
    private void OnPurchaseFlashlightPressed()
    {
        DataController dataController = m_controller.getController<DataController>();
        PlayerData playerData = dataController.playerData;
        GDEFlashlightData flashlight = m_currentFlashlight.flashlightData;

        if (flashlight.cost <= playerData.souls)
        {
            m_economyController.purchaseUsingSouls(flashlight.cost, GameSettings.FLASHLIGHT_ITEM_TYPE, flashlight.Key);

            FlashlightState flashlightState = playerData.getFlashlightState(flashlight.Key);
            // The purchased flag is set on the player-data state for this key, and the page's
            // OnTabSelected is run again so it shows the owned state.
            flashlightState.purchased = true;
                
            TabPage page = m_tabView.pages[m_currentPage];
            FlashlightPage flashlightPage = page.GetComponent<FlashlightPage>();
            flashlightPage.OnTabSelected();

            m_dailyChallengeController.OnPurchaseFlashlight();
            m_achievementsController.OnPurchaseFlashlight(flashlight);

            // Challenges and achievements are notified before the save, so their updates are
            // written in the same save.
            m_dataController.save();
        }
        else
        {
            OnStorePressed();
        }
    }

    /// <summary>
    /// When on, shows the TV at the current level with the info background. When off, hides the TV
    /// and the info window. In either case, the upgrade button turns on while the flashlight is
    /// unlocked and level ≤ upgrades (level 2 of 3 shows it); with level 4 of 3 it is left as it
    /// was.
    /// </summary>
    private void OnFlashlightInfo(bool p_isOn)
    {
        if (p_isOn)
        {
            m_flashlightPreviewExitButton.gameObject.SetActive(true);
            m_upgradeFlashlightTvBackground.SetActive(false);
            m_flashlightTvBackground.SetActive(true);
            m_flashlightTvContainer.SetActive(true);
            m_flashlightTv.setFlashlight(m_currentFlashlight.flashlightData, m_currentFlashlight.flashlightState.level);
            // For example, a flashlightType of "BEAM" gives "BEAM TYPE".
            m_flashlightInfoFlavorText.text = string.Format("{0} TYPE", m_currentFlashlight.flashlightData.flashlightType);
            m_flashlightInfoWindow.setInfo(m_currentFlashlight.flashlightState.id, m_currentFlashlight.flashlightState.level);
        }
        else
        {
            m_flashlightPreviewExitButton.gameObject.SetActive(false);
            m_flashlightTvContainer.SetActive(false);
            m_flashlightInfoWindow.hide();
        }
        
        if(!m_currentFlashlight.flashlightState.locked && m_currentFlashlight.flashlightState.level <= m_currentFlashlight.flashlightState.upgrades)
        {
            m_flashlightUpgradeActivateButton.gameObject.SetActive(true);
        }
        m_flashlightUpgradeConfirmButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Previews the next level without spending anything: the TV, the header and the info window
    /// show level+1. The activate button is swapped for the confirm button, and the price uses N0
    /// grouping, so 12500 shows as "12,500" in an English culture.
    /// </summary>
    private void OnFlashlightUpgradeActivatePressed()
    {
        m_flashlightPreviewExitButton.gameObject.SetActive(true);
        m_upgradeFlashlightTvBackground.SetActive(true);
        m_flashlightTvBackground.SetActive(false);
        m_flashlightTvContainer.SetActive(true);
        m_flashlightTv.setFlashlight(m_currentFlashlight.flashlightData, m_currentFlashlight.flashlightState.level + 1);
        m_flashlightUpgradeHeader.text = string.Format("LEVEL {0} UPGRADE", m_currentFlashlight.flashlightState.level + 1);
        m_upgradePrice.text = m_currentFlashlight.flashlightState.getUpgradePrice().ToString("N0");
        m_flashlightUpgradeActivateButton.gameObject.SetActive(false);
        m_flashlightUpgradeConfirmButton.gameObject.SetActive(true);
        m_flashlightInfoWindow.setUpgradeInfo(m_currentFlashlight.flashlightState.id, m_currentFlashlight.flashlightState.level + 1);
    }

    private void OnFlashlightUpgradeConfirmPressed()
    {
        // The price is read before level++, so the player pays for the level being bought.
        if (m_playerData.ectoplasm >= m_currentFlashlight.flashlightState.getUpgradePrice())
        {
            m_economyController.purchaseUsingEctoplasm(m_currentFlashlight.flashlightState.getUpgradePrice(), GameSettings.FLASHLIGHT_UPGRADE_ITEM_TYPE, m_currentFlashlight.flashlightData.Key);
            FlashlightState flashlightState = m_playerData.getFlashlightState(m_currentFlashlight.flashlightData.Key);
            flashlightState.level++;
            m_currentFlashlight.refresh();

            // If info was already on, the view switches back to info at the new level. Otherwise
            // setting the toggle fires OnFlashlightInfo(true), which shows the same view.
            if (m_infoToggle.isOn)
            {
                m_upgradeFlashlightTvBackground.SetActive(false);
                m_flashlightTvBackground.SetActive(true);
                m_flashlightInfoWindow.setInfo(m_currentFlashlight.flashlightState.id, m_currentFlashlight.flashlightState.level);
                
                if(m_currentFlashlight.flashlightState.level <= m_currentFlashlight.flashlightState.upgrades)
                {
                    m_flashlightUpgradeActivateButton.gameObject.SetActive(true);
                }
                m_flashlightUpgradeConfirmButton.gameObject.SetActive(false);
            }
            else
            {
                m_infoToggle.isOn = true;
            }

            m_dailyChallengeController.OnUpgradeFlashlight();
            m_achievementsController.OnUpgradedFlashlight(m_currentFlashlight.flashlightData);
            
            m_dataController.save();
        }
        else
        {
            // When ectoplasm falls short, the popup is told the exact gap, for example price 800
            // with 500 held gives 300. The TV player stays off until the popup closes.
            m_flashlightTv.setPlayerEnabled(false);
            m_currencyConversionPopup = m_viewController.open<CurrencyConversionPopup>(ViewDefinition.CURRENCY_CONVERSION_POPUP);
            m_currencyConversionPopup.setEctoplasmNeeded(m_currentFlashlight.flashlightState.getUpgradePrice() - m_playerData.ectoplasm);
            m_currencyConversionPopup.closeAction += TurnOnTvCamera;
        }
    }

    /// <summary>
    /// Disables the TV player while the popup is open. TurnOnTvCamera re-enables it after the popup
    /// closes.
    /// </summary>
    public void OnDailyChallengesButton()
    {
        m_flashlightTv.setPlayerEnabled(false);
        m_dailyChallengesPopup = m_viewController.open<DailyChallengesPopup>(ViewDefinition.DAILY_CHALLENGE_POPUP);
        m_dailyChallengesPopup.closeAction += TurnOnTvCamera;
    }

    private void OnFlashlightPreviewExit()
    {
        m_flashlightInfoWindow.hide();
        refresh();
    }

    /// <summary>
    /// Unsubscribes from both popups so handlers do not pile up on a reused popup. It then
    /// refreshes the challenge button and re-enables the TV player half a second later.
    /// </summary>
    private void TurnOnTvCamera()
    {
        if (m_currencyConversionPopup)
        {
            m_currencyConversionPopup.closeAction -= TurnOnTvCamera;
        }
        if (m_dailyChallengesPopup)
        {
            m_dailyChallengesPopup.closeAction -= TurnOnTvCamera;
        }
        m_dailyChallengeButton.initialize();
        StartCoroutine(turnTVOnAfterDelay(0.5f));
    }
    
    /// <summary>
    /// Brings the sticker back after the sale popup closes, but only while the sale is neither
    /// purchased nor disabled.
    /// </summary>
    private void OnClosePromotionPopup(){
        LaunchSaleData launchPromoData = m_dataController.playerData.launchSaleData;

        if(!launchPromoData.purchased && !launchPromoData.disabled){
            showPromoSticker();
        }
    }

    /// <summary>
    /// Each tap subscribes OnClosePromotionPopup to the popup instance that was opened.
    /// </summary>
    private void OnPromoSticker(){
        hidePromoSticker();
        SalePromotion launchPromo = m_viewController.open<SalePromotion>(ViewDefinition.SALE_PROMOTION);
        launchPromo.closeAction += OnClosePromotionPopup;
    }

    /// <summary>
    /// Snaps the sticker one width to the left, for example width 200 gives x = -200, then slides
    /// it to x = 0 over one second with an OutBack overshoot. Making it interactable starts
    /// Update's countdown.
    /// </summary>
    private void showPromoSticker(){
        m_promoButton.interactable = true;
        m_promoContainer.anchoredPosition = new Vector2(- m_promoContainer.sizeDelta.x, m_promoContainer.anchoredPosition.y);
        m_promoContainer.DOAnchorPosX(0, 1.0f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Disabling interaction stops Update's countdown at once, while the sticker slides out one
    /// width to the left with an InBack ease.
    /// </summary>
    private void hidePromoSticker(){
        m_promoButton.interactable = false;
        m_promoContainer.DOAnchorPosX(- m_promoContainer.sizeDelta.x, 1.0f).SetEase(Ease.InBack);
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a changed Time.timeScale stretches or shortens this
    /// delay.
    /// </summary>
    private IEnumerator turnTVOnAfterDelay(float p_delay)
    {
        yield return new WaitForSeconds(p_delay);
        m_flashlightTv.setPlayerEnabled(true);
    }
}
