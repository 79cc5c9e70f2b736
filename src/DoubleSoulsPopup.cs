using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offer to double the run's souls. The screen's double souls button answers it; the popup closes
/// when the double is granted or refused, or when the player declines.
/// </summary>
public class DoubleSoulsPopup : ViewComponent
{
	public CanvasGroup m_canvasGroup = null;
	public TextMeshProUGUI m_soulsLabel = null;
	public Button m_closeButton = null;

	private Tweener m_fadeTween = null;

	public override void initialize()
	{
		base.initialize();

		m_closeButton.onClick.RemoveListener(close);
		m_closeButton.onClick.AddListener(close);
		gameObject.SetActive(false);
	}

	public void open()
	{
		m_soulsLabel.text = string.Format("DOUBLE YOUR {0} SOULS?", m_gameController.gameState.totalSoulsCollected.ToString("N0"));

		gameObject.SetActive(true);
		m_canvasGroup.interactable = true;
		m_canvasGroup.blocksRaycasts = true;

		if (m_fadeTween != null && m_fadeTween.IsActive()) {
			m_fadeTween.Kill(false);
		}
		m_canvasGroup.alpha = 0;
		m_fadeTween = m_canvasGroup.DOFade(1, 0.25f);
	}

	/// <summary>
	/// Stops taking input at once and deactivates after the fade, which is what the screen waits
	/// for.
	/// </summary>
	public void close()
	{
		if (!gameObject.activeSelf) {
			return;
		}

		m_canvasGroup.interactable = false;
		m_canvasGroup.blocksRaycasts = false;

		if (m_fadeTween != null && m_fadeTween.IsActive()) {
			m_fadeTween.Kill(false);
		}
		m_fadeTween = m_canvasGroup.DOFade(0, 0.25f).OnComplete(()
			=>
			gameObject.SetActive(false)
		);
	}
}
