using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// In-game banner announcing a completed daily challenge. It drops in, waits, sends its star to the
/// hud's star notification and rises out again.
/// </summary>
public class DailyChallengeNotification : ViewComponent
{
	public RectTransform m_container = null;
	public RectTransform m_starIcon = null;
	public TextMeshProUGUI m_descriptionLabel = null;

	private Vector2 m_origin = Vector2.zero;
	private Sequence m_sequence = null;

	public override void initialize()
	{
		base.initialize();

		m_origin = m_container.anchoredPosition;
		m_container.gameObject.SetActive(false);
	}

	public void onChallengeComplete(DailyChallengeState p_challenge)
	{
		// A running banner is completed first so two never overlap.
		if (m_sequence != null && m_sequence.IsActive()) {
			m_sequence.Kill(true);
		}

		m_descriptionLabel.text = p_challenge.getDescription();

		Vector2 hidden = m_origin + Vector2.up * m_container.sizeDelta.y;
		m_container.anchoredPosition = hidden;
		m_container.gameObject.SetActive(true);

		AudioController.Play("UI-ClaimReward");

		m_sequence = DOTween.Sequence();
		m_sequence.Append(m_container.DOAnchorPos(m_origin, 0.5f).SetEase(Ease.OutBack));
		m_sequence.AppendInterval(2f);
		m_sequence.AppendCallback(OnBannerShown);
		m_sequence.Append(m_container.DOAnchorPos(hidden, 0.5f).SetEase(Ease.InBack));
		m_sequence.AppendCallback(()
			=>
			m_container.gameObject.SetActive(false)
		);
	}

	private void OnBannerShown()
	{
		GameHud gameHud = m_viewController.getView<GameHud>(ViewDefinition.GAME_HUD);
		if (gameHud) {
			gameHud.turnOnStarNotification();
		}
	}
}
