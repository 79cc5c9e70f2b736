// Stand-in for Easy Mobile's EasyMobile.Advertising (with AdLocation, RewardedAdNetwork, InterstitialAdNetwork): no ad network here, so no ad is ever ready.
using System;

namespace EasyMobile
{
	public class AdLocation
	{
	}

	public enum RewardedAdNetwork { None }

	public enum InterstitialAdNetwork { None }

	public static class Advertising
	{
		public static event Action<RewardedAdNetwork, AdLocation> RewardedAdCompleted;
		public static event Action<RewardedAdNetwork, AdLocation> RewardedAdSkipped;
		public static event Action<InterstitialAdNetwork, AdLocation> InterstitialAdCompleted;

		static Advertising()
		{
			// Engine.reset (tests) drops the listeners of the objects it destroyed.
			UnityEngine.Engine.resetAction += () =>
			{
				RewardedAdCompleted = null;
				RewardedAdSkipped = null;
				InterstitialAdCompleted = null;
			};
		}

		public static bool IsRewardedAdReady()
		{
			return false;
		}

		public static bool IsInterstitialAdReady()
		{
			return false;
		}

		/// <summary>Nothing to show: no ad is loaded, so none of the ad events is raised.</summary>
		public static void ShowRewardedAd()
		{
			UnityEngine.Debug.Log("[EasyMobile] ShowRewardedAd: no rewarded ad is ready.");
		}

		public static void ShowInterstitialAd()
		{
			UnityEngine.Debug.Log("[EasyMobile] ShowInterstitialAd: no interstitial ad is ready.");
		}
	}
}
