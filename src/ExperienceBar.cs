using System;
using System.Collections;
using DG.Tweening;
using GameDataEditor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Experience bar of the level-complete screen. animateLevelGain awards the run's experience,
/// levelling up and unlocking the level rewards, then fills the bar through every level gained;
/// finished turns true once the animation is over.
/// </summary>
public class ExperienceBar : ViewComponent
{
	/// <summary>
	/// Raised with the info toggle's value when the player asks for the experience tally.
	/// </summary>
	public event Action<bool> xpInfoTogglePressedAction = (a) => {};

	public Slider m_xpSlider = null;
	public TextMeshProUGUI m_levelLabel = null;
	public TextMeshProUGUI m_xpLabel = null;
	public TextMeshProUGUI m_xpGainedLabel = null;
	public GameObject m_levelUpContainer = null;
	public Toggle m_xpInfoToggle = null;

	private bool m_finished = false;
	private bool m_initialized = false;

	public bool finished {
		get { return m_finished; }
	}

	/// <summary>
	/// Experience for a run: every soul, ghost, boss (one per cleared room) and point of the
	/// highest streak counts with its GameSettings value.
	/// </summary>
	public static int getXpEarned(GameState p_gameState)
	{
		return p_gameState.totalSoulsCollected * GameSettings.SOUL_XP_VALUE
			+ p_gameState.totalGhostsDefeated * GameSettings.GHOST_XP_VALUE
			+ p_gameState.totalRoomsCleared * GameSettings.BOSS_XP_VALUE
			+ p_gameState.highestStreak * GameSettings.STREAK_XP_VALUE;
	}

	public override void initialize()
	{
		base.initialize();

		if (!m_initialized) {
			m_xpInfoToggle.onValueChanged.AddListener(OnXpInfoToggle);
			m_initialized = true;
		}

		m_finished = false;
		m_xpInfoToggle.isOn = false;
		m_levelUpContainer.SetActive(false);
		m_xpGainedLabel.text = string.Empty;

		LevelData levelData = m_dataController.playerData.levelData;
		showBar(levelData.level, levelData.xp);
	}

	/// <summary>
	/// The experience is saved at once; the bar then catches up level by level.
	/// </summary>
	public void animateLevelGain()
	{
		LevelData levelData = m_dataController.playerData.levelData;
		int startLevel = levelData.level;
		int startXp = levelData.xp;
		int xpEarned = getXpEarned(m_gameController.gameState);

		addXp(xpEarned);
		m_dataController.save();

		StartCoroutine(animateXp(startLevel, startXp, xpEarned));
	}

	/// <summary>
	/// Experience beyond a level's need carries over into the next level.
	/// </summary>
	private void addXp(int p_xp)
	{
		LevelData levelData = m_dataController.playerData.levelData;
		levelData.xp += p_xp;

		while (levelData.xp >= levelData.getXpNeededForLevel(levelData.level)) {
			int leftover = levelData.xp - levelData.getXpNeededForLevel(levelData.level);
			levelData.levelUp();
			levelData.xp = leftover;

			applyLevelRewards(levelData.level);
		}
	}

	/// <summary>
	/// A level can reveal a hidden charm, which becomes purchasable, and unlocks the flashlight
	/// that its progression row rewards.
	/// </summary>
	private void applyLevelRewards(int p_level)
	{
		PlayerData playerData = m_dataController.playerData;
		GDELevelProgressionData levelProgress = PlayerUtils.getLevelProgressData(p_level);

		if (levelProgress != null) {
			if (!string.IsNullOrEmpty(levelProgress.charmReward)) {
				CharmState charmState = playerData.charmData.getCharmState(levelProgress.charmReward);
				if (charmState != null && charmState.hidden) {
					charmState.hidden = false;
					charmState.isNew = true;
				}
			}

			if (!string.IsNullOrEmpty(levelProgress.flashlightReward)) {
				FlashlightState flashlightState = playerData.getFlashlightState(levelProgress.flashlightReward);
				if (flashlightState != null) {
					flashlightState.initialize();
				}
			}
		}

		m_controller.getController<AchievementsController>().OnLevelUp();
	}

	private IEnumerator animateXp(int p_level, int p_xp, int p_xpEarned)
	{
		LevelData levelData = m_dataController.playerData.levelData;
		int level = p_level;
		int xp = p_xp;
		int remaining = p_xpEarned;

		m_xpGainedLabel.text = string.Format("+{0} XP", p_xpEarned.ToString("N0"));
		showBar(level, xp);

		while (true) {
			int needed = levelData.getXpNeededForLevel(level);
			int target = Math.Min(xp + remaining, needed);

			bool filled = false;
			DOTween.To(() => m_xpSlider.value, x => m_xpSlider.value = x, target, 1f)
				.SetEase(Ease.Linear)
				.OnUpdate(()
					=>
					m_xpLabel.text = string.Format("{0}/{1}", Mathf.FloorToInt(m_xpSlider.value), needed)
				)
				.OnComplete(()
					=>
					filled = true
				);

			while (!filled) {
				yield return null;
			}

			remaining -= target - xp;
			xp = target;

			if (xp < needed) {
				break;
			}

			level++;
			xp = 0;
			showBar(level, xp);

			m_levelUpContainer.SetActive(true);
			m_levelUpContainer.transform.DOPunchScale(Vector3.one * 0.25f, 0.5f, 2, 1f);
			AudioController.Play("UI-ClaimReward");

			if (remaining <= 0) {
				break;
			}
		}

		showBar(levelData.level, levelData.xp);
		m_finished = true;
	}

	private void showBar(int p_level, int p_xp)
	{
		int needed = m_dataController.playerData.levelData.getXpNeededForLevel(p_level);

		m_xpSlider.maxValue = needed;
		m_xpSlider.value = p_xp;
		m_levelLabel.text = string.Format("LV {0}", p_level);
		m_xpLabel.text = string.Format("{0}/{1}", p_xp, needed);
	}

	private void OnXpInfoToggle(bool p_isOn)
	{
		xpInfoTogglePressedAction(p_isOn);
	}
}
