/*
 * Shows the pause menu over a running game: the player's health, the equipped treasures, the
 * current flashlight and its charms, plus play, restart, settings, daily-challenge and exit
 * buttons. open fills each display from the game and player data, then runs an entrance animation
 * that attaches the button listeners after one second. close detaches them first and runs the exit
 * animation, and the base close happens only after that animation ends. Tapping a treasure, charm
 * or the flashlight moves a pulsing bracket onto that icon and shows its description in the info
 * label. The buttons raise the public events for other code to handle, and exit first asks for
 * confirmation in a popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class PauseScreen : ZennoMexView
{
    [SerializeField, Header("Header")]
    HeartContainer m_heartContainer = null;

    [SerializeField, Space, Header("Body")]
    TextMeshProUGUI m_infoLabel = null;

    [SerializeField]
    RectTransform m_treasureIconLayout = null;
    [SerializeField]
    RectTransform m_treasureSelectBracket = null;
    [SerializeField]
    RectTransform m_charmIconLayout = null;
    [SerializeField]
    RectTransform m_charmSelectBracket = null;

    public RectTransform m_header = null;

    [SerializeField, Space, Header("Flashlight")]
    Image m_flashlightIcon = null;
    public Button m_flashlightButton = null;

    [Space, Header("Transition")]
    public UIBackground m_background = null;
    public Image m_pauseHeader = null;
    public CanvasGroup m_bodyCanvasGroup = null;
    public RectTransform m_infoPanel = null;
    public RectTransform m_thoughtBubble = null;
    public RectTransform m_molliRect = null;
    public RectTransform m_rightButtonGroup = null;
    public RectTransform m_leftButtonGroup = null;

    [Header("Buttons"), Space]
    public Button m_headerPlayButton = null;
    public Button m_playButton = null;
    public Button m_restartButton = null;
    public Button m_settingsButton = null;
    public Button m_dailyChallengeButton = null;
    public DailyChallengeButton m_dailyChallengeButtonBehaviour = null;
    public Button m_exitButton = null;

    /// <summary>
    /// Each event starts with an empty delegate, so the button handlers can invoke it even when
    /// nothing has subscribed, without a null check.
    /// </summary>
    public event System.Action playAction = delegate { };
    public event System.Action settingsAction = delegate { };
    public event System.Action restartAction = delegate { };
    public event System.Action exitAction = delegate { };

    /// <summary>
    /// Both are set on each open by initFlashlightDisplay and read later by initCharmDisplay and
    /// OnFlashlightSelected.
    /// </summary>
    FlashlightState m_currentFlashlightState = null;
    GameDataEditor.GDEFlashlightData m_currentFlashlightData = null;

    /// <summary>
    /// Kept so that a later selection can stop the running endless pulse before it starts a new
    /// one.
    /// </summary>
    Tweener m_treasureBracketAnimation = null;
    Tweener m_charmBracketAnimation = null;

    public override void initialize(ApplicationController p_controller)
    {
        base.initialize(p_controller);

        m_dailyChallengeButtonBehaviour.initialize();
    }

    void openDailyChallenges()
    {
        m_viewController.open<DailyChallengesPopup>(ViewDefinition.DAILY_CHALLENGE_POPUP);
    }

    public override void open()
    {
        // On this device flag the header's top edge moves down 20 units and the info panel is
        // placed 20 units lower.
        if (m_iPhoneX)
        {
            m_header.offsetMax = new Vector2(m_header.offsetMax.x, -20);
            m_infoPanel.anchoredPosition = new Vector2(0, -20);
        }


        Player player = m_gameController.player;
        m_heartContainer.setHealth(player.health);

        m_effectsController.StopAllScreenEffects();

        // initFlashlightDisplay must run before initCharmDisplay, because the charm loop reads
        // m_currentFlashlightState, which is set there.
        initTreasureDisplay();
        initFlashlightDisplay();
        initCharmDisplay();

        m_infoLabel.text = GameSettings.PAUSE_MENU_HELP;

        transitionIn();
    }

    public override void close()
    {
        transitionOut();
    }

    /// <summary>
    /// Child i of the layout shows treasure i. The layout needs at least as many children as there
    /// are equipped treasures, or GetChild throws. Each open takes its selectAction handler off
    /// before adding it, so a display keeps one.
    /// </summary>
    void initTreasureDisplay()
    {
        GameState gameState = m_gameController.gameState;

        for (int i = 0; i < gameState.equipedTreasures.Count; i++)
        {
            Transform child = m_treasureIconLayout.GetChild(i);
            UITreasureDisplay display = child.GetComponent<UITreasureDisplay>();
            display.init(gameState.equipedTreasures[i]);
            display.selectAction -= OnTreasureSelected;
            display.selectAction += OnTreasureSelected;
        }

        m_treasureSelectBracket.gameObject.SetActive(false);
    }

    void initCharmDisplay()
    {
        // Charm i goes in child i + 1, so the layout needs at least charms.Count + 1 children. For
        // example, 2 charms fill children 1 and 2. The -=/+= pair leaves each view with a single
        // OnCharmSelected handler, however often the screen opens.
        for (int i = 0; i < m_currentFlashlightState.charms.Count; i++)
        {
            // The child at the first index will always be the empty charm.
            Transform child = m_charmIconLayout.GetChild(i + 1);
            CharmView charmView = child.GetComponent<CharmView>();
            charmView.initialize();
            charmView.setCharm(new GameDataEditor.GDECharmData(m_currentFlashlightState.charms[i]));
            charmView.selectedCharm -= OnCharmSelected;
            charmView.selectedCharm += OnCharmSelected;
            charmView.m_icon.enabled = true;
        }

        m_charmSelectBracket.gameObject.SetActive(false);
    }

    void initFlashlightDisplay()
    {
        GameState gameState = m_gameController.gameState;

        m_currentFlashlightData = new GameDataEditor.GDEFlashlightData(gameState.equipedFlashlight);
        m_currentFlashlightState = m_dataController.playerData.getFlashlightState(m_currentFlashlightData.Key);

        m_flashlightIcon.sprite = Utils.ToSprite(string.Format("{0}-icon", m_currentFlashlightData.spritePath));
        // Added on every open; removeListeners takes it off again when the screen closes.
        m_flashlightButton.onClick.AddListener(OnFlashlightSelected);
    }

    void transitionIn()
    {
        // Each moving rect reads its current position as the resting point, moves off-screen and
        // tweens back. The molli rect starts one height below, the right group at x = its width,
        // and the left group at x = minus its width.
        m_background.fade(0, 1, 1);

        Vector2 end1 = m_molliRect.anchoredPosition;
        m_molliRect.anchoredPosition = new Vector2(end1.x, -m_molliRect.sizeDelta.y);
        m_molliRect.DOAnchorPos(end1, 1).SetEase(Ease.OutBack);

        Vector2 end2 = m_rightButtonGroup.anchoredPosition;
        m_rightButtonGroup.anchoredPosition = new Vector2(m_rightButtonGroup.sizeDelta.x, end2.y);
        m_rightButtonGroup.DOAnchorPos(end2, 1).SetEase(Ease.OutBack);

        Vector2 end3 = m_leftButtonGroup.anchoredPosition;
        m_leftButtonGroup.anchoredPosition = new Vector2(-m_leftButtonGroup.sizeDelta.x, end3.y);
        m_leftButtonGroup.DOAnchorPos(end3, 1).SetEase(Ease.OutBack);

        // The body fades in over 0.5 s after a 0.8 s delay, so it appears as the 1 s slide-ins
        // settle.
        m_bodyCanvasGroup.alpha = 0;
        m_bodyCanvasGroup.DOFade(1, 0.5f).SetDelay(0.8f);

        Vector2 end4 = m_thoughtBubble.anchoredPosition;
        m_thoughtBubble.anchoredPosition = new Vector2(end4.x, end4.y - 32);
        m_thoughtBubble.DOAnchorPos(end4, 0.5f).SetEase(Ease.OutBack).SetDelay(0.8f);

        // The info panel is hidden and shrunk to a height of 20. It becomes visible only when its
        // delayed grow tween starts at 0.8 s.
        m_infoPanel.gameObject.SetActive(false);
        Vector2 end5 = m_infoPanel.sizeDelta;
        m_infoPanel.sizeDelta = new Vector2(m_infoPanel.sizeDelta.x, 20);
        m_infoPanel.DOSizeDelta(end5, 1).SetEase(Ease.OutBounce).SetDelay(0.8f).OnStart(() => { m_infoPanel.gameObject.SetActive(true); });

        // The button listeners are added only after the 1 s slides finish, so until then presses
        // reach none of this screen's handlers.
        DOVirtual.DelayedCall(1, addListeners);
    }

    void animateTreasureBracket()
    {
        // Kill(true) completes the old pulse before stopping it. The size is then reset anyway, so
        // each pulse starts from 26×26.
        if (m_treasureBracketAnimation != null && m_treasureBracketAnimation.IsActive())
        {
            m_treasureBracketAnimation.Kill(true);
        }

        m_treasureSelectBracket.sizeDelta = new Vector2(26, 26);
        // Loops forever, shrinking to 22×22 and growing back every 0.25 s. It keeps running while
        // the bracket is hidden, until the next call replaces it.
        m_treasureBracketAnimation = m_treasureSelectBracket.DOSizeDelta(new Vector2(22, 22), 0.25f).SetLoops(-1, LoopType.Yoyo);
    }

    void animateCharmBracket()
    {
        if (m_charmBracketAnimation != null && m_charmBracketAnimation.IsActive())
        {
            m_charmBracketAnimation.Kill(true);
        }

        m_charmSelectBracket.sizeDelta = new Vector2(26, 26);
        m_charmBracketAnimation = m_charmSelectBracket.DOSizeDelta(new Vector2(22, 22), 0.25f).SetLoops(-1, LoopType.Yoyo);
    }

    void transitionOut()
    {
        // Listeners come off first, so no button acts during the exit animation.
        removeListeners();

        m_background.fade(1, 0, 1);

        // These targets match the off-screen start points that transitionIn uses, so each group
        // slides back the way it came in.
        Vector2 end1 = new Vector2(m_molliRect.anchoredPosition.x, -m_molliRect.sizeDelta.y);
        m_molliRect.DOAnchorPos(end1, 1).SetEase(Ease.InCubic);

        Vector2 end2 = new Vector2(m_rightButtonGroup.sizeDelta.x, m_rightButtonGroup.anchoredPosition.y);
        m_rightButtonGroup.DOAnchorPos(end2, 1).SetEase(Ease.InCubic);

        Vector2 end3 = new Vector2(-m_leftButtonGroup.sizeDelta.x, m_leftButtonGroup.anchoredPosition.y);
        m_leftButtonGroup.DOAnchorPos(end3, 1).SetEase(Ease.InCubic);

        m_bodyCanvasGroup.DOFade(0, 0.5f);

        // The 1.1 s delay lets the 1 s slides finish before the view is closed for real.
        DOVirtual.DelayedCall(1.1f, base.close);
    }

    void OnTreasureSelected(UITreasureDisplay p_display)
    {
        // Only one bracket shows at a time. The info label is replaced by the selected item's
        // description.
        m_treasureSelectBracket.gameObject.SetActive(true);
        m_charmSelectBracket.gameObject.SetActive(false);

        animateTreasureBracket();

        GameDataEditor.GDETreasureData data = new GameDataEditor.GDETreasureData(p_display.Key);
        m_infoLabel.text = data.description;

        RectTransform treasureRect = p_display.transform as RectTransform;
        // Copying anchoredPosition lines the bracket up with the icon only when both are
        // positioned in the same parent space.
        m_treasureSelectBracket.anchoredPosition = treasureRect.anchoredPosition;
    }

    void OnCharmSelected(CharmView p_charmView)
    {
        m_treasureSelectBracket.gameObject.SetActive(false);
        m_charmSelectBracket.gameObject.SetActive(true);

        animateCharmBracket();

        m_infoLabel.text = CharmUtils.ToDescription(p_charmView.charmData, p_charmView.charmState);

        m_charmSelectBracket.anchoredPosition = p_charmView.rect.anchoredPosition;
    }

    void OnFlashlightSelected()
    {
        // The flashlight shares the charm bracket, which is moved onto the flashlight button. Its
        // text is the description of the upgrade for the flashlight's current id and level.
        m_treasureSelectBracket.gameObject.SetActive(false);
        m_charmSelectBracket.gameObject.SetActive(true);

        animateCharmBracket();

        GameDataEditor.GDEFlashlightUpgradesData flashlightUpgrade = FlashlightUtils.getFlashlightUpgrade(m_currentFlashlightState.id, m_currentFlashlightState.level);
        m_infoLabel.text = flashlightUpgrade.description;

        m_charmSelectBracket.anchoredPosition = m_flashlightButton.getRect().anchoredPosition;
    }

    /// <summary>
    /// The flashlight button is not listed here, because initFlashlightDisplay attaches it on open.
    /// removeListeners takes off every one of these plus that one.
    /// </summary>
    void addListeners()
    {
        m_headerPlayButton.onClick.AddListener(OnPlayButton);
        m_playButton.onClick.AddListener(OnPlayButton);
        m_restartButton.onClick.AddListener(OnRestartButton);
        m_settingsButton.onClick.AddListener(OnSettingsButton);
        m_dailyChallengeButton.onClick.AddListener(openDailyChallenges);
        m_exitButton.onClick.AddListener(OnExitButton);
    }

    void removeListeners()
    {
        m_headerPlayButton.onClick.RemoveListener(OnPlayButton);
        m_playButton.onClick.RemoveListener(OnPlayButton);
        m_restartButton.onClick.RemoveListener(OnRestartButton);
        m_flashlightButton.onClick.RemoveListener(OnFlashlightSelected);
        m_settingsButton.onClick.RemoveListener(OnSettingsButton);
        m_dailyChallengeButton.onClick.RemoveListener(openDailyChallenges);
        m_exitButton.onClick.RemoveListener(OnExitButton);
    }

    void OnPlayButton()
    {
        playAction();
    }

    void OnSettingsButton()
    {
        settingsAction();
    }

    void OnRestartButton()
    {
        restartAction();
    }

    void OnExitButton()
    {
        // The popup keeps its handlers between opens, so this one is attached once.
        GenericPopupChoice popup = m_viewController.open<GenericPopupChoice>(ViewDefinition.GENERIC_POPUP_CHOICE);
        // The body format string takes the total souls as {0} and the total ectoplasm as {1}.
        popup.setPopupInfo(
            GameSettings.EXIT_TO_MAIN_MENU_TITLE,
            string.Format(GameSettings.EXIT_TO_MAIN_MENU_BODY,
                m_gameController.gameState.totalSoulsCollected,
                m_gameController.gameState.totalEctoplasmCollected
                ),
            false);
        popup.continueAction -= OnPopupPressedContinue;
        popup.continueAction += OnPopupPressedContinue;
    }

    /// <summary>
    /// Only confirming the popup raises exitAction. Closing the popup another way leaves the game
    /// paused.
    /// </summary>
    void OnPopupPressedContinue()
    {
        exitAction();
    }
}
