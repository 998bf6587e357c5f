// Stand-in for Unity's Screen and SleepTimeout (UnityEngine), for running the game off-engine: a 640x960 portrait phone screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
		public static float dpi { get { return 320f; } }

		// How long the screen stays lit without input (a SleepTimeout value or seconds).
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
