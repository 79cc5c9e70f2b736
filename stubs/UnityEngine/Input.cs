// Stand-in for Unity's UnityEngine.Input: no touches; a key given to the stand-in-only press() is down
// (GetKeyDown and GetKey true) during the next frame, then released. An arrow is a swipe of the finger (the
// mouse's first button): down at the middle of the screen on the next frame, 100 pixels that way on the
// frame after, then lifted.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Input
	{
		private static HashSet<KeyCode> s_queued = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		private static Vector2 s_queuedSwipe;
		private static Vector2 s_swipe;
		private static int s_swipeFrame;

		/// <summary>Stand-in only: holds p_key down for the next frame; an arrow swipes that way instead.</summary>
		public static void press(KeyCode p_key)
		{
			switch (p_key)
			{
				case KeyCode.RightArrow: s_queuedSwipe = Vector2.right; break;
				case KeyCode.LeftArrow: s_queuedSwipe = Vector2.left; break;
				case KeyCode.UpArrow: s_queuedSwipe = Vector2.up; break;
				case KeyCode.DownArrow: s_queuedSwipe = Vector2.down; break;
				default: s_queued.Add(p_key); break;
			}
		}

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

		public static bool GetKey(KeyCode key) { return s_down.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return false; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && s_swipeFrame == 1; }

		public static bool GetMouseButton(int button) { return button == 0 && s_swipeFrame > 0; }

		public static bool GetMouseButtonUp(int button) { return false; }

		public static Vector3 mousePosition
		{
			get
			{
				Vector2 middle = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
				return s_swipeFrame == 2 ? middle + s_swipe * 100f : middle;
			}
		}

		public static int touchCount { get { return 0; } }

		internal static void beginFrame()
		{
			s_down = s_queued;
			s_queued = new HashSet<KeyCode>();
			if (s_swipeFrame > 0) s_swipeFrame = (s_swipeFrame + 1) % 3;
			if (s_swipeFrame == 0 && s_queuedSwipe != Vector2.zero)
			{
				s_swipe = s_queuedSwipe;
				s_queuedSwipe = Vector2.zero;
				s_swipeFrame = 1;
			}
		}

		internal static void endFrame() { s_down.Clear(); }

		internal static void reset()
		{
			s_queued.Clear();
			s_down.Clear();
			s_queuedSwipe = Vector2.zero;
			s_swipeFrame = 0;
		}
	}
}
