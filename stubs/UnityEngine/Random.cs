// Stand-in for UnityEngine.Random: Range over one process-wide generator (float max inclusive, int max exclusive).
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
