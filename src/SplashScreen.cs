using DG.Tweening;
using UnityEngine;

/// <summary>
/// Start-up splash: the logo fades in and out, and m_finished is set once SPLASH_TIME has passed.
/// LoadingState closes it when the data is ready as well.
/// </summary>
public class SplashScreen : View
{
	public const float SPLASH_TIME = 2.0f;
	public const float FADE_TIME = 0.5f;

	public CanvasGroup m_logo = null;

	/// <summary>
	/// Read by LoadingState every frame; stays set until the splash is opened again.
	/// </summary>
	public bool m_finished = false;

	private float m_timer = 0;
	private bool m_fadingOut = false;

	public override void open()
	{
		m_finished = false;
		m_fadingOut = false;
		m_timer = 0;

		m_logo.alpha = 0;
		m_logo.DOFade(1, FADE_TIME);
	}

	public override void update(float p_delta)
	{
		m_timer += p_delta;

		// The logo starts fading out one fade before the end, so it is gone when the splash
		// finishes.
		if (!m_fadingOut && m_timer >= SPLASH_TIME - FADE_TIME) {
			m_fadingOut = true;
			m_logo.DOFade(0, FADE_TIME);
		}

		if (m_timer >= SPLASH_TIME) {
			m_finished = true;
		}
	}
}
