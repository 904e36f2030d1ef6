// Part of the engine stand-in: random numbers from a fixed seed, so runs repeat exactly.
namespace UnityEngine
{
	public static class Random
	{
		internal static System.Random s_Random = new System.Random(0);

		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
	}
}
