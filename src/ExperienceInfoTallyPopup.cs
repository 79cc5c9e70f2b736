/*
 * Fills five labels from the run's game state when opened and stays hidden from initialize until
 * open is called. Each of the four lines uses the same count and GameSettings value as
 * ExperienceBar.getXpEarned, so the total label equals their sum.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Popup of the level-complete screen listing where the run's experience came from.
/// </summary>
public class ExperienceInfoTallyPopup : ViewComponent
{
	public TextMeshProUGUI m_soulsLabel = null;
	public TextMeshProUGUI m_ghostsLabel = null;
	public TextMeshProUGUI m_bossesLabel = null;
	public TextMeshProUGUI m_streakLabel = null;
	public TextMeshProUGUI m_totalLabel = null;

	public override void initialize()
	{
		base.initialize();
		gameObject.SetActive(false);
	}

	public void open()
	{
		GameState gameState = m_gameController.gameState;

		m_soulsLabel.text = tallyLine(gameState.totalSoulsCollected, GameSettings.SOUL_XP_VALUE);
		m_ghostsLabel.text = tallyLine(gameState.totalGhostsDefeated, GameSettings.GHOST_XP_VALUE);
		// Bosses are counted as cleared rooms, one boss per room.
		m_bossesLabel.text = tallyLine(gameState.totalRoomsCleared, GameSettings.BOSS_XP_VALUE);
		m_streakLabel.text = tallyLine(gameState.highestStreak, GameSettings.STREAK_XP_VALUE);
		m_totalLabel.text = string.Format("{0} XP", ExperienceBar.getXpEarned(gameState).ToString("N0"));

		gameObject.SetActive(true);
	}

	public void close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// For example 12 ghosts at 10 XP read "12 x 10 = 120".
	/// </summary>
	private string tallyLine(int p_count, int p_value)
	{
		// "N0" adds thousands separators for the current culture, so 1200 souls reads "1,200".
		return string.Format("{0} x {1} = {2}", p_count.ToString("N0"), p_value, (p_count * p_value).ToString("N0"));
	}
}
