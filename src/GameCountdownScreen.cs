/*
 * Shows a 3-2-1 countdown: update drains a one-second timer, steps and punches the number, and
 * switches to GAME_UPDATE after 3.
 */
using DG.Tweening;
using TMPro;

public class GameCountdownScreen : View
{
	public TextMeshProUGUI m_textMeshPro = null;

	private int m_time = 0;
	private float m_countdownTimer = 0;

	public override void open()
	{
		m_time = 3;
		m_countdownTimer = 1;
		punchText();
	}

	public override void update(float p_delta)
	{
		m_countdownTimer -= p_delta;

		// Overshoot below zero is dropped, since the timer resets to exactly 1.
		if (m_countdownTimer <= 0) {
			m_time--;
			m_countdownTimer = 1;

			if (m_time <= 0) {
				m_stateController.changeState(StateDefinition.GAME_UPDATE);
			}
			else {
				punchText();
			}
		}
	}

	private void punchText()
	{
		m_textMeshPro.text = m_time.ToString();
		m_textMeshPro.rectTransform.DOPunchScale(UnityEngine.Vector3.up, 0.25f, 2, 1f);
	}
}
