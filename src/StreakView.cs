using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game streak: every enemy defeated adds to the combo and refills the chain meter, which
/// drains over game time (faster or slower with the run's chain drain multiplier). The combo ends
/// when the meter runs out or the player is hurt.
/// </summary>
public class StreakView : ViewComponent
{
	public const float CHAIN_DURATION = 3f;

	public TextMeshProUGUI m_streakLabel = null;
	public Slider m_chainSlider = null;
	public GameObject m_heartMeter = null;

	private int m_lastCombo = 0;
	private float m_chainTimer = 0;
	private bool m_disabled = false;
	private Tweener m_punchTween = null;

	private void Start()
	{
		if (m_gameController == null) {
			initialize();
		}
		m_chainSlider.maxValue = 1;
	}

	private void Update()
	{
		GameState gameState = m_gameController != null ? m_gameController.gameState : null;
		if (m_disabled || gameState == null) {
			return;
		}

		// The defeated enemies count the combo; the view refills the chain meter when it grows.
		if (gameState.currentCombo < m_lastCombo) {
			m_lastCombo = gameState.currentCombo;
		}
		if (gameState.currentCombo > m_lastCombo) {
			m_lastCombo = gameState.currentCombo;
			m_chainTimer = CHAIN_DURATION;

			refresh();
			punch();
		}
		else if (gameState.currentCombo > 0) {
			m_chainTimer -= GameTime.delta * gameState.chainDrainMultiplier;
			if (m_chainTimer <= 0) {
				chainBreak();
			}
		}

		m_chainSlider.value = m_chainTimer / CHAIN_DURATION;
	}

	/// <summary>
	/// Shows the view again for a room with ghosts; the combo carries over between rooms.
	/// </summary>
	public void initializeForNewRoom()
	{
		if (m_gameController == null) {
			initialize();
		}

		m_disabled = false;
		gameObject.SetActive(true);

		GameState gameState = m_gameController.gameState;
		m_lastCombo = gameState.currentCombo;
		m_chainTimer = gameState.currentCombo > 0 ? CHAIN_DURATION : 0;

		refresh();
	}

	public void disableForTreasureRoom()
	{
		m_disabled = true;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The heart meter is hidden while the player has no heart containers.
	/// </summary>
	public void refreshHeartMeter(bool p_noHearts)
	{
		m_heartMeter.SetActive(!p_noHearts);
	}

	public void chainBreak()
	{
		if (m_gameController == null) {
			initialize();
		}

		GameState gameState = m_gameController.gameState;
		if (gameState != null) {
			gameState.currentCombo = 0;
		}
		m_lastCombo = 0;
		m_chainTimer = 0;
		m_chainSlider.value = 0;

		refresh();
	}

	private void refresh()
	{
		GameState gameState = m_gameController.gameState;
		int combo = gameState != null ? gameState.currentCombo : 0;
		m_streakLabel.text = string.Format("x{0}", combo);
	}

	private void punch()
	{
		if (m_punchTween != null && m_punchTween.IsActive()) {
			m_punchTween.Kill(true);
		}
		m_punchTween = m_streakLabel.transform.DOPunchScale(Vector3.one * 0.25f, 0.2f, 2, 1f);
	}
}
