/*
 * Runs the title screen and its scroll to the flashlight screen. The title view shows a pulsing
 * tap-to-start prompt and bats that fly across. Pressing start scrolls a parallax background and,
 * after a shorter delay, swaps the active content to the flashlight screen. The back action on the
 * flashlight screen reverses the scroll. `open` chooses the starting screen from whether the
 * `StateController` has a recorded last state. While the title is showing, the back button raises
 * a quit-game prompt. The HUD is hidden on the title and shown on the flashlight screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MainMenuScreen : ZennoMexView
{
    [SerializeField]
    private Image m_tapToStart = null;
    [SerializeField]
    private Button m_startButton = null;
    [SerializeField]
    private RectTransform m_mainMenuContainer = null;
    [SerializeField]
    private ScrollRect m_parallaxScroller = null;
    public FlashlightScreen flashlightScreen = null;
    public DailyChallengeNotificationMain m_challengeNotification;

    [Space]
    [SerializeField]
    [Header("Bat Spawner")]
    private RectTransform m_batSpawnParent = null;
    [SerializeField]
    private RectTransform m_batPrefab = null;
    [SerializeField]
    private float m_minSpawnDelay = 0;
    [SerializeField]
    private float m_maxSpawnDelay = 0;

    [SerializeField]
    private float m_scrollDuration = 2.0f;
    [SerializeField]
    private float m_swapScreensDuration = 0.5f;
    [SerializeField]
    private float m_batSpeed = 1.0f;

    /// <summary>
    /// True only while the title screen is active; it gates the quit prompt in `Update`.
    /// </summary>
    private bool m_mainMenuOpen = false;

    private bool m_spawnBats = false;
    private float m_spawnDelay = 0.0f;
    private float m_spawnTimer = 0.0f;

    private List<RectTransform> m_bats = null;
    private Tweener m_tapToStartAnim = null;

    private GenericPopupChoice m_quitGamePrompt;

    public override void initialize(ApplicationController p_controller)
    {
        base.initialize(p_controller);

        m_stateController = m_controller.getController<StateController>();

        m_challengeNotification.initialize();
        // Tapping the challenge notification opens the daily challenges, as the flashlight
        // screen's button does.
        m_challengeNotification.openAction += OnOpenNotification;
    }

    public override void open()
    {
        // A default `lastState` starts the title screen with the scroller at the left. Any other
        // state jumps straight to the flashlight screen at the right, without the scroll
        // animation.
        if (m_stateController.lastState == default(StateController.State))
        {
            m_parallaxScroller.normalizedPosition = Vector2.zero;
            openMainMenu();
        }
        else
        {
            m_parallaxScroller.normalizedPosition = Vector2.right;
            openFlashlightScreen();
        }
    }

    public void showChallengeCompleteNotification(DailyChallengeState p_challenge)
    {
        if (!Utils.isActive(m_challengeNotification))
        {
            m_challengeNotification.gameObject.SetActive(true);
        }

        m_challengeNotification.showNotification(p_challenge);
        flashlightScreen.m_dailyChallengeButton.checkForFinishedChallenges();
    }

    private void OnOpenNotification()
    {
        flashlightScreen.OnDailyChallengesButton();
    }

    private void Update()
    {
        if (m_spawnBats)
        {
            spawnBats();
        }

        // `!m_quitGamePrompt` uses Unity's object test, so a prompt that is null or destroyed lets
        // a new one open. An open prompt blocks a second one.
        if (m_mainMenuOpen
            && !m_quitGamePrompt
            && backButtonPressed)
        {
            m_quitGamePrompt = m_viewController.open<GenericPopupChoice>(ViewDefinition.GENERIC_POPUP_CHOICE);
            m_quitGamePrompt.setPopupInfo(GameSettings.QUIT_GAME_TITLE, GameSettings.QUIT_GAME_BODY, false);
            m_quitGamePrompt.continueAction += m_controller.quitGame;
        }

        if(Application.isEditor && Input.GetKeyDown(KeyCode.N))
        {
            // In the editor, the N key forces a sample challenge notification.
            showChallengeCompleteNotification(new DailyChallengeState { ghostId = "skeleton", maxCount = 80 });
        }
    }

    private void spawnBats()
    {
        // When the timer passes the current random delay, one bat is spawned and a new delay is
        // drawn between the min and max settings.
        m_spawnTimer += Time.deltaTime;

        if (m_spawnTimer > m_spawnDelay)
        {
            m_spawnDelay = UnityEngine.Random.Range(m_minSpawnDelay, m_maxSpawnDelay);
            m_spawnTimer = 0.0f;

            RectTransform newBat = Instantiate(m_batPrefab);
            newBat.SetParent(m_batSpawnParent, false);

            float screenWidth = 160.0f;
            // The spawn point is half of a fixed 160-unit width to the left, less the bat's own
            // width. A 20-wide bat starts at -80 - 20 = -100, fully off the left edge.
            float spawnX = -(screenWidth * 0.5f) - newBat.sizeDelta.x;
            float spawnY = UnityEngine.Random.Range(0, m_batSpawnParent.sizeDelta.y);
            newBat.anchoredPosition = new Vector2(spawnX, spawnY);

            m_bats.Add(newBat);
        }

        // Walks backward so `RemoveAt` does not shift bats that are still to be visited. A bat
        // moves `m_batSpeed` units per second and is destroyed once its x passes 160 plus its
        // width.
        for (int i = m_bats.Count - 1; i > -1; i--)
        {
            m_bats[i].anchoredPosition += Vector2.right * m_batSpeed * Time.deltaTime;

            if (m_bats[i].anchoredPosition.x > (160.0f + m_bats[i].sizeDelta.x))
            {
                Destroy(m_bats[i].gameObject);
                m_bats.RemoveAt(i);
            }
        }
    }

    private void transitionToFlashlightScreen()
    {
        m_parallaxScroller.DONormalizedPos(Vector2.right, m_scrollDuration);
        // The screen swap fires after `m_swapScreensDuration`, partway through the scroll (0.5 s
        // of 2 s by default), not when it ends.
        DOVirtual.DelayedCall(m_swapScreensDuration, openFlashlightScreen);
    }

    private void transitionToMainMenu()
    {
        m_parallaxScroller.DONormalizedPos(Vector2.zero, m_scrollDuration);
        DOVirtual.DelayedCall(m_swapScreensDuration, openMainMenu);
    }

    private void openMainMenu()
    {
        m_mainMenuOpen = true;
        m_tapToStart.color = Color.white;
        // The prompt fades out and back forever until `openFlashlightScreen` kills it.
        m_tapToStartAnim = m_tapToStart.DOFade(0, 1).SetLoops(-1, LoopType.Yoyo);
        m_startButton.onClick.AddListener(OnStartButton);

        m_mainMenuContainer.gameObject.SetActive(true);
        flashlightScreen.gameObject.SetActive(false);
        flashlightScreen.close();

        m_spawnBats = true;
        m_bats = new List<RectTransform>();
        m_spawnDelay = UnityEngine.Random.Range(m_minSpawnDelay, m_maxSpawnDelay);
        // Starting the timer at the delay means the first frame's `deltaTime` pushes it past, so a
        // bat appears at once.
        m_spawnTimer = m_spawnDelay;

        if (flashlightScreen != null && flashlightScreen.mainMenuHud != null)
        {
            flashlightScreen.mainMenuHud.hide();
        }
    }

    private void openFlashlightScreen()
    {
        if (m_tapToStartAnim != null && m_tapToStartAnim.IsActive())
        {
            // Kill with completion ends the fade before the prompt is set clear, so no running
            // tween overwrites the color.
            m_tapToStartAnim.Kill(true);
        }

        m_tapToStart.color = Color.clear;

        m_mainMenuContainer.gameObject.SetActive(false);
        flashlightScreen.gameObject.SetActive(true);
        flashlightScreen.open();
        // Taken off before it is added, so an open that comes again before back leaves one
        // subscription; OnBackPressed removes it.
        flashlightScreen.backPressedAction -= OnBackPressed;
        flashlightScreen.backPressedAction += OnBackPressed;

        // All live bats are destroyed and the list cleared. Spawning restarts from an empty list
        // when the title opens again.
        m_spawnBats = false;
        if (m_bats != null)
        {
            for (int i = m_bats.Count - 1; i > -1; i--)
            {
                Destroy(m_bats[i].gameObject);
            }
            m_bats.Clear();
        }

        if (flashlightScreen != null && flashlightScreen.mainMenuHud != null)
        {
            flashlightScreen.mainMenuHud.show();
        }
    }

    private void OnBackPressed()
    {
        flashlightScreen.backPressedAction -= OnBackPressed;
        transitionToMainMenu();
    }

    private void OnStartButton()
    {
        m_mainMenuOpen = false;
        // The listener comes off on the first press, so repeated taps cannot queue more
        // transitions. `openMainMenu` adds it back.
        m_startButton.onClick.RemoveListener(OnStartButton);
        transitionToFlashlightScreen();
    }
}
