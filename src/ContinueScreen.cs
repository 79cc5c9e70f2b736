using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Death screen. It first offers a revive (CONTINUE) for CONTINUE_TIME seconds; skipping it, or
/// letting the time run out, shows the run's results (GAME_OVER) with the soul doubling, exit,
/// share and the other buttons. The buttons only raise events: GameContinueState does the work,
/// calls revive when the player is to come back (FINISHED, which it waits for), or leaves through
/// exit.
/// </summary>
public class ContinueScreen : ZennoMexView
{
	public const float CONTINUE_TIME = 5.0f;
	public const float FADE_TIME = 0.5f;

	public enum State
	{
		CONTINUE,
		GAME_OVER,
		FINISHED
	}

	/// <summary>
	/// Initialised with empty handlers so these events can be raised without a null check.
	/// </summary>
	public event System.Action reviveWithRewardedAd = () => {};
	public event System.Action doubleSouls = () => {};
	public event System.Action moreGames = () => {};
	public event System.Action leaderboard = () => {};
	public event System.Action achievements = () => {};
	public event System.Action exit = () => {};
	public event System.Action share = () => {};

	/* Inspector Variables */
	public GameObject m_circleMask = null;

	[Header("Continue")]
	public CanvasGroup m_continueGroup = null;
	public TextMeshProUGUI m_countdownLabel = null;
	public Button m_reviveWithRewardedAdsButton = null;
	public Button m_skipContinueButton = null;

	[Header("Game Over")]
	public CanvasGroup m_gameOverGroup = null;
	public TextMeshProUGUI m_soulsLabel = null;
	public TextMeshProUGUI m_ectoplasmLabel = null;
	public DoubleSoulsPopup m_doubleSoulsPopup = null;
	public Button m_doubleSoulsButton = null;
	public Button m_moreGamesButton = null;
	public Button m_leaderboardButton = null;
	public Button m_achievementsButton = null;
	public Button m_shareButton = null;
	public Button m_exitButton = null;

	[Space]
	public CanvasGroup m_loadingOverlay = null;
	public TextMeshProUGUI m_loadingLabel = null;

	/// <summary>
	/// Polled by GameContinueState; FINISHED sends the player back into the room.
	/// </summary>
	public State m_currentState = State.CONTINUE;

	/// <summary>
	/// Set by GameContinueState when a double-souls ad was watched; the doubling is played once the
	/// popup has gone.
	/// </summary>
	public bool m_soulsDoubled = false;

	/* Class Variables */
	private float m_continueTimer = 0;
	private bool m_reviveRequested = false;
	private bool m_popupDone = false;
	private bool m_adDoublingPlayed = false;
	private bool m_exited = false;

	public override void open()
	{
		m_currentState = State.CONTINUE;
		m_soulsDoubled = false;
		m_reviveRequested = false;
		m_popupDone = false;
		m_adDoublingPlayed = false;
		m_exited = false;
		m_continueTimer = CONTINUE_TIME;

		// GameContinueState hides the revive button after opening when the revive is used up.
		m_circleMask.SetActive(true);
		m_reviveWithRewardedAdsButton.gameObject.SetActive(true);
		m_doubleSoulsButton.gameObject.SetActive(true);
		m_doubleSoulsPopup.initialize();

		m_continueGroup.alpha = 0;
		m_continueGroup.DOFade(1, FADE_TIME);
		m_continueGroup.blocksRaycasts = true;
		m_gameOverGroup.alpha = 0;
		m_gameOverGroup.blocksRaycasts = false;

		m_loadingOverlay.alpha = 0;
		m_loadingOverlay.blocksRaycasts = false;

		m_countdownLabel.text = Mathf.CeilToInt(m_continueTimer).ToString();
		refreshLabels();

		addListeners();
	}

	public override void close()
	{
		removeListeners();
		base.close();
	}

	public override void update(float p_delta)
	{
		if (m_currentState == State.GAME_OVER) {
			// A watched double-souls ad is played out once the popup has gone, also when it was
			// watched after that.
			if (m_popupDone && m_soulsDoubled && !m_adDoublingPlayed) {
				playAdDoubling();
			}
			return;
		}

		if (m_currentState != State.CONTINUE) {
			return;
		}

		// Without a revive to offer there is nothing to wait for.
		if (!m_reviveWithRewardedAdsButton.gameObject.activeSelf) {
			OnSkipContinueButton();
			return;
		}

		// The countdown stops while a revive is on its way (e.g. an ad is playing).
		if (m_reviveRequested) {
			return;
		}

		m_continueTimer -= p_delta;
		m_countdownLabel.text = Mathf.CeilToInt(Mathf.Max(0, m_continueTimer)).ToString();
		if (m_continueTimer <= 0) {
			OnSkipContinueButton();
		}
	}

	/// <summary>
	/// Brings the player back; GameContinueState sees FINISHED and plays the revive.
	/// </summary>
	public void revive()
	{
		m_currentState = State.FINISHED;
		m_continueGroup.blocksRaycasts = false;
		m_gameOverGroup.blocksRaycasts = false;
	}

