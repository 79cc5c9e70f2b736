/*
 * Drives the heads-up bar above the main menu, which shows either a row of heart containers or an
 * experience bar, with a button that slides one panel out and the other in. `open` wires the store
 * and swap buttons, and it builds the hearts from the player's hearts, soul hearts and the charms
 * on the current flashlight. It also resets the hearts panel to be the visible one. In the editor,
 * `update` maps keys to debug methods that edit a separate `debugHealthData` and push it to the
 * same heart container. The real health stays in `m_healthData`.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MainMenuHud : ZennoMexView
{
    public CanvasGroup m_canvasGroup;
    public HeartContainer m_heartContainer;
    public ExperienceBarMain m_xpBar;
    public HeartPieceContainerEffects m_heartPieceContainerEffects;
    public Button m_storeButton;
    public CanvasGroup m_heartPieceEffects;
    public CanvasGroup m_heartCanvas;
    public CanvasGroup m_xpCanvas;
    public Button m_swapXPHeartButton;

    public RectTransform m_header;

    [Header("Debug")]
    public int m_addHeartsAmount = 0;
    public int m_addSoulHeartsAmount = 0;
    public int m_damageAmount = 0;


    /// <summary>
    /// True while the hearts panel is the one on screen; `swapXPHeart` flips it before choosing
    /// which panel to animate in.
    /// </summary>
    private bool m_heartsVisible;

    public override void open()
    {
        // When `m_iPhoneX` is set, the top edge of the bar is lowered by 20 units below its
        // anchor.
        if (m_iPhoneX)
        {
            RectTransform myRect = (RectTransform)transform;
            myRect.offsetMax = new Vector2(myRect.offsetMax.x, -20);
        }


        m_xpBar.initialize();
        m_heartPieceContainerEffects.initialize();

        m_storeButton.onClick.AddListener(showStore);
        m_swapXPHeartButton.onClick.AddListener(swapXPHeart);
        // Hearts start visible and XP hidden, which must agree with `m_heartsVisible` so the first
        // swap shows the XP bar.
        m_heartsVisible = true;
        m_heartCanvas.alpha = 1;
        m_heartPieceEffects.alpha = 1;
        m_xpCanvas.alpha = 0;

        Debug.LogFormat("aspect={0}", Camera.main.aspect);
        initializeHeartContainers();
    }

    public override void close()
    {
        // Removes the listeners that `open` added, so a later `open` does not leave two handlers
        // on each button.
        m_storeButton.onClick.RemoveListener(showStore);
        m_swapXPHeartButton.onClick.RemoveListener(swapXPHeart);

        base.close();
    }

    public void hide()
    {
        m_canvasGroup.alpha = 0;
    }
    public void show()
    {
        m_canvasGroup.alpha = 1;
    }

    private void showStore()
    {
        // Does nothing if the IAP screen is already open; otherwise the store request is passed to
        // the flashlight screen through the main menu view.
        if (m_viewController.getView<IAPScreen>(ViewDefinition.IAP_SCREEN))
        {
            return;
        }
        MainMenuScreen mainMenu = m_viewController.getView<MainMenuScreen>(ViewDefinition.MAIN_MENU);

        if (mainMenu)
        {
            mainMenu.flashlightScreen.OnStorePressed();
        }
    }

    private void swapXPHeart()
    {
        AudioController.Play("UI-ClickDrop");
        // The button stays disabled until the incoming panel finishes its delayed slide (0.25 s
        // delay plus 0.5 s). Taps during a swap cannot start overlapping tweens.
        m_swapXPHeartButton.interactable = false;
        m_heartsVisible = !m_heartsVisible;

        if (m_heartsVisible)
        {
            // The outgoing panel slides left by its width, then is hidden and moved back to zero,
            // ready for the next swap.
            Utils.getRect(m_xpCanvas).DOAnchorPosX(-Utils.getRect(m_xpCanvas).sizeDelta.x, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                m_xpCanvas.alpha = 0;
                Utils.getRect(m_xpCanvas).anchoredPosition = Vector2.zero;
            });

            m_heartPieceEffects.DOFade(1, 0.5f);

            // The incoming panel is placed one width to the left before it is made visible, then
            // slides back to zero with an overshoot.
            Utils.getRect(m_heartCanvas).anchoredPosition = new Vector2(-Utils.getRect(m_heartCanvas).sizeDelta.x, 0);
            m_heartCanvas.alpha = 1;

            Utils.getRect(m_heartCanvas).DOAnchorPosX(0, 0.5f).SetDelay(0.25f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                m_swapXPHeartButton.interactable = true;
            });
        }
        else
        {
            Utils.getRect(m_heartCanvas).DOAnchorPosX(-Utils.getRect(m_heartCanvas).sizeDelta.x, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                m_heartCanvas.alpha = 0;
                Utils.getRect(m_heartCanvas).anchoredPosition = Vector2.zero;
            });
            m_heartPieceEffects.DOFade(0, 0.5f);


            // Same entry as the hearts branch: the XP panel starts one width off to the left and
            // slides in after the outgoing hearts begin to leave.
            Utils.getRect(m_xpCanvas).anchoredPosition = new Vector2(-Utils.getRect(m_xpCanvas).sizeDelta.x, 0);
            m_xpCanvas.alpha = 1;

            Utils.getRect(m_xpCanvas).DOAnchorPosX(0, 0.5f).SetDelay(0.25f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                m_swapXPHeartButton.interactable = true;
            });
        }
    }

    private HealthData m_healthData = new HealthData();

    /// <summary>
    /// Sums the heart and soul-heart modifiers of every charm on the current flashlight. It then
    /// converts the hearts to health units by multiplying by `HEART_HEALTH_VALUE`. For example,
    /// with 3 hearts, a charm modifier of +1 and 2 units per heart, `maxHealth` is (3 + 1) × 2 = 8
    /// and current health starts full at 8.
    /// </summary>
    private void initializeHeartContainers()
    {
        PlayerData playerData = m_dataController.playerData;
        int heartsModifier = 0;
        int soulHeartsModifier = 0;

        FlashlightState flashlightState = playerData.getFlashlightState(playerData.currentFlashlight);

        for (int i = 0; i < flashlightState.charms.Count; i++)
        {
            string charmId = flashlightState.charms[i];
            CharmState charmState = playerData.charmData.getCharmState(charmId);

            // A charm id with no state ends the method at once, so the heart container is not
            // updated on this call.
            if (charmState == null)
            {
                return;
            }
            GameDataEditor.GDECharmUpgradesData charmUpgradeData = CharmUtils.getCharmUpgradeData(charmState.id, charmState.level);
            heartsModifier += charmUpgradeData.heartsModifier;
            soulHeartsModifier += charmUpgradeData.soulHeartModifier;
        }

        m_healthData = new HealthData
        {
            maxHealth = (playerData.heartData.hearts + heartsModifier) * GameSettings.HEART_HEALTH_VALUE
        };
        m_healthData.currentHealth = m_healthData.maxHealth;
        // Soul hearts become armor in the same health units, which `doDamage` drains before
        // health.
        m_healthData.currentArmor = (playerData.heartData.soulHearts + soulHeartsModifier) * GameSettings.HEART_HEALTH_VALUE;

        m_heartContainer.updateHealth(m_healthData);
    }

    /// <summary>
    /// Rebuilds the hearts from the player data as it stands now.
    /// </summary>
    public void refresh()
    {
        initializeHeartContainers();
    }

    public override void update(float p_delta)
    {
        // These editor-only keys drive the debug methods: A adds a heart, Q heals, S adds soul
        // hearts, D deals damage and R resets.
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                addHeart();
            }
            if (Input.GetKeyDown(KeyCode.Q))
            {
                addHealth();
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                addSoulHeart();
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                doDamage();
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                resetDebugData();
            }
        }
    }

    /// <summary>
    /// Debug-only health, kept apart from `m_healthData` so the key presses never change the values
    /// built from player data.
    /// </summary>
    private HealthData debugHealthData;

    public void addHeart()
    {
        initDebugHealthData();

        // Max health grows by one heart, and current health grows by `m_addHeartsAmount` without
        // being clamped to the new maximum.
        debugHealthData.maxHealth += GameSettings.HEART_HEALTH_VALUE;
        debugHealthData.currentHealth += m_addHeartsAmount;

        m_heartContainer.updateHealth(debugHealthData);
    }

    public void addHealth()
    {
        initDebugHealthData();

        debugHealthData.currentHealth += m_addHeartsAmount;

        // Unlike `addHeart`, healing is capped at max health.
        if (debugHealthData.currentHealth > debugHealthData.maxHealth)
        {
            debugHealthData.currentHealth = debugHealthData.maxHealth;
        }
        m_heartContainer.updateHealth(debugHealthData);
    }

    public void addSoulHeart()
    {
        initDebugHealthData();

        debugHealthData.currentArmor += m_addSoulHeartsAmount;

        m_heartContainer.updateHealth(debugHealthData);
    }

    public void doDamage()
    {
        initDebugHealthData();

        // Armor absorbs damage first, and only the overflow reaches health. For example, with
        // armor 3 and `m_damageAmount` 5, armor drops to -2. The 2 is carried over, armor is set
        // to 0 and health loses 2.
        float damageLeftOver = m_damageAmount;

        if (debugHealthData.currentArmor > 0)
        {
            debugHealthData.currentArmor -= m_damageAmount;

            if (debugHealthData.currentArmor < 0)
            {
                damageLeftOver = Mathf.Abs(debugHealthData.currentArmor);
                debugHealthData.currentArmor = 0;
            }
            else
            {
                damageLeftOver = 0;
            }
        }
        debugHealthData.currentHealth -= (int)damageLeftOver;

        if (debugHealthData.currentHealth <= 0)
        {
            Debug.Log("Character dead");
        }

        m_heartContainer.updateHealth(debugHealthData);
    }

    public void resetDebugData()
    {
        // Puts max and current health back to one heart; armor is left as it was.
        debugHealthData.maxHealth = GameSettings.HEART_HEALTH_VALUE;
        debugHealthData.currentHealth = GameSettings.HEART_HEALTH_VALUE;

        m_heartContainer.updateHealth(debugHealthData);
    }

    private void initDebugHealthData()
    {
        // A `maxHealth` of 0 is taken to mean the debug data has not been set yet. It then starts
        // at one full heart.
        if (debugHealthData.maxHealth == 0)
        {
            debugHealthData.maxHealth = GameSettings.HEART_HEALTH_VALUE;
            debugHealthData.currentHealth = GameSettings.HEART_HEALTH_VALUE;
        }
    }
}
