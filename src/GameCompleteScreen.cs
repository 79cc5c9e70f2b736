/*
 * Runs the end-of-game results screen. Open resets the doubled flag, initializes the experience
 * bar and both popups, wires listeners, then starts a coroutine. The coroutine plays an intro,
 * applies an automatic soul doubling if one was obtained, and offers the double-souls popup. It
 * waits for that popup to close, plays a second doubling if soulsDoubled was set meanwhile, and
 * finally animates level gain. Buttons are forwarded as events; exit and share fire only once the
 * experience bar reports finished, and remove-ads purchase callbacks show and hide a loading
 * overlay.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameCompleteScreen : ZennoMexView
{
	/// <summary>
	/// Each event starts with an empty delegate, so it can be invoked without a null check even
	/// when nobody subscribes.
	/// </summary>
	public event System.Action doubleSouls = () => {};
	public event System.Action exit = () => {};
	public event System.Action share = () => {};

	/* Inspector Variables */
	public RectTransform m_molliHappyRect = null;
	public GameObject m_circleMask = null;
	public GameObject m_lightMask = null;

	[Space]
	public CanvasGroup m_soulDoublerMaskBackground = null;
	public CanvasGroup m_soulDoublerEffectOverlay = null;

	public GameObject m_x2Multiplier = null;
	public GameObject m_x2Particle = null;
	public GameObject m_x4Multiplier = null;
	public GameObject m_x4Particle = null;

	[Space]
	public SoulCounterView m_soulsEarnedCounter = null;

	public ExperienceBar m_experienceBar = null;
	public ExperienceInfoTallyPopup m_experienceInfoTallyPopup = null;

	public DoubleSoulsPopup m_doubleSoulsPopup = null;

	public Button m_doubleSoulsButton = null;

	public IAPItem m_removeAdsItem = null;

	public Button m_shareButton = null;
	public Button m_exitButton = null;
	public CanvasGroup m_exitButtonOverlay = null;

	[Space]
	public CanvasGroup m_loadingOverlay = null;
	public TMPro.TextMeshProUGUI m_loadingLabel = null;

	/* Class Variables */
	private bool m_soulsDoubled = false;

	/// <summary>
	/// Public setter: completeSequence reads this only after the double-souls popup has gone
	/// inactive, so it must be set to true before the popup hides for the second doubling to play.
	/// </summary>
	public bool soulsDoubled {
		get { return m_soulsDoubled; }
		set { m_soulsDoubled = value; }
	}

	public override void open()
	{
		// Reset on every open so a choice from an earlier game cannot trigger a doubling now.
		m_soulsDoubled = false;
		m_experienceBar.initialize();
		m_experienceInfoTallyPopup.initialize();

		m_doubleSoulsPopup.initialize();

		// Paired with removeListeners in close.
		addListeners();

		StartCoroutine(completeSequence());
	}

	public override void close()
	{
		// Listeners come off before the base close, matching the addListeners call made in open.
		removeListeners();
		base.close();
	}

	private IEnumerator completeSequence()
	{
		// With ads already removed the purchase item is hidden; otherwise it is bound to its
		// product id.
		if (m_dataController.playerData.adsRemoved) {
			m_removeAdsItem.gameObject.SetActive(false);
		}
		else {
			m_removeAdsItem.setItemId("Remove Ads");
		}

		AudioController.Play("Continue");

		m_molliHappyRect.DOPunchScale(Vector2.one * 0.25f, 1, 2, 10);
		// Loops forever (-1) in yoyo mode, pulsing the exit overlay up to alpha 1 and back every
		// 0.5 s; nothing in this class stops it.
		m_exitButtonOverlay.DOFade(1, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

		yield return new WaitForSeconds(1);

		// An owned soul doubler doubles the souls automatically, before the player is offered the
		// popup.
		if (m_dataController.playerData.soulDoublerObtained) {
			yield return StartCoroutine(doubleSoulsAnimation());
		}

		// The popup is offered only after the gameplay tutorial is done and only when at least one
		// soul was collected; otherwise the wait loop below passes at once.
		if (m_dataController.playerData.tutorialData.tutorialGameplayFinished &&
		    m_gameController.gameState.totalSoulsCollected > 0) {
			m_doubleSoulsPopup.open();
		}
		// Polls once per frame until the popup object is inactive, so the sequence stays here for
		// as long as the popup is on screen.
		while (m_doubleSoulsPopup.gameObject.activeSelf) {
			yield return null;
		}

		// Doubling here after the automatic one gives x4 in total, which doubleSoulsAnimation
		// detects by the x2 marker already being active.
		if (m_soulsDoubled) {
			yield return StartCoroutine(doubleSoulsAnimation());
		}

		m_experienceBar.animateLevelGain();
	}

	private IEnumerator doubleSoulsAnimation()
	{
		// Picks x2 or x4 visuals. If the x2 marker is already active from an earlier doubling,
		// this is the second one, so x4 is shown and x2 hidden. Example: with the doubler owned
		// and the popup accepted, the first call shows x2 and the second shows x4.
		bool isx4 = false;
		GameObject multiplier = m_x2Multiplier;
		GameObject particle = m_x2Particle;

		if (m_x2Multiplier.activeInHierarchy) {
			isx4 = true;
			multiplier = m_x4Multiplier;
			particle = m_x4Particle;
		}

		// The mask background blocks input for the whole animation and is released again at the
		// end.
		m_soulDoublerMaskBackground.blocksRaycasts = true;
		m_soulDoublerMaskBackground.interactable = true;
		m_soulDoublerMaskBackground.DOFade(1, 0.25f);

		multiplier.getRect().DOShakeAnchorPos(0.5f, 100);

		m_soulDoublerEffectOverlay.DOFade(1, 0.5f);

		AudioController.Play("UI-ClaimReward");

		// The waits add up to 1.5 s (0.5 + 0.25 + 0.25 + 0.5) before the coroutine returns to
		// completeSequence.
		yield return new WaitForSeconds(0.5f);

		m_soulDoublerEffectOverlay.getRect().DOScale(Vector3.one * 1.2f, 0.5f).SetEase(Ease.OutBack);

		yield return new WaitForSeconds(0.25f);

		m_soulDoublerEffectOverlay.DOFade(0, 0.25f);

		// Example: 30 souls become 60, and the counter animates from 30 to 60 starting at the
		// double-souls button. A second call takes 60 to 120, four times the original.
		int presentSouls = m_gameController.gameState.totalSoulsCollected;
		int doubledSouls = presentSouls * 2;

		// animate counting the ramaining souls and deposting them into souls counter
		m_soulsEarnedCounter.createRewardFlow(
			presentSouls,
			doubledSouls,
			m_doubleSoulsButton.GetComponent<RectTransform>(),
			false
		);

		// The game state is updated at once, so a second call doubles the already doubled total.
		m_gameController.gameState.totalSoulsCollected = doubledSouls;

		AudioController.Play("Pickup-Heart");

		if (isx4) {
			m_x2Multiplier.SetActive(false);
			m_x2Particle.SetActive(false);
		}

		multiplier.SetActive(true);
		particle.SetActive(true);

		yield return new WaitForSeconds(0.25f);

		m_soulDoublerMaskBackground.blocksRaycasts = false;
		m_soulDoublerMaskBackground.interactable = false;
		m_soulDoublerMaskBackground.DOFade(0, 0.5f);

		yield return new WaitForSeconds(0.5f);
	}

	public void addListeners()
	{
		// Each call adds another subscription, and the C# events subscribe again even if already
		// subscribed, so this must stay paired one-to-one with removeListeners.
		m_doubleSoulsButton.onClick.AddListener(OnDoubleSoulsButton);
		m_exitButton.onClick.AddListener(OnExitButton);
		m_shareButton.onClick.AddListener(OnShare);

		m_experienceBar.xpInfoTogglePressedAction += OnToggleExperienceInfo;

		m_removeAdsItem.purchaseStartedHandler += OnPurchaseStarted;
		m_removeAdsItem.purchaseCompleteHandler += OnPurchaseComplete;
		m_removeAdsItem.purchaseFailureHandler += OnPurchaseFailure;
	}

	public void removeListeners()
	{
		m_doubleSoulsButton.onClick.RemoveListener(OnDoubleSoulsButton);
		m_exitButton.onClick.RemoveListener(OnExitButton);
		m_shareButton.onClick.RemoveListener(OnShare);

		m_experienceBar.xpInfoTogglePressedAction -= OnToggleExperienceInfo;

		m_removeAdsItem.purchaseStartedHandler -= OnPurchaseStarted;
		m_removeAdsItem.purchaseCompleteHandler -= OnPurchaseComplete;
		m_removeAdsItem.purchaseFailureHandler -= OnPurchaseFailure;
	}

	/* UI events */
	public void OnDoubleSoulsButton()
	{
		doubleSouls();
	}

	public void OnExitButton()
	{
		// Exit is ignored until the experience bar has finished animating.
		if (m_experienceBar.finished) {
			exit();
		}
	}

	public void OnShare()
	{
		if (m_experienceBar.finished) {
			share();
		}
	}

	private void OnToggleExperienceInfo(bool p_value)
	{
		// The experience bar's toggle state maps directly onto opening or closing the tally popup.
		if (p_value) {
			m_experienceInfoTallyPopup.open();
		}
		else {
			m_experienceInfoTallyPopup.close();
		}
	}

	private void OnPurchaseStarted(string p_id)
	{
		showOverlay("CONNECTING TO STORE...");
	}

	/// <summary>
	/// Success and failure both only hide the overlay; nothing else on this screen reacts to the
	/// purchase result.
	/// </summary>
	private void OnPurchaseComplete(EasyMobile.IAPProduct p_product)
	{
		hideOverlay();
	}

	private void OnPurchaseFailure(EasyMobile.IAPProduct p_product)
	{
		hideOverlay();
	}

	public void showOverlay(string p_message)
	{
		// Input is blocked immediately, before the fade-in starts.
		m_loadingOverlay.blocksRaycasts = true;
		m_loadingOverlay.interactable = true;

		m_loadingOverlay.DOFade(1, 0.5f);

		m_loadingLabel.text = p_message;
	}

	public void hideOverlay()
	{
		// Input beneath stays blocked until the 0.5 s fade-out completes, and only then is
		// released.
		m_loadingOverlay.DOFade(0, 0.5f).OnComplete(()
			=>
			{
				m_loadingOverlay.blocksRaycasts = false;
				m_loadingOverlay.interactable = false;
			}
		);
	}
}