	/// <summary>
	/// Gives up the revive and shows the results. Also called by GameContinueState when the
	/// revive ad was skipped.
	/// </summary>
	public void OnSkipContinueButton()
	{
		if (m_currentState != State.CONTINUE) {
			return;
		}

		m_currentState = State.GAME_OVER;

		m_continueGroup.blocksRaycasts = false;
		m_continueGroup.DOFade(0, FADE_TIME);
		m_gameOverGroup.blocksRaycasts = true;
		m_gameOverGroup.DOFade(1, FADE_TIME);

		StartCoroutine(resultsSequence());
	}

	/// <summary>
	/// As on the level complete screen: an owned soul doubler doubles the souls first, then the
	/// double-souls popup is offered, and a watched ad doubles them again after it has gone.
	/// </summary>
	private IEnumerator resultsSequence()
	{
		AudioController.Play("Continue");

		yield return new WaitForSeconds(FADE_TIME);

		GameState gameState = m_gameController.gameState;
		if (m_dataController.playerData.soulDoublerObtained) {
			doubleCollectedSouls();
			yield return new WaitForSeconds(FADE_TIME);
		}

		if (m_dataController.playerData.tutorialData.tutorialGameplayFinished && gameState.totalSoulsCollected > 0) {
			m_doubleSoulsPopup.open();
		}
		else {
			m_doubleSoulsButton.gameObject.SetActive(false);
		}

		// Holds until the popup has closed itself; if it was never opened this falls through.
		while (m_doubleSoulsPopup.gameObject.activeSelf) {
			yield return null;
		}

		m_popupDone = true;
	}

	private void playAdDoubling()
	{
		m_adDoublingPlayed = true;
		doubleCollectedSouls();
	}

	private void doubleCollectedSouls()
	{
		GameState gameState = m_gameController.gameState;
		gameState.totalSoulsCollected *= 2;

		refreshLabels();
		m_soulsLabel.rectTransform.DOPunchScale(Vector3.one * 0.25f, FADE_TIME, 2, 1);
		AudioController.Play("Pickup-Heart");
	}

	private void refreshLabels()
	{
		GameState gameState = m_gameController.gameState;
		m_soulsLabel.text = gameState.totalSoulsCollected.ToString("N0");
		m_ectoplasmLabel.text = gameState.totalEctoplasmCollected.ToString("N0");
	}

	public void showOverlay(string p_message)
	{
		m_loadingOverlay.blocksRaycasts = true;
		m_loadingOverlay.interactable = true;
		m_loadingOverlay.DOFade(1, FADE_TIME);

		m_loadingLabel.text = p_message;
	}

	public void hideOverlay()
	{
		// Raycasts stay blocked until the fade-out completes.
		m_loadingOverlay.DOFade(0, FADE_TIME).OnComplete(() => {
			m_loadingOverlay.blocksRaycasts = false;
			m_loadingOverlay.interactable = false;
		});
	}

	private void addListeners()
	{
		m_reviveWithRewardedAdsButton.onClick.AddListener(OnReviveWithRewardedAdsButton);
		m_skipContinueButton.onClick.AddListener(OnSkipContinueButton);
		m_doubleSoulsButton.onClick.AddListener(OnDoubleSoulsButton);
		m_moreGamesButton.onClick.AddListener(OnMoreGamesButton);
		m_leaderboardButton.onClick.AddListener(OnLeaderboardButton);
		m_achievementsButton.onClick.AddListener(OnAchievementsButton);
		m_shareButton.onClick.AddListener(OnShareButton);
		m_exitButton.onClick.AddListener(OnExitButton);
	}

	private void removeListeners()
	{
		m_reviveWithRewardedAdsButton.onClick.RemoveListener(OnReviveWithRewardedAdsButton);
		m_skipContinueButton.onClick.RemoveListener(OnSkipContinueButton);
		m_doubleSoulsButton.onClick.RemoveListener(OnDoubleSoulsButton);
		m_moreGamesButton.onClick.RemoveListener(OnMoreGamesButton);
		m_leaderboardButton.onClick.RemoveListener(OnLeaderboardButton);
		m_achievementsButton.onClick.RemoveListener(OnAchievementsButton);
		m_shareButton.onClick.RemoveListener(OnShareButton);
		m_exitButton.onClick.RemoveListener(OnExitButton);
	}

	/* UI events */
	private void OnReviveWithRewardedAdsButton()
	{
		if (m_currentState != State.CONTINUE || m_reviveRequested) {
			return;
		}
		m_reviveRequested = true;
		reviveWithRewardedAd();
	}

	private void OnDoubleSoulsButton()
	{
		if (m_currentState == State.GAME_OVER && !m_soulsDoubled) {
			doubleSouls();
		}
	}

	private void OnMoreGamesButton()
	{
		if (m_currentState == State.GAME_OVER) {
			moreGames();
		}
	}

	private void OnLeaderboardButton()
	{
		if (m_currentState == State.GAME_OVER) {
			leaderboard();
		}
	}

	private void OnAchievementsButton()
	{
		if (m_currentState == State.GAME_OVER) {
			achievements();
		}
	}

	private void OnShareButton()
	{
		if (m_currentState == State.GAME_OVER) {
			share();
		}
	}

	/// <summary>
	/// Only once the double-souls offer is over, and with every doubling counted, since the souls
	/// are paid out on exit.
	/// </summary>
	private void OnExitButton()
	{
		if (m_currentState != State.GAME_OVER || !m_popupDone || m_exited) {
			return;
		}

		if (m_soulsDoubled && !m_adDoublingPlayed) {
			playAdDoubling();
		}
		m_exited = true;
		exit();
	}
}
