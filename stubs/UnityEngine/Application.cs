// Stand-in for Unity's UnityEngine.Application (with RuntimePlatform and NetworkReachability): the phone the
// game is made for (an Android player, so mobile-only rules such as achievement reports run)
// whose network reaches the store (the billing stand-in) and no outside host; persistentDataPath is $GAME_DATA_PATH or <LocalApplicationData>/unity-game.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		/// <summary>Stand-in only: set by Quit(); the host stops on it.</summary>
		public static bool quitRequested { get; set; }

		public static bool isMobilePlatform { get { return true; } }

		public static bool isEditor { get { return false; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>Reachable, so the store asks the billing stand-in, which answers unpaid unless a test marked the purchase paid.</summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-game");
				return path;
			}
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			quitRequested = true;
		}
	}
}
