using DG.Tweening;
using UnityEngine;

/// <summary>
/// Dimmed background behind a screen, faded in and out with the screen.
/// </summary>
public class UIBackground : ViewComponent
{
	public CanvasGroup m_canvasGroup = null;

	private Tweener m_fadeTween = null;

	/// <summary>
	/// Fades from p_from to p_to over p_duration seconds; it blocks touches while visible.
	/// </summary>
	public void fade(float p_from, float p_to, float p_duration)
	{
		if (m_fadeTween != null && m_fadeTween.IsActive()) {
			m_fadeTween.Kill(false);
		}

		m_canvasGroup.alpha = p_from;
		m_canvasGroup.blocksRaycasts = p_to > 0;
		m_fadeTween = m_canvasGroup.DOFade(p_to, p_duration);
	}
}
