using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main menu notice of a completed daily challenge. It slides in, stays a few seconds and slides
/// out; pressing it raises openAction so its owner can open the daily challenges.
/// </summary>
public class DailyChallengeNotificationMain : ViewComponent
{
    public const float SHOW_DURATION = 4f;

    public RectTransform m_container;
    public TextMeshProUGUI m_descriptionLabel;
    public Button m_openButton;

    public event Action openAction = () => {};

    private Vector2 m_origin;
    private Sequence m_sequence;

    public override void initialize()
    {
        base.initialize();

        m_origin = m_container.anchoredPosition;
        m_openButton.onClick.RemoveListener(OnOpenPressed);
        m_openButton.onClick.AddListener(OnOpenPressed);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// The owner activates this object before calling, since it stays inactive between notices.
    /// </summary>
    public void showNotification(DailyChallengeState p_challenge)
    {
        if (m_sequence != null && m_sequence.IsActive())
        {
            m_sequence.Kill(false);
        }

        m_descriptionLabel.text = p_challenge.getDescription();

        // Starts one full width off to the right.
        Vector2 hidden = m_origin + Vector2.right * m_container.sizeDelta.x;
        m_container.anchoredPosition = hidden;

        AudioController.Play("UI-ClaimReward");

        m_sequence = DOTween.Sequence();
        m_sequence.Append(m_container.DOAnchorPos(m_origin, 0.5f).SetEase(Ease.OutBack));
        m_sequence.AppendInterval(SHOW_DURATION);
        m_sequence.Append(m_container.DOAnchorPos(hidden, 0.5f).SetEase(Ease.InBack));
        m_sequence.AppendCallback(hide);
    }

    private void hide()
    {
        m_container.anchoredPosition = m_origin;
        gameObject.SetActive(false);
    }

    private void OnOpenPressed()
    {
        if (m_sequence != null && m_sequence.IsActive())
        {
            m_sequence.Kill(false);
        }
        hide();

        openAction();
    }
}
