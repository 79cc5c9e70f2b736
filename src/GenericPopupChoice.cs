/*
 * Shows a two-button popup. setPopupInfo fills the texts; open slides the container up from below
 * the screen while fading in the background. Close kills any running open tweens, slides and fades
 * out, then calls the base close. Both buttons and the back button raise their event first, then
 * ask the view controller to close the popup.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GenericPopupChoice : View
{
	public const float ANIMATION_TIME = 1.0f;

	public event System.Action closeAction = () => {};
	public event System.Action continueAction = () => {};

	/* Inspector Variables */
	public TextMeshProUGUI m_title = null;
	public TextMeshProUGUI m_body = null;

	public Button m_closeButton = null;
	public Button m_continueButton = null;

	public RectTransform m_container = null;
	public CanvasGroup m_background = null;

	/* Class Variables */
	private Tweener m_containerMove = null;
	private Tweener m_backgroundFade = null;
	private float m_containerPosY;

	public override void initialize(ApplicationController p_controller)
	{
		base.initialize(p_controller);

		// The laid-out position, kept as the target of every open.
		m_containerPosY = m_container.anchoredPosition.y;

		m_continueButton.onClick.AddListener(OnContinueButton);
		m_closeButton.onClick.AddListener(OnCloseButton);
	}

	public void setPopupInfo(string p_title, string p_body, bool p_fitText = false)
	{
		m_title.text = p_title;

		m_body.text = p_body;
		// Auto-sizing is set on every call, so omitting p_fitText turns it off again.
		m_body.enableAutoSizing = p_fitText;
	}

	public override void open()
	{
		float finalPosY = m_containerPosY;

		// Every open starts from below the screen with a clear background, whatever state the last
		// close left.
		m_container.anchoredPosition = new Vector2(m_container.anchoredPosition.x, getOutYPos());
		m_background.alpha = 0;

		// animate container in with background fade
		m_containerMove = m_container.DOAnchorPosY(finalPosY, ANIMATION_TIME).SetEase(Ease.OutBack);
		m_backgroundFade = m_background.DOFade(1, ANIMATION_TIME);
	}

	public void Update()
	{
		if (backButtonPressed) {
			OnCloseButton();
		}
	}

	public override void close()
	{
		// The open tweens are stopped so they cannot pull the container against the closing slide.
		if (m_containerMove != null && m_containerMove.IsActive()) {
			m_containerMove.Kill();
		}

		if (m_backgroundFade != null && m_backgroundFade.IsActive()) {
			m_backgroundFade.Kill();
		}

		m_container.DOAnchorPosY(getOutYPos(), ANIMATION_TIME).SetEase(Ease.InBack);
		// The base close runs only after the 1 s fade-out finishes.
		m_background.DOFade(0, ANIMATION_TIME).OnComplete(base.close);
	}

	private float getOutYPos()
	{
		// Example: target screen height 1920 and container height 800 give -960 - 400 = -1360.
		return -(m_viewController.targetScreenSize.y * 0.5f) - (m_container.sizeDelta.y * 0.5f);
	}

	/* UI events */
	private void OnCloseButton()
	{
		// The event fires before the close request, so handlers run while the popup is still open.
		closeAction();
		m_viewController.close(ViewDefinition.GENERIC_POPUP_CHOICE);
	}

	private void OnContinueButton()
	{
		continueAction();
		m_viewController.close(ViewDefinition.GENERIC_POPUP_CHOICE);
	}
}
