// Stand-in for the Unity engine: Random (not Unity's code; written from the game's calls).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random();

		public static void InitState(int seed) { s_Random = new System.Random(seed); }

		public static float value { get { return (float)s_Random.NextDouble(); } }

		// Both ends included, as in Unity.
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (float)(s_Random.NextDouble() * (maxInclusive - minInclusive));
		}

		// The top end is excluded; an empty range gives min.
		public static int Range(int minInclusive, int maxExclusive)
		{
			return maxExclusive <= minInclusive ? minInclusive : s_Random.Next(minInclusive, maxExclusive);
		}
	}
}
