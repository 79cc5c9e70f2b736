using System;
using System.Linq;
using GameDataEditor;
using Xunit;

/// <summary>
/// Job 13: once a day the login bonus popup offers the day's reward by tier; claiming it pays once.
/// </summary>
public class LoginBonusTests
{
	private static LoginBonusPopup popup(ApplicationController p_app)
	{
		return p_app.get<ViewController>().getView<LoginBonusPopup>(ViewDefinition.LOGIN_BONUS_POPUP);
	}

	/// <summary>
	/// Saves, moves the last claim back a day and starts again.
	/// </summary>
	private static ApplicationController nextDay(ApplicationController p_app)
	{
		p_app.player().loginBonusData.lastRewardClaimTime = DateTime.Today.AddDays(-1).Ticks;
		p_app.get<DataController>().save();
		return TestGame.boot(5f);
	}

	/// <summary>
	/// Claims today's reward twice and checks that it paid once.
	/// </summary>
	private static void claimOnce(ApplicationController p_app, int p_index)
	{
		PlayerData player = p_app.player();
		LoginBonusRewardState reward = player.loginBonusData.loginRewards[p_index];
		GDELoginBonusRewardData data = new GDELoginBonusRewardData(reward.id);
		int souls = player.souls;
		int ectoplasm = player.ectoplasm;
		LoginBonusPopup view = popup(p_app);
		Assert.True(view.m_claimButton.interactable);
		view.m_claimButton.onClick.Invoke();
		view.m_claimButton.onClick.Invoke();

		Assert.Equal(souls + data.souls, player.souls);
		Assert.Equal(ectoplasm + data.ectoplasm, player.ectoplasm);
		Assert.True(data.souls + data.ectoplasm > 0);
		Assert.True(reward.claimed);
		Assert.Equal(DateTime.Today.Ticks, player.loginBonusData.lastRewardClaimTime);
		UnityEngine.Engine.run(1.5f);
		Assert.Null(popup(p_app));
	}

	[Fact]
	public void eachDayOffersTheNextTierAndClaimingPaysItOnce()
	{
		ApplicationController app = TestGame.bootToMenu();
		LoginBonusData bonus = app.player().loginBonusData;
		string[] ids = bonus.loginRewards.Select(x => x.id).ToArray();
		Assert.Equal(new[] { "LOW", "MEDIUM", "HIGH" }, ids.Select(x => new GDELoginBonusRewardData(x).tier));
		LoginBonusPopup view = popup(app);
		Assert.True(view.m_firstReward.m_highlight.activeSelf);
		Assert.False(view.m_secondReward.m_highlight.activeSelf);
		Assert.NotEqual(string.Empty, view.m_thirdReward.m_amountLabel.text);

		claimOnce(app, 0);
		Assert.Equal(1, bonus.rewardBonusIndex);
		// Claimed and saved: the next start pays nothing more today.
		app = TestGame.boot(5f);
		Assert.Null(popup(app));
		Assert.True(app.player().loginBonusData.loginRewards[0].claimed);

		// Day two and three keep the rolled rewards and pay the medium, then the high tier.
		app = nextDay(app);
		Assert.Equal(ids, app.player().loginBonusData.loginRewards.Select(x => x.id));
		Assert.True(popup(app).m_secondReward.m_highlight.activeSelf);
		Assert.True(popup(app).m_firstReward.m_claimedMark.activeSelf);
		claimOnce(app, 1);
		app = nextDay(app);
		claimOnce(app, 2);
		Assert.Equal(0, app.player().loginBonusData.rewardBonusIndex);

		// After the last day the cycle starts over with new rolls, none claimed.
		app = nextDay(app);
		bonus = app.player().loginBonusData;
		Assert.NotNull(popup(app));
		Assert.Equal(3, bonus.loginRewards.Count);
		Assert.DoesNotContain(bonus.loginRewards, x => x.claimed);
		Assert.Equal(new[] { "LOW", "MEDIUM", "HIGH" }, bonus.loginRewards.Select(x => new GDELoginBonusRewardData(x.id).tier));
	}
}
