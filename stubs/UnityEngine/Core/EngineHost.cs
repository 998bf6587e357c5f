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

		// An active object by its full path from its root ("UIRoot/Camera/Anchor"); "PATH#N" is the Nth of the active
		// objects at that path, counted from 1 in the order of ActiveObjects.
		public static GameObject FindByPath(string iPath)
		{
			if (string.IsNullOrEmpty(iPath)) return null;
			int aHash = iPath.LastIndexOf('#'), aNth;
			if (aHash < 0 || !int.TryParse(iPath.Substring(aHash + 1), out aNth)) return Engine.Find("/" + iPath.TrimStart('/'));
			string aPath = iPath.Substring(0, aHash).TrimStart('/');
			foreach (GameObject aGO in ActiveObjects())
				if (PathOf(aGO) == aPath && --aNth == 0) return aGO;
			return null;
		}

		// Every active object, each root and then its children in order, depth first.
		public static IEnumerable<GameObject> ActiveObjects()
		{
			Stack<Transform> aStack = new Stack<Transform>();
			Transform[] aRoots = Engine.Roots;
			for (int i = aRoots.Length - 1; i >= 0; i--) aStack.Push(aRoots[i]);
			while (aStack.Count > 0)
			{
				Transform t = aStack.Pop();
				if (t.mDestroyed || !t.gameObject.activeSelf) continue;
				yield return t.gameObject;
				for (int i = t.childCount - 1; i >= 0; i--) aStack.Push(t.GetChild(i));
			}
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
