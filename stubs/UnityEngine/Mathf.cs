// Stand-in for UnityEngine.Mathf and UnityEngine.Random (Unity engine, not available here).
namespace UnityEngine {
	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;

		public static float Abs(float f) => Math.Abs(f);
		public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	}

	public static class Random {
		/// <summary>
		/// The fixed seed 0 repeats the same numbers on every run, unlike Unity, whose seed varies
		/// at each start.
		/// </summary>
		static System.Random rng = new System.Random(0);

		internal static void Reset() { rng = new System.Random(0); }

		// max excluded
		public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;
		// max included
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
	}
}
