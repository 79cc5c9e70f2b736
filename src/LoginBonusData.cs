/*
 * Serializable login bonus progress: a reward index, the last claim time in DateTime ticks, and a
 * list of per-reward claimed states.
 */
using GameDataEditor;
using System;
using System.Collections.Generic;

[Serializable]
public class LoginBonusData
{
    public int rewardBonusIndex;
    public long lastRewardClaimTime;

    public List<LoginBonusRewardState> loginRewards;

    public LoginBonusData()
    {
        rewardBonusIndex = 0;
        // DateTime.MinValue.Ticks is 0, so before any claim the stored time is earlier than any
        // real claim time.
        lastRewardClaimTime = DateTime.MinValue.Ticks;
        loginRewards = new List<LoginBonusRewardState>();
    }
}

[Serializable]
public class LoginBonusRewardState
{
    public string id;
    public bool claimed;

    public LoginBonusRewardState()
    {
        id = string.Empty;
        claimed = false;
    }
}
