// Stand-in for Unity's Application (UnityEngine), for running the game off-engine.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string sDataPath = Path.GetFullPath("assets");
		static string sPersistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");

		internal static void SetPaths(string iDataPath, string iPersistentDataPath)
		{
			sDataPath = Path.GetFullPath(iDataPath).TrimEnd('/', '\\');
			sPersistentDataPath = Path.GetFullPath(iPersistentDataPath).TrimEnd('/', '\\');
			Directory.CreateDirectory(sPersistentDataPath);
		}

		public static string dataPath { get { return sDataPath; } }
		public static string persistentDataPath { get { return sPersistentDataPath; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }

		public static int targetFrameRate { get; set; } = -1;

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		// Loading a level (the stand-in has no scene contents) clears the objects not kept with DontDestroyOnLoad.
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation aOp = new AsyncOperation(false);
			Engine.LoadEmptyLevel(levelName, aOp);
			return aOp;
		}
	}
}
