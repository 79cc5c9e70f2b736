/*
 * Drives the in-game heads-up display. Initialize caches controllers, wires the pause button and
 * records the pause button's home X. Gameplay code then calls OnEnterRoom, setGhostCountDown and
 * the other public methods to refresh hearts, streak, ghost counter, treasure description and boss
 * health. Pause toggles between GAME_UPDATE and GAME_PAUSE; unpausing closes the pause screen and
 * after 0.5 s enters GAME_COUNT_DOWN. Update swaps the streak view for the boss bar once the boss
 * is incoming, and routes the back button to pause.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameHud : View
{
	public event System.Action pauseAction = () => {};
	public event System.Action unpauseAction = () => {};

	/* Inspector Variables */
	public CanvasGroup m_canvas = null;
	public HeartContainer m_heartContainer = null;
	public SoulCounterView m_soulCounterView = null;

	public RectTransform m_ghostCountDown = null;
	public Slider m_ghostCountDownSlider = null;
	public TextMeshProUGUI m_ghostCountDownLabel = null;

	public BossHealthView m_bossHealthView = null;

	// gameplay hud
	public StreakView m_streakView = null;
	public TreasureDescriptionView m_treasureDescriptionView = null;
	public Button m_pauseButton = null;
	public TextMeshProUGUI m_debugLabel = null;

	public BannerContainer m_bannerContainer = null;

	public DailyChallengeNotification m_dailyChallengeNotification = null;

	// animation variables
	public RectTransform m_pausePlayRect = null;
	public Image m_pausePlayIcon = null;
	public Sprite m_pauseIcon = null;
	public Sprite m_playIcon = null;

	public RectTransform m_starNotification = null;
	public RectTransform m_effectsContainer = null;
	public RectTransform m_starEffectIcon = null;

	/* Class Variables */
	private float m_originPausePlayX = 0;

	private Sequence m_pausePlayInOut = null;

	private Vector2 m_ghostCountDownOutPos = Vector2.zero;

	private bool m_isGhostCountDownIn = false;

	private Sequence m_starJumpTween = null;

	protected GameController m_gameController = null;

	public TreasureDescriptionView treasureDescriptionView { get { return m_treasureDescriptionView; } }
	public HeartContainer heartContainer { get { return m_heartContainer; } }

	public float alpha {
		get { return m_canvas.alpha; }
		set { m_canvas.alpha = value; }
	}

	public bool interactable {
		get { return m_canvas.interactable; }
		set { m_canvas.interactable = value; }
	}

	public override void initialize(ApplicationController p_controller)
	{
		base.initialize(p_controller);

		// On that flag the whole HUD is set 20 units lower.
		if (m_iPhoneX) {
			transform.getRect().anchoredPosition = new Vector2(0, -20);
		}

		m_gameController = m_controller.getController<GameController>();
		m_stateController = m_controller.getController<StateController>();

		m_pauseButton.onClick.AddListener(OnPauseButton);

		m_streakView.gameObject.SetActive(true);
		m_bossHealthView.gameObject.SetActive(false);

		m_isGhostCountDownIn = false;

		// hide star notification
		m_starNotification.gameObject.SetActive(false);

		m_dailyChallengeNotification.initialize();

		// The laid-out X is the return target of every pause/play slide animation.
		m_originPausePlayX = m_pausePlayRect.anchoredPosition.x;

		CanvasGroup countDownGroup = m_ghostCountDown.GetComponent<CanvasGroup>();
		// The ghost counter starts invisible, matching the false m_isGhostCountDownIn set above.
		countDownGroup.alpha = 0;

		m_bannerContainer.initialize();

		m_bossHealthView.initialize();
	}

	public void OnEnterRoom()
	{
		string id = m_gameController.gameState.currentRoom;
		GameDataEditor.GDERoomData room = new GameDataEditor.GDERoomData(id);
		// The treasure room hides the streak and the debug label. Other rooms reset the streak and
		// show the debug label only off mobile platforms.
		if (id.Equals(GameDataEditor.GDEItemKeys.Room_TreasureRoom)) {
			m_streakView.disableForTreasureRoom();
			m_debugLabel.gameObject.SetActive(false);
		}
		else {
			m_streakView.initializeForNewRoom();
			m_debugLabel.gameObject.SetActive(!Application.isMobilePlatform);
		}

		Player player = m_gameController.player;
		m_heartContainer.setHealth(player.health);

		m_treasureDescriptionView.gameObject.SetActive(false);

		m_bossHealthView.gameObject.SetActive(false);

		m_bannerContainer.playBannerIn(room);
	}

	public void setGhostCountDown(int p_killed, int p_total)
	{
		// Clamped at zero. Example: 2 killed of 5 shows x3 with the slider at 2/5 and fades in; 7
		// of 5 shows x0.
		int amountLeft = p_total - p_killed;
		if (amountLeft < 0) {
			amountLeft = 0;
		}
		m_ghostCountDownLabel.text = string.Format("x{0}", amountLeft);

		m_ghostCountDownSlider.maxValue = p_total;
		m_ghostCountDownSlider.value = p_killed;

		if (p_killed < p_total) {
			if (!m_isGhostCountDownIn) {
				addGhostCountDown();
			}
		}

		// Fades out once nothing is left; with a total of 0 the counter is never faded in.
		if (amountLeft <= 0 && m_isGhostCountDownIn) {
			removeGhostCountDown();
		}
	}

	public void addGhostCountDown()
	{
		CanvasGroup countDownGroup = m_ghostCountDown.GetComponent<CanvasGroup>();
		countDownGroup.DOFade(1, 1f);
		// The flag is set when the fade starts, not when it ends, so repeated setGhostCountDown
		// calls don't restart the fade.
		m_isGhostCountDownIn = true;
	}

	public void removeGhostCountDown()
	{
		CanvasGroup countDownGroup = m_ghostCountDown.GetComponent<CanvasGroup>();
		countDownGroup.DOFade(0, 1f);
		m_isGhostCountDownIn = false;
	}

	public void setTreasurePedastal(TreasurePedastal p_pedastal)
	{
		if (p_pedastal == null) {
			m_treasureDescriptionView.gameObject.SetActive(false);
		}
		else {
			m_treasureDescriptionView.gameObject.SetActive(true);
			m_treasureDescriptionView.setTreasure(p_pedastal.treasure.treasure);
		}
	}

	public void animateHealthRevive()
	{
		m_heartContainer.updateHealth();
	}

	private void Update()
	{
		// The active streak view acts as a once-only guard: hiding it below stops this block
		// rerunning every frame during GAME_BOSS_INCOMING. A boss with healthBarFilledManual keeps
		// the bar hidden until it is shown elsewhere.
		if (m_stateController.currentState == StateDefinition.GAME_BOSS_INCOMING && m_streakView.gameObject.activeSelf) {
			NormalRoom room = (NormalRoom)m_gameController.currentRoom;
			m_bossHealthView.init(room.boss);

			if (!room.boss.healthBarFilledManual) {
				m_bossHealthView.gameObject.SetActive(true);
				m_bossHealthView.animateFill();
			}

			m_streakView.gameObject.SetActive(false);
		}

		// The back button pauses only while no generic choice popup is present, since that popup
		// closes itself on the back button in its own Update.
		if (backButtonPressed && !m_viewController.getView<GenericPopupChoice>(ViewDefinition.GENERIC_POPUP_CHOICE)) {
			OnPauseButton();
		}
	}

	// animations
	public void turnOnStarNotification()
	{
		// A copy of the star icon flies for 1 s from the daily challenge star to the notification,
		// then is destroyed. The notification appears with a punch, then starts a jump sequence.
		// Any earlier jump sequence is first killed with completion.
		RectTransform starEffect = Object.Instantiate(m_starEffectIcon);
		starEffect.SetParent(m_effectsContainer, false);
		starEffect.position = m_dailyChallengeNotification.m_starIcon.position;

		starEffect
			.DOMove(m_starNotification.position, 1)
			.OnComplete(()
				=>
				{
					Object.Destroy(starEffect.gameObject);
					m_starNotification.gameObject.SetActive(true);

					m_starNotification
						.DOPunchScale(Vector2.one * 0.5f, 0.25f, 2, 1)
						.OnComplete(()
								=>
							{
								if (m_starJumpTween != null && m_starJumpTween.IsActive()) {
									m_starJumpTween.Kill(true);
								}

								m_starJumpTween = TweenUtility.DoJumpSequence(
									m_starNotification,
									0.2f,
									1.52f,
									3f
								);
							}
						);
				}
			);
	}

	public void updateBossHealth()
	{
		m_bossHealthView.animateFill();
	}

	public override void close()
	{
		m_pauseButton.onClick.RemoveListener(OnPauseButton);
		base.close();
	}

	private void OnPauseButton()
	{
		// Only these two states react; a press in any other state does nothing.
		if (m_stateController.currentState == StateDefinition.GAME_UPDATE) {
			pauseAction();

			OnPause();
		}
		else if (m_stateController.currentState == StateDefinition.GAME_PAUSE) {
			OnUnpause();
			m_viewController.close(ViewDefinition.PAUSE_SCREEN);
			StartCoroutine(waitTilClose());

		}
	}

	/// <summary>
	/// Raises unpauseAction for outside callers; the HUD's own unpause path in OnPauseButton never
	/// raises it.
	/// </summary>
	public void DoUnpauseAction()
	{
		unpauseAction();
	}

	private IEnumerator waitTilClose()
	{
		yield return new WaitForSeconds(0.5f);
		m_stateController.changeState(StateDefinition.GAME_COUNT_DOWN);
	}

	// button animations
	public void OnPause()
	{
		// Killing with completion snaps any running slide to its end, including its icon swap,
		// before the new sequence starts.
		if (m_pausePlayInOut != null && m_pausePlayInOut.IsActive()) {
			m_pausePlayInOut.Kill(true);
		}

		if (m_starJumpTween != null && m_starJumpTween.IsActive()) {
			m_starJumpTween.Kill(true);
		}

		// Pausing hides the star notification and stops its jump.
		m_starNotification.gameObject.SetActive(false);

		m_pausePlayInOut = DOTween.Sequence();
		// The button slides out to an X equal to its width over 0.5 s, swaps to the play icon,
		// then slides back to its home X over 1 s.
		m_pausePlayInOut.Append(m_pausePlayRect.DOAnchorPosX(m_pausePlayRect.sizeDelta.x, 0.5f).SetEase(Ease.InBack));
		m_pausePlayInOut.AppendCallback(()
			=>
			m_pausePlayIcon.sprite = m_playIcon
		);
		m_pausePlayInOut.Append(m_pausePlayRect.DOAnchorPosX(m_originPausePlayX, 1f).SetEase(Ease.OutBack));
	}

	public void OnUnpause()
	{
		if (m_pausePlayInOut != null && m_pausePlayInOut.IsActive()) {
			m_pausePlayInOut.Kill(true);
		}

		m_pausePlayInOut = DOTween.Sequence();
		// Same slide as OnPause, but the icon swaps back to pause at the midpoint.
		m_pausePlayInOut.Append(m_pausePlayRect.DOAnchorPosX(m_pausePlayRect.sizeDelta.x, 0.5f).SetEase(Ease.InBack));
		m_pausePlayInOut.AppendCallback(()
			=>
			m_pausePlayIcon.sprite = m_pauseIcon
		);
		m_pausePlayInOut.Append(m_pausePlayRect.DOAnchorPosX(m_originPausePlayX, 1f).SetEase(Ease.OutBack));

	}

	/// <summary>
	/// Losing focus pauses gameplay through the toggle; a game already paused stays paused.
	/// </summary>
	private void OnApplicationFocus(bool hasFocus)
	{
		if (!hasFocus && m_stateController.currentState == StateDefinition.GAME_UPDATE) {
			OnPauseButton();
		}
	}
}
