using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Charm tutorial shown on the flashlight screen until it has been finished once. Each press of the
/// next button moves to the next hint, with the pointer over that hint's target; after the last
/// hint the tutorial is marked finished and saved.
/// </summary>
public class TutorialContainer : ViewComponent
{
    private static readonly string[] HINTS =
    {
        "<color=#8dcbe7>CHARMS</color> give your flashlight special powers.",
        "Tap the <color=#8dcbe7>CHARM SLOTS</color> of your flashlight to open the charm menu.",
        "Buy charms with <color=#8dcbe7>SOULS</color>, then drag them into a free slot to equip them.",
        "Each charm costs <color=#8dcbe7>CHARM POINTS</color>. Equip more than you have and you can't play!"
    };

    public CanvasGroup m_canvasGroup;
    public TextMeshProUGUI m_hintLabel;
    public Button m_nextButton;
    public RectTransform m_pointer;
    /// <summary>
    /// What the pointer shows for each hint, by index; hints without a target hide the pointer.
    /// </summary>
    public RectTransform[] m_hintTargets;

    private int m_hint;
    private Tweener m_fadeTween;

    public override void initialize()
    {
        base.initialize();

        m_nextButton.onClick.RemoveListener(OnNextPressed);
        gameObject.SetActive(false);
    }

    public void startTutorial()
    {
        gameObject.SetActive(true);

        if (m_fadeTween != null && m_fadeTween.IsActive())
        {
            m_fadeTween.Kill(false);
        }
        m_canvasGroup.alpha = 0f;
        m_fadeTween = m_canvasGroup.DOFade(1f, 0.5f);

        m_nextButton.onClick.AddListener(OnNextPressed);
        showHint(0);
    }

    private void showHint(int p_hint)
    {
        m_hint = p_hint;
        m_hintLabel.text = HINTS[p_hint];

        RectTransform target = p_hint < m_hintTargets.Length ? m_hintTargets[p_hint] : null;
        m_pointer.gameObject.SetActive(target != null);
        if (target != null)
        {
            m_pointer.position = target.position;
        }
    }

    private void OnNextPressed()
    {
        AudioController.Play("UI-ClickDrop");

        if (m_hint + 1 < HINTS.Length)
        {
            showHint(m_hint + 1);
        }
        else
        {
            finishTutorial();
        }
    }

    /// <summary>
    /// Marks the charm tutorial finished and saves, which also unlocks the screen's back button
    /// and login rewards.
    /// </summary>
    private void finishTutorial()
    {
        m_nextButton.onClick.RemoveListener(OnNextPressed);

        PlayerData playerData = m_dataController.playerData;
        playerData.tutorialData.tutorialCharmFinished = true;
        m_dataController.save();

        if (m_fadeTween != null && m_fadeTween.IsActive())
        {
            m_fadeTween.Kill(false);
        }
        m_fadeTween = m_canvasGroup.DOFade(0f, 0.5f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
