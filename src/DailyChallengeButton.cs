using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Badge on a daily challenges button counting the challenges that are complete but not yet
/// claimed.
/// </summary>
public class DailyChallengeButton : ViewComponent
{
    public GameObject m_badge;
    public TextMeshProUGUI m_badgeCount;

    private Tweener m_punchTween;

    public override void initialize()
    {
        base.initialize();
        refresh();
    }

    /// <summary>
    /// Recounts after a challenge was completed and punches the badge when something waits.
    /// </summary>
    public void checkForFinishedChallenges()
    {
        if (m_dataController == null)
        {
            initialize();
        }

        if (refresh() > 0)
        {
            if (m_punchTween != null && m_punchTween.IsActive())
            {
                m_punchTween.Kill(true);
            }
            m_punchTween = m_badge.transform.DOPunchScale(Vector3.one * 0.5f, 0.25f, 2, 1f);
        }
    }

    private int refresh()
    {
        int finished = 0;
        DailyChallengeData dailyChallengeData = m_dataController.playerData.dailyChallengeData;

        for (int i = 0; i < dailyChallengeData.currentChallenges.Count; i++)
        {
            DailyChallengeState challenge = dailyChallengeData.currentChallenges[i];
            if (challenge.complete && !challenge.claimed)
            {
                finished++;
            }
        }

        m_badge.SetActive(finished > 0);
        m_badgeCount.text = finished.ToString();
        return finished;
    }
}
