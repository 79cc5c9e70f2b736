// Stand-in for Unity's UnityEngine.Random: Range (int: max exclusive, float: max inclusive), value, insideUnitCircle.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_random = new System.Random();

		public static void InitState(int seed) { s_random = new System.Random(seed); }

		public static float value { get { return (float)s_random.NextDouble(); } }

		/// <summary>
		/// NextDouble stays below 1, so max never comes back, unlike Unity's inclusive float range.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)s_random.NextDouble(); }

		public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_random.NextDouble() * Math.PI * 2.0;
				double radius = Math.Sqrt(s_random.NextDouble());
				return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
			}
		}
	}
}
