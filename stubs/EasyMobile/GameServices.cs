// Stand-in for Easy Mobile's EasyMobile.GameServices (with SavedGames and SavedGame): the user is never signed in; achievement reports are kept in memory.
using System;
using System.Collections.Generic;

namespace EasyMobile
{
	public class SavedGame
	{
		/// <summary>Never true: saved games can't be opened without a signed-in user.</summary>
		public bool IsOpen { get { return false; } }

		internal SavedGame()
		{
		}
	}

	public static class GameServices
	{
		private const string NOT_SIGNED_IN = "User is not authenticated.";
		private static readonly Dictionary<string, double> s_achievementProgress = new Dictionary<string, double>();

		public static event Action UserLoginSucceeded;
		public static event Action UserLoginFailed;

		/// <summary>Stand-in only: the progress last reported for each achievement name.</summary>
		public static IReadOnlyDictionary<string, double> reportedAchievements
		{
			get { return s_achievementProgress; }
		}

		static GameServices()
		{
			// Engine.reset (tests) forgets what was reported and who listened.
			UnityEngine.Engine.resetAction += () =>
			{
				s_achievementProgress.Clear();
				UserLoginSucceeded = null;
				UserLoginFailed = null;
			};
		}

		/// <summary>Signing in always fails here: raises UserLoginFailed.</summary>
		public static void Init()
		{
			UnityEngine.Debug.Log("[EasyMobile] GameServices.Init: sign-in failed (no game service here).");
			UserLoginFailed?.Invoke();
		}

		/// <summary>Kept in memory; no service is reached (nobody is signed in), so the callback gets false.</summary>
		public static void ReportAchievementProgress(string achievementName, double progress, Action<bool> callback = null)
		{
			s_achievementProgress[achievementName] = progress;
			UnityEngine.Debug.Log("[EasyMobile] Achievement progress " + achievementName + ": " + progress + " (kept locally, user not signed in).");
			callback?.Invoke(false);
		}

		public static void ShowLeaderboardUI()
		{
			UnityEngine.Debug.Log("[EasyMobile] ShowLeaderboardUI: " + NOT_SIGNED_IN);
		}

		public static void ShowAchievementsUI()
		{
			UnityEngine.Debug.Log("[EasyMobile] ShowAchievementsUI: " + NOT_SIGNED_IN);
		}

		/// <summary>Cloud saves: every call fails at once because nobody is signed in.</summary>
		public static class SavedGames
		{
			public static void OpenWithAutomaticConflictResolution(string name, Action<SavedGame, string> callback)
			{
				callback?.Invoke(null, NOT_SIGNED_IN);
			}

			public static void ReadSavedGameData(SavedGame savedGame, Action<SavedGame, byte[], string> callback)
			{
				callback?.Invoke(savedGame, new byte[0], NOT_SIGNED_IN);
			}

			public static void WriteSavedGameData(SavedGame savedGame, byte[] data, Action<SavedGame, string> callback)
			{
				callback?.Invoke(savedGame, NOT_SIGNED_IN);
			}
		}
	}
}
