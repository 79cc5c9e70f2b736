using System;
using DG.Tweening;
using GameDataEditor;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Today's three challenges (DailyChallengeData.currentChallenges): progress, the reward a finished
/// one pays when claimed, and a reroll of an unfinished one for souls. Once all three are claimed
/// the loot box opens once for a random charm, or ectoplasm when that charm is owned already.
/// </summary>
public class DailyChallengesPopup : ZennoMexView
{
	/// <summary>
	/// Ectoplasm the loot box pays when its charm is owned already.
	/// </summary>
	public const int LOOT_BOX_ECTOPLASM = 100;

	/// <summary>
	/// The parts showing one challenge.
	/// </summary>
	[Serializable]
	public class ChallengeEntry
	{
		public TextMeshProUGUI m_description = null;
		public TextMeshProUGUI m_progress = null;
		public TextMeshProUGUI m_reward = null;
		public Button m_claimButton = null;
		public Button m_rerollButton = null;
		public TextMeshProUGUI m_rerollCost = null;
		public GameObject m_claimedMark = null;
	}

	/// <summary>
	/// Raised when the popup closes, however it was closed.
	/// </summary>
	public event System.Action closeAction = () => {};

	/* Inspector Variables */
	public ChallengeEntry m_firstChallenge = null;
	public ChallengeEntry m_secondChallenge = null;
	public ChallengeEntry m_thirdChallenge = null;

	public Button m_lootBoxButton = null;
	public TextMeshProUGUI m_lootBoxLabel = null;
	public Button m_closeButton = null;
	public RectTransform m_container = null;

	/* Class Variables */
	private ChallengeEntry[] m_entries;
	private UnityAction[] m_claimActions;
	private UnityAction[] m_rerollActions;
	private LootBoxRewardScreen m_rewardScreen = null;

	public override void initialize(ApplicationController p_controller)
	{
		base.initialize(p_controller);

		m_entries = new ChallengeEntry[] { m_firstChallenge, m_secondChallenge, m_thirdChallenge };
		m_claimActions = new UnityAction[m_entries.Length];
		m_rerollActions = new UnityAction[m_entries.Length];
		for (int i = 0; i < m_entries.Length; i++) {
			int index = i;
			m_claimActions[i] = () => claim(index);
			m_rerollActions[i] = () => reroll(index);
		}
	}

	public override void open()
	{
		m_container.localScale = Vector3.zero;
		m_container.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);

		for (int i = 0; i < m_entries.Length; i++) {
			m_entries[i].m_claimButton.onClick.AddListener(m_claimActions[i]);
			m_entries[i].m_rerollButton.onClick.AddListener(m_rerollActions[i]);
		}
		m_lootBoxButton.onClick.AddListener(OnLootBoxButton);
		m_closeButton.onClick.AddListener(OnCloseButton);

