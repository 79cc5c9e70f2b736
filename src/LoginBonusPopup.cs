using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;

/// <summary>
/// Daily login reward: shows the rewards of the current cycle (LoginBonusData.loginRewards, rolled by
/// LoginBonusController) with today's one highlighted. Claim pays today's reward once, stamps the
/// claim day and moves the cycle on; after the last reward the cycle starts over and is rerolled
/// on the next login.
/// </summary>
public class LoginBonusPopup : ZennoMexView
{
	/// <summary>
	/// The parts showing one reward of the cycle.
	/// </summary>
	[Serializable]
	public class RewardEntry
	{
		public TextMeshProUGUI m_dayLabel = null;
		public TextMeshProUGUI m_amountLabel = null;
		public GameObject m_claimedMark = null;
		public GameObject m_highlight = null;
	}

	/* Inspector Variables */
	public RewardEntry m_firstReward = null;
	public RewardEntry m_secondReward = null;
	public RewardEntry m_thirdReward = null;

	public Button m_claimButton = null;
	public RectTransform m_container = null;

	/* Class Variables */
	private RewardEntry[] m_entries;

	public override void initialize(ApplicationController p_controller)
	{
		base.initialize(p_controller);

		m_entries = new RewardEntry[] { m_firstReward, m_secondReward, m_thirdReward };
	}

	public override void open()
	{
		refresh();

		m_container.localScale = Vector3.zero;
		m_container.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);

		m_claimButton.interactable = true;
		m_claimButton.onClick.AddListener(OnClaimButton);
	}

	public override void close()
	{
		m_claimButton.onClick.RemoveListener(OnClaimButton);
		base.close();
	}

	private void refresh()
	{
		LoginBonusData loginBonusData = m_dataController.playerData.loginBonusData;

		for (int i = 0; i < m_entries.Length; i++) {
			RewardEntry entry = m_entries[i];
			bool hasReward = i < loginBonusData.loginRewards.Count;

			entry.m_dayLabel.text = string.Format("DAY {0}", i + 1);
			entry.m_amountLabel.text = hasReward ? toRewardText(new GDELoginBonusRewardData(loginBonusData.loginRewards[i].id)) : string.Empty;
			entry.m_claimedMark.SetActive(hasReward && loginBonusData.loginRewards[i].claimed);
			entry.m_highlight.SetActive(i == loginBonusData.rewardBonusIndex);
		}
	}

	/// <summary>
	/// e.g. "+300 SOULS", or both amounts on two lines when a reward holds both.
	/// </summary>
	private static string toRewardText(GDELoginBonusRewardData p_reward)
	{
		string text = string.Empty;
		if (p_reward.souls > 0) {
			text = string.Format("+{0} SOULS", p_reward.souls.ToString("N0"));
		}
		if (p_reward.ectoplasm > 0) {
			text += (text.Length > 0 ? "\n" : string.Empty) + string.Format("+{0} ECTOPLASM", p_reward.ectoplasm.ToString("N0"));
		}
		return text;
	}

	/* UI events */
	private void OnClaimButton()
	{
		// Detached right away so a second tap during the closing animation pays nothing.
		m_claimButton.onClick.RemoveListener(OnClaimButton);
		m_claimButton.interactable = false;

		LoginBonusData loginBonusData = m_dataController.playerData.loginBonusData;
		int index = loginBonusData.rewardBonusIndex;

		if (index < loginBonusData.loginRewards.Count && !loginBonusData.loginRewards[index].claimed) {
			LoginBonusRewardState rewardState = loginBonusData.loginRewards[index];
			GDELoginBonusRewardData reward = new GDELoginBonusRewardData(rewardState.id);

			if (reward.souls > 0) {
				m_economyController.giveSoulCurrency(reward.souls, GameSettings.LOGIN_BONUS_ITEM_TYPE);
			}
			if (reward.ectoplasm > 0) {
				m_economyController.giveEctoplasmCurrency(reward.ectoplasm, GameSettings.LOGIN_BONUS_ITEM_TYPE);
			}
			rewardState.claimed = true;
		}

		// Today's midnight is stored, so the next reward shows from tomorrow on. Back at index 0
		// the controller rolls new rewards at the next login.
		loginBonusData.lastRewardClaimTime = DateTime.Today.Ticks;
		loginBonusData.rewardBonusIndex = (index + 1) % Mathf.Max(1, loginBonusData.loginRewards.Count);
		m_dataController.save();

		AudioController.Play("UI-ClaimReward");
		refresh();

		MainMenuHud mainMenuHud = m_viewController.getView<MainMenuHud>(ViewDefinition.MAIN_MENU_HUD);
		if (mainMenuHud) {
			mainMenuHud.refresh();
		}

		m_container.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).SetDelay(0.5f).OnComplete(() => {
			m_viewController.close(ViewDefinition.LOGIN_BONUS_POPUP);
		});
	}
}
