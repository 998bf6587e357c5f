// Stand-in for Unity's Time (UnityEngine), for running the game off-engine.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		// Each frame adds this much real-world-equivalent time, scaled by timeScale.
		public const float FrameStep = 1f / 30f;

		static readonly Stopwatch sClock = Stopwatch.StartNew();
		static float sTimeScale = 1f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static int frameCount { get; internal set; }

		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;

		public static float timeScale
		{
			get { return sTimeScale; }
			set { sTimeScale = value < 0f ? 0f : value; }
		}

		public static float realtimeSinceStartup { get { return (float)sClock.Elapsed.TotalSeconds; } }
	}
}
