// Stand-in for Unity's UnityEngine.Time: each Engine frame lasts 1/60 s (scaled by timeScale).
namespace UnityEngine
{
	public static class Time
	{
		public const float FrameLength = 1f / 60f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Unity reads the real clock here; this stub sums the fixed frame lengths, exactly like
		/// unscaledTime.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void advance()
		{
			unscaledDeltaTime = FrameLength;
			deltaTime = FrameLength * timeScale;
			time += deltaTime;
			unscaledTime += FrameLength;
			frameCount++;
		}

		internal static void reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
