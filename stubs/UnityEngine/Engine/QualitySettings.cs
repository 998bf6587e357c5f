// Stand-in for Unity's QualitySettings (UnityEngine), for running the game off-engine: keeps the chosen level, draws nothing.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static readonly string[] sNames = { "Low", "High" };
		static int sLevel = 1;

		public static string[] names { get { return (string[])sNames.Clone(); } }

		public static int GetQualityLevel() { return sLevel; }

		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			if (index < 0) index = 0;
			if (index >= sNames.Length) index = sNames.Length - 1;
			sLevel = index;
		}

		// 0 uses full-size textures, 1 half size, and so on.
		public static int masterTextureLimit { get; set; }
	}
}
