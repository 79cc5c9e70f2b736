/*
 * Decides once a day whether the login reward popup should show and, when the reward cycle
 * restarts, draws a new set of three rewards, one from each tier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

public class LoginBonusController : ZennoMexController {
	protected bool m_showLoginRewards;

	public bool showLoginRewards {
		get { return m_showLoginRewards; }
	}

	public void checkForLoginRewards() {
		m_showLoginRewards = false;
		LoginBonusData loginBonusData = m_dataController.playerData.loginBonusData;
		// DateTime.Today is midnight, so the gap is measured from midnight today back to the
		// stored claim ticks; a stored 0, year 1, always passes the 24-hour check.
		DateTime currentTime = DateTime.Today;
		DateTime lastRewardClaimTime = new DateTime(loginBonusData.lastRewardClaimTime);

		if ((currentTime - lastRewardClaimTime).TotalHours >= 24) {
			m_showLoginRewards = true;
			// New rewards are drawn only when the bonus index is at 0, so a cycle in progress
			// keeps its set; the data is saved either way.
			if (loginBonusData.rewardBonusIndex == 0) {
				reloadLoginRewards();
			}
			m_dataController.save();
		}
	}
		
	/// <summary>
	/// Adds a LOW, then a MEDIUM, then a HIGH reward picked at random, so each tier needs at least
	/// one entry. Does not save.
	/// </summary>
	public void reloadLoginRewards() {
		LoginBonusData loginBonusData = m_dataController.playerData.loginBonusData;
		List<GDELoginBonusRewardData> rewards = GDEDataManager.GetAllItems<GDELoginBonusRewardData>();
		List<GDELoginBonusRewardData> low = rewards.FindAll(x => x.tier.Equals("LOW"));
		List<GDELoginBonusRewardData> med = rewards.FindAll(x => x.tier.Equals("MEDIUM"));
		List<GDELoginBonusRewardData> high = rewards.FindAll(x => x.tier.Equals("HIGH"));

		loginBonusData.loginRewards = new List<LoginBonusRewardState>();

		LoginBonusRewardState first = new LoginBonusRewardState();
		first.id = low[UnityEngine.Random.Range(0, low.Count)].Key;
		loginBonusData.loginRewards.Add(first);

		LoginBonusRewardState second = new LoginBonusRewardState();
		second.id = med[UnityEngine.Random.Range(0, med.Count)].Key;
		loginBonusData.loginRewards.Add(second);

		LoginBonusRewardState third = new LoginBonusRewardState();
		third.id = high[UnityEngine.Random.Range(0, high.Count)].Key;
		loginBonusData.loginRewards.Add(third);
	}
}
