// Stand-in for Unity's player (UnityEngine): the hooks the host program drives the engine through.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static bool QuitRequested { get; internal set; }

		public static void Init(string iDataPath, string iPersistentDataPath)
		{
			Application.SetPaths(iDataPath, iPersistentDataPath);
		}

		public static IEnumerable<GameObject> Roots
		{
			get
			{
				foreach (Transform t in Engine.Roots) yield return t.gameObject;
			}
		}

		// An active object by its full path from its root ("UIRoot/Camera/Anchor").
		public static GameObject FindByPath(string iPath)
		{
			if (string.IsNullOrEmpty(iPath)) return null;
			return Engine.Find("/" + iPath.TrimStart('/'));
		}

		// The full path of an object from its root.
		public static string PathOf(GameObject iGO)
		{
			string aPath = iGO.name;
			for (Transform t = iGO.transform.parent; t != null; t = t.parent) aPath = t.gameObject.name + "/" + aPath;
			return aPath;
		}

		// One frame: 1/30 s of game time (scaled by Time.timeScale).
		public static void RunFrame()
		{
			float aStep = Time.FrameStep;
			Time.frameCount++;
			Time.unscaledDeltaTime = aStep;
			Time.unscaledTime += aStep;
			Time.deltaTime = aStep * Time.timeScale;
			Time.time += Time.deltaTime;

			Engine.RunStarts();
			int aSteps = 0;
			while (Time.fixedDeltaTime > 0f && Time.fixedTime + Time.fixedDeltaTime <= Time.time && aSteps * Time.fixedDeltaTime < Time.maximumDeltaTime)
			{
				aSteps++;
				Time.fixedTime += Time.fixedDeltaTime;
				float aDelta = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Engine.RunPhase(l => l.FixedUpdate);
				Coroutines.ResumeAfterFixedUpdate();
				Time.deltaTime = aDelta;
			}
			if (Time.fixedTime + Time.fixedDeltaTime <= Time.time) Time.fixedTime = Time.time;
			Engine.RunPhase(l => l.Update);
			Coroutines.ResumeAfterUpdate();
			Invokes.RunDue();
			Engine.RunPhase(l => l.LateUpdate);
			Engine.RunPhase(l => l.OnGUI);
			Coroutines.ResumeAtEndOfFrame();
			Engine.ProcessDestroyQueue();
			Engine.ProcessLevelLoad();
		}

		public static void Pause(bool iPaused)
		{
			Engine.CallAll(l => l.OnApplicationPause, iPaused);
		}

		public static void Quit()
		{
			Engine.CallAll(l => l.OnApplicationQuit);
			Engine.DestroyAll();
		}
	}
}
