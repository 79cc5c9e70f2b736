/*
 * One slot of a heart, holding a lit flag and its two canvas groups. setActive sets the flag and
 * the alphas together, and flashes the overlay out over 0.5 seconds when lit. fade clears the flag
 * at once and returns the alpha tween. The active setter changes only the flag, with no visual
 * change.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HeartPieceFragment : ViewComponent
{
    public CanvasGroup m_heartPiece;
    public CanvasGroup m_overlay;
    public RectTransform m_center;

    private bool m_active;

    public bool active
    {
        get { return m_active; }
        set { m_active = value; }
    }

    public void setActive(bool p_active)
    {
        m_active = p_active;
        m_heartPiece.alpha = m_active ? 1 : 0;
        m_overlay.alpha = m_active ? 1 : 0;
        
        if (m_active)
        {
            m_overlay.DOFade(0, 0.5f);
        }
    }

    public Tweener fade()
    {
        m_active = false;
        return m_heartPiece.DOFade(0, 0.5f);
    }
}
