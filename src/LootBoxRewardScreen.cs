using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one reward at a time in the card that fits it (store item, charm, flashlight or
/// ectoplasm); the charm, flashlight and ectoplasm cards also grant what they show. Closing a card
/// raises closeComplete once its animation is done; the view stays open for the next reward until
/// its opener closes it.
/// </summary>
public class LootBoxRewardScreen : ZennoMexView
{
	public const float ANIMATION_TIME = 0.5f;

	/// <summary>
	/// Raised each time a reward card has finished closing; handlers persist between rewards.
	/// </summary>
	public event System.Action closeComplete = () => {};

	/* Inspector Variables */
	public CanvasGroup m_background = null;
	public RectTransform m_container = null;

	public iAPRewardPopup m_iapRewardPopup = null;
	public CharmRewardPopup m_charmRewardPopup = null;
	public FlashlightRewardPopup m_flashlightRewardPopup = null;
	public EctoplasmRewardPopup m_ectoplasmRewardPopup = null;

	public Button m_closeButton = null;

	/* Class Variables */
	private bool m_closing = false;

	public override void initialize(ApplicationController p_controller)
	{
		base.initialize(p_controller);

		m_iapRewardPopup.initialize();
		m_charmRewardPopup.initialize();
		m_flashlightRewardPopup.initialize();
		m_ectoplasmRewardPopup.initialize();
	}

	public override void open()
	{
		m_closing = true;
		m_container.localScale = Vector3.zero;

		m_background.alpha = 0;
		m_background.DOFade(1, ANIMATION_TIME);

		m_closeButton.onClick.AddListener(OnCloseButton);
	}

	public override void close()
	{
		m_closeButton.onClick.RemoveListener(OnCloseButton);
		base.close();
	}

	public void setupIapReward(string p_id)
	{
		show(m_iapRewardPopup);
		m_iapRewardPopup.setItem(p_id);
	}

	/// <summary>
	/// The charm is given as owned; one owned already is a duplicate, which the card pays out in
	/// ectoplasm.
	/// </summary>
	public void setupCharmReward(CharmState p_state)
	{
		show(m_charmRewardPopup);
		m_charmRewardPopup.setCharm(p_state.id, true);
		m_dataController.save();
	}

	/// <summary>
	/// The flashlight is unlocked and given as owned; the card saves.
	/// </summary>
	public void setupFlashlightReward(FlashlightState p_state)
	{
		show(m_flashlightRewardPopup);
		m_flashlightRewardPopup.setFlashlight(p_state.id, true);
	}

	public void setupEctoplasmReward(int p_amount)
	{
		show(m_ectoplasmRewardPopup);
		m_ectoplasmRewardPopup.setEctoplasmIncrease(p_amount);
		m_dataController.save();
	}

	/// <summary>
	/// Only the given card is shown; the container pops in with it.
	/// </summary>
	private void show(ViewComponent p_popup)
	{
		m_iapRewardPopup.gameObject.SetActive(p_popup == m_iapRewardPopup);
		m_charmRewardPopup.gameObject.SetActive(p_popup == m_charmRewardPopup);
		m_flashlightRewardPopup.gameObject.SetActive(p_popup == m_flashlightRewardPopup);
		m_ectoplasmRewardPopup.gameObject.SetActive(p_popup == m_ectoplasmRewardPopup);

		m_closing = false;
		DOTween.Kill(m_container);
		m_container.localScale = Vector3.zero;
		m_container.DOScale(Vector3.one, ANIMATION_TIME).SetEase(Ease.OutBack);

		AudioController.Play("UI-ClaimReward");
	}

	/* UI events */
	private void OnCloseButton()
	{
		// Ignored while no card is shown or one is already closing, so one card raises
		// closeComplete once.
		if (m_closing) {
			return;
		}
		m_closing = true;

		DOTween.Kill(m_container);
		m_container.DOScale(Vector3.zero, ANIMATION_TIME).SetEase(Ease.InBack).OnComplete(() => {
			closeComplete();
		});
	}
}
