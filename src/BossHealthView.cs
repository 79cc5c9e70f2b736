using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss's health bar. init starts it empty; animateFill moves it to the boss's current health,
/// which fills it on arrival and drains it as the boss is hurt.
/// </summary>
public class BossHealthView : ViewComponent
{
	public Slider m_healthSlider = null;

	private BossEntity m_boss = null;
	private Tweener m_fillTween = null;

	public void init(BossEntity p_boss)
	{
		m_boss = p_boss;

		if (m_fillTween != null && m_fillTween.IsActive()) {
			m_fillTween.Kill(false);
		}

		m_healthSlider.maxValue = m_boss.health.maxHealth;
		m_healthSlider.value = 0;
	}

	public void animateFill()
	{
		if (!m_boss) {
			return;
		}

		if (m_fillTween != null && m_fillTween.IsActive()) {
			m_fillTween.Kill(false);
		}

		float target = Mathf.Clamp(m_boss.health.currentHealth, 0, m_boss.health.maxHealth);
		m_fillTween = DOTween.To(() => m_healthSlider.value, x => m_healthSlider.value = x, target, 0.5f);
	}
}
