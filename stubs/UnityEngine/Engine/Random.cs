// Stand-in for Unity's Random (UnityEngine), for running the game off-engine.
namespace UnityEngine
{
	public static class Random
	{
		static int sSeed = System.Environment.TickCount;
		static System.Random sRandom = new System.Random(sSeed);

		public static int seed
		{
			get { return sSeed; }
			set { sSeed = value; sRandom = new System.Random(value); }
		}

		// In [0, 1], both ends included.
		public static float value { get { return (float)(sRandom.Next(0, 16777217) / 16777216.0); } }

		// Integers: min included, max excluded (min when max <= min).
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return sRandom.Next(min, max);
		}

		// Floats: both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
