// Stand-in for Unity's UnityEngine.Input: no touches and no mouse; a key given to the stand-in-only press()
// is down (GetKeyDown and GetKey true) during the next frame, then released.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Input
	{
		private static HashSet<KeyCode> s_queued = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_down = new HashSet<KeyCode>();

		/// <summary>Stand-in only: holds p_key down for the next frame.</summary>
		public static void press(KeyCode p_key) { s_queued.Add(p_key); }

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

		public static bool GetKey(KeyCode key) { return s_down.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return false; }

		public static bool GetMouseButtonDown(int button) { return false; }

		public static bool GetMouseButton(int button) { return false; }

		public static bool GetMouseButtonUp(int button) { return false; }

		public static Vector3 mousePosition { get { return Vector3.zero; } }

		public static int touchCount { get { return 0; } }

		internal static void beginFrame()
		{
			s_down = s_queued;
			s_queued = new HashSet<KeyCode>();
		}

		internal static void endFrame() { s_down.Clear(); }

		internal static void reset()
		{
			s_queued.Clear();
			s_down.Clear();
		}
	}
}
