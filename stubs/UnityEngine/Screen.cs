// Stand-in for Unity's UnityEngine.Screen: a portrait phone screen of 1080 x 1920 pixels.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static float dpi { get { return 440f; } }
		public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
	}
}
