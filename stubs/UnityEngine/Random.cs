// Stand-in for UnityEngine.Random: Range over one process-wide generator (max inclusive).
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}
