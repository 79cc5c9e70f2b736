/*
 * Drives a full-screen dark overlay with a cutout hole, tweening the cutout's sizeDelta with
 * DOTween. Points are scaled by the view controller's pixelsPerUnit into anchored positions. The
 * close methods shrink the cutout from m_maxSize to p_radius and leave the overlay up. animateOpen
 * and reveal grow the cutout and hide everything through deactivateOverlay once the tween
 * completes.
 */
using UnityEngine;
using DG.Tweening;

public class DarkOverlayController : Controller {

    public Canvas m_canvas;
    public RectTransform m_cutout;
    public RectTransform m_overlay;

    /// <summary>
    /// The size the cutout starts from when closing and grows to when opening.
    /// </summary>
    private float m_maxSize = 568f;

    public void setupOverlay(){
        m_overlay.gameObject.SetActive (true);
        m_cutout.gameObject.SetActive (true);
        m_cutout.sizeDelta = Vector2.zero;
    }

    public void setCanvasOrder (int p_order) {
        m_canvas.sortingOrder = p_order;
    }

    //- for notifications or other popper elements
    public void animateCloseOnUIElement (Vector2 p_uiPoint, float duration, float p_radius = 0f) {
        setupOverlay ();
        m_cutout.anchoredPosition = p_uiPoint * m_viewController.pixelsPerUnit;
        m_cutout.sizeDelta = new Vector2 (m_maxSize, m_maxSize);
        m_cutout.DOSizeDelta (new Vector2 (p_radius, p_radius), duration);
    }

    //- for all other mask movements
    public void animateClose (Vector2 p_point, float p_duration, float p_radius = 0f) {
        setupOverlay ();
        m_cutout.anchoredPosition = p_point * m_viewController.pixelsPerUnit;
        // This downward pixelOffset shift is the only difference from animateCloseOnUIElement.
        m_cutout.anchoredPosition += Vector2.down * m_viewController.pixelOffset;
        m_cutout.sizeDelta = new Vector2 (m_maxSize, m_maxSize);
        m_cutout.DOSizeDelta (new Vector2 (p_radius, p_radius), p_duration);
    }

    /// <summary>
    /// Keeps the current position and size and skips setupOverlay, so it continues from an earlier
    /// close.
    /// </summary>
    public void animateCloseNoReset(Vector2 p_point, float p_duration, float p_radius = 0f, Ease ease = Ease.Linear) {
        m_cutout.DOSizeDelta(new Vector2(p_radius, p_radius), p_duration).SetEase(ease);
    }

    public void animateOpen (Vector2 p_point, float p_duration) {
        setupOverlay();
        Vector2 scale = new Vector2(m_maxSize, m_maxSize);
        m_cutout.anchoredPosition = p_point * m_viewController.pixelsPerUnit;

        m_cutout.DOSizeDelta (scale, p_duration).OnComplete(deactivateOverlay);
    }

    public void reveal (Vector2 p_point, float p_duration) {
        // Does not call setupOverlay, so it shows only if the overlay is already active. A size of
        // twice the screen height lets the hole clear the screen from any point.
        m_cutout.anchoredPosition = p_point * m_viewController.pixelsPerUnit;

        Vector2 revealRadius = (Screen.height * 2f) * Vector2.one;
        m_cutout.DOSizeDelta(revealRadius, p_duration).OnComplete(deactivateOverlay);
    }

    public void deactivateOverlay(){
        m_overlay.gameObject.SetActive (false);
        m_cutout.gameObject.SetActive (false);
        m_cutout.sizeDelta = Vector2.zero;
    }
}