		refresh();
	}

	public override void close()
	{
		for (int i = 0; i < m_entries.Length; i++) {
			m_entries[i].m_claimButton.onClick.RemoveListener(m_claimActions[i]);
			m_entries[i].m_rerollButton.onClick.RemoveListener(m_rerollActions[i]);
		}
		m_lootBoxButton.onClick.RemoveListener(OnLootBoxButton);
		m_closeButton.onClick.RemoveListener(OnCloseButton);

		closeAction();
		base.close();
	}

	public override void update(float p_delta)
	{
		// Ignored while a reward is shown over the popup.
		if (m_rewardScreen == null && backPressedLastFrame()) {
			OnCloseButton();
		}
	}

	private void refresh()
	{
		PlayerData playerData = m_dataController.playerData;
		DailyChallengeData challengeData = playerData.dailyChallengeData;

		for (int i = 0; i < m_entries.Length; i++) {
			ChallengeEntry entry = m_entries[i];
			DailyChallengeState challenge = i < challengeData.currentChallenges.Count ? challengeData.currentChallenges[i] : null;
			if (challenge == null) {
				entry.m_description.text = string.Empty;
				entry.m_progress.text = string.Empty;
				entry.m_reward.text = string.Empty;
				entry.m_rerollCost.text = string.Empty;
				entry.m_claimButton.gameObject.SetActive(false);
				entry.m_rerollButton.gameObject.SetActive(false);
				entry.m_claimedMark.SetActive(false);
				continue;
			}

			entry.m_description.text = challenge.getDescription();
			entry.m_progress.text = string.Format("{0}/{1}", Mathf.Min(challenge.count, challenge.maxCount), challenge.maxCount);
			entry.m_reward.text = string.Format("+{0} SOULS  +{1} ECTOPLASM", challenge.getSoulReward().ToString("N0"), challenge.getEctoplasmReward().ToString("N0"));

			// Claim shows for a finished challenge until it is claimed; reroll only for an
			// unfinished one, and only when the souls suffice.
			entry.m_claimButton.gameObject.SetActive(challenge.complete && !challenge.claimed);
			entry.m_claimedMark.SetActive(challenge.claimed);

			int rerollCost = challenge.getRerollCost();
			bool affordable = playerData.souls >= rerollCost;
			entry.m_rerollButton.gameObject.SetActive(!challenge.complete);
			entry.m_rerollButton.interactable = affordable;
			entry.m_rerollCost.text = affordable
				? rerollCost.ToString("N0")
				: string.Format("<color={0}>{1}</color>", GameSettings.NOT_ENOUGH_CURRENCY_COLOR, rerollCost.ToString("N0"));
		}

		int claimedCount = challengeData.currentChallenges.FindAll(x => x.claimed).Count;
		m_lootBoxButton.interactable = lootBoxReady;
		m_lootBoxLabel.text = challengeData.lootBox.claimed ? "OPENED" : string.Format("{0}/{1}", claimedCount, m_entries.Length);
	}

	/// <summary>
	/// The loot box opens once a day, after every challenge of the day has been claimed.
	/// </summary>
	private bool lootBoxReady {
		get {
			DailyChallengeData challengeData = m_dataController.playerData.dailyChallengeData;
			return !challengeData.lootBox.claimed &&
				challengeData.currentChallenges.Count > 0 &&
				challengeData.currentChallenges.TrueForAll(x => x.claimed);
		}
	}

	private void refreshCounters()
	{
		MainMenuHud mainMenuHud = m_viewController.getView<MainMenuHud>(ViewDefinition.MAIN_MENU_HUD);
		if (mainMenuHud) {
			mainMenuHud.refresh();
		}
	}

	/// <summary>
	/// Pays a finished challenge's souls and ectoplasm once and counts it as completed.
	/// </summary>
	private void claim(int p_index)
	{
		PlayerData playerData = m_dataController.playerData;
		if (p_index >= playerData.dailyChallengeData.currentChallenges.Count) {
			return;
		}

		DailyChallengeState challenge = playerData.dailyChallengeData.currentChallenges[p_index];
		if (!challenge.complete || challenge.claimed) {
			return;
		}

		challenge.claimed = true;
		playerData.totalDailyChallengesCompleted++;

		m_economyController.giveSoulCurrency(challenge.getSoulReward(), GameSettings.DAILY_CHALLENGE_REWARD);
		m_economyController.giveEctoplasmCurrency(challenge.getEctoplasmReward(), GameSettings.DAILY_CHALLENGE_REWARD);
		m_achievementsController.OnDailyChallengeCompleted();
		m_dataController.save();

		AudioController.Play("UI-ClaimReward");
		refresh();
		refreshCounters();
	}

	/// <summary>
	/// Replaces an unfinished challenge with a new one for its reroll cost in souls; the cost
	/// doubles with each reroll of that slot.
	/// </summary>
	private void reroll(int p_index)
	{
		PlayerData playerData = m_dataController.playerData;
		if (p_index >= playerData.dailyChallengeData.currentChallenges.Count) {
			return;
		}

		DailyChallengeState challenge = playerData.dailyChallengeData.currentChallenges[p_index];
		int cost = challenge.getRerollCost();
		if (challenge.complete || playerData.souls < cost) {
			return;
		}

		m_economyController.purchaseUsingSouls(cost, GameSettings.REROLL_DAILY_CHALLENGE_ITEM_TYPE, challenge.getDescription());
		m_dailyChallengeController.rerollSelectedChallenge(challenge);
		m_dataController.save();

		refresh();
		refreshCounters();
	}

	/* UI events */
	private void OnLootBoxButton()
	{
		if (!lootBoxReady || m_rewardScreen != null) {
			return;
		}

		PlayerData playerData = m_dataController.playerData;
		playerData.dailyChallengeData.lootBox.claimed = true;
		m_dataController.save();

		m_rewardScreen = m_viewController.open<LootBoxRewardScreen>(ViewDefinition.LOOT_BOX_REWARDS_SCREEN);
		m_rewardScreen.closeComplete += OnRewardClosed;

		// A charm the player owns already is paid in ectoplasm here rather than as a duplicate.
		GDECharmData charm = PlayerCharmData.getRandomCharm();
		CharmState charmState = playerData.charmData.getCharmState(charm.Key);
		if (charmState != null && !charmState.purchased) {
			m_rewardScreen.setupCharmReward(charmState);
		}
		else {
			m_rewardScreen.setupEctoplasmReward(LOOT_BOX_ECTOPLASM);
		}

		refresh();
	}

	private void OnRewardClosed()
	{
		m_rewardScreen.closeComplete -= OnRewardClosed;
		m_rewardScreen = null;
		m_viewController.close(ViewDefinition.LOOT_BOX_REWARDS_SCREEN);

		refresh();
		refreshCounters();
	}

	private void OnCloseButton()
	{
		m_viewController.close(ViewDefinition.DAILY_CHALLENGE_POPUP);
	}
}
