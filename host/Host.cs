// The start: does what Unity's player does for the game's first scene, then runs the frame loop and takes commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Boot must run once before anything else; after that Frame, Wait and Command each step the engine
/// through EngineHost, and Quit ends it. Replies go to mOut, which is flushed after every command
/// and dump, so a process reading the pipe sees them at once.
/// </summary>
public class Host
{
	public readonly TextWriter mOut;
	readonly Stopwatch mClock = Stopwatch.StartNew();
	double mGameSeconds;

	public Host(TextWriter iOut) { mOut = iOut; }

	// Sets the paths and builds the scene objects the game finds by name, then the object carrying MGameSys.
	public void Boot(string iDataPath, string iPersistentPath)
	{
		Directory.CreateDirectory(iPersistentPath);
		EngineHost.Init(iDataPath, iPersistentPath);

		GameObject aCamera = new GameObject("Camera");
		aCamera.AddComponent<Camera>();
		aCamera.tag = "MainCamera";

		GameObject aUIRoot = new GameObject("UIRoot");
		GameObject aUICamera = Child(aUIRoot, "Camera");
		Camera aUIView = aUICamera.AddComponent<Camera>();
		// With orthographicSize 1 the UI camera sees 2 world units from bottom to top, and the
		// root scale of 2/960 maps 960 UI units onto them, so a UI laid out 960 units tall fills
		// the view; the clip planes from -10 to 10 take in objects on both sides of the camera.
		aUIView.orthographic = true;
		aUIView.orthographicSize = 1f;
		aUIView.nearClipPlane = -10f;
		aUIView.farClipPlane = 10f;
		aUICamera.AddComponent<UICamera>();
		Child(aUICamera, "Anchor");
		aUIRoot.transform.localScale = Vector3.one * (2f / 960f);

		GameObject aChatRoot = new GameObject("Chat Root");
		GameObject aChatCamera = Child(aChatRoot, "Camera");
		aChatCamera.AddComponent<Camera>();
		Child(aChatCamera, "Anchor");

		GameObject aGame = new GameObject("GameSystem");
		aGame.AddComponent<GEtcetraMgr>();
		aGame.AddComponent<MGameSys>();
	}

	static GameObject Child(GameObject iParent, string iName)
	{
		GameObject aGO = new GameObject(iName);
		aGO.transform.parent = iParent.transform;
		return aGO;
	}

	// One frame, paced to real time when iPaced.
	public void Frame(bool iPaced)
	{
		EngineHost.RunFrame();
		Input.NextFrame();
		mGameSeconds += 1.0 / 30.0;
		if (iPaced)
		{
			// Example: after 90 frames game time is 3.0 s; at 2.9 s real time the host sleeps 0.1
			// s, at 3.5 s it runs on unslept to catch up, and at 4.5 s (more than 1 s behind) game
			// time jumps to 4.5, so no long backlog of frames is raced through.
			double aAhead = mGameSeconds - mClock.Elapsed.TotalSeconds;
			if (aAhead > 0) Thread.Sleep(TimeSpan.FromSeconds(aAhead));
			else if (aAhead < -1) mGameSeconds = mClock.Elapsed.TotalSeconds;
		}
	}

	public void Wait(double iSeconds, bool iPaced)
	{
		// Runs ceil(iSeconds × 30) frames, e.g. 0.5 s gives 15 and 0.01 s gives 1, none for zero
		// or less, and stops early once the game asks to quit.
		for (int i = 0, n = (int)Math.Ceiling(iSeconds * 30); i < n && !EngineHost.QuitRequested; i++) Frame(iPaced);
	}

	// The camera that shows an object: the first one up its parents (a UI camera), else the main camera.
	static Camera CameraOf(GameObject iGO)
	{
		for (Transform t = iGO.transform; t != null; t = t.parent)
			foreach (Camera c in t.gameObject.GetComponents<Camera>()) return c;
		return Camera.main;
	}

	GameObject Find(string iPath)
	{
		GameObject aGO = EngineHost.FindByPath(iPath);
		if (aGO == null) mOut.WriteLine("no active object at " + iPath);
		return aGO;
	}

	// Runs one command line; false when the game should end.
	public bool Command(string iLine, bool iPaced)
	{
		// Splits into at most two parts, the command word and the rest; aRest is that rest
		// trimmed, while aRaw keeps inner and trailing spaces and drops only line ends, so text
		// for "type" can end in a space.
		string[] aArg = iLine.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (aArg.Length == 0) return true;
		string aRest = aArg.Length > 1 ? aArg[1].Trim() : "";
		string aRaw = aArg.Length > 1 ? iLine.TrimStart().Substring(aArg[0].Length + 1).TrimEnd('\r', '\n') : "";
		GameObject aGO;
		switch (aArg[0])
		{
		case "click":
			if ((aGO = Find(aRest)) == null) break;
			UICamera.selectedObject = aGO;
			UICamera.Notify(aGO, "OnPress", true);
			UICamera.Notify(aGO, "OnPress", false);
			UICamera.Notify(aGO, "OnClick", null);
			Frame(iPaced);
			break;
		case "drag":
		{
			// drag PATH DX DY [DX DY ...]: the finger moves along each leg in turn
			string[] aPart = aRest.Split(' ');
			// The numbers are the trailing tokens that parse as floats, never the first token, cut
			// to an even count. Example: "Panel/Item 10 0 0 -20" gives path "Panel/Item" and legs
			// (10,0) then (0,-20); "Box 3 10 0" has three numeric tokens, so only two are legs and
			// the path is "Box 3".
			int aNums = 0;
			while (aNums < aPart.Length - 1 && float.TryParse(aPart[aPart.Length - 1 - aNums], out _)) aNums++;
			aNums -= aNums % 2;
			if (aNums < 2 || (aGO = Find(string.Join(" ", aPart, 0, aPart.Length - aNums))) == null) break;
			Camera aCam = CameraOf(aGO);
			Vector3 aStart = aCam.WorldToScreenPoint(aGO.transform.position);
			Vector2 aDelta = Vector2.zero;
			GameObject aOver = aGO;
			UICamera.Notify(aGO, "OnPress", true);
			for (int l = aPart.Length - aNums; l < aPart.Length; l += 2)
			{
				Vector2 aLeg = new Vector2(float.Parse(aPart[l]), float.Parse(aPart[l + 1]));
				// Each leg is walked in five steps with one frame each, e.g. leg (10,0) sends five
				// OnDrag calls of (2,0).
				for (int i = 0; i < 5; i++)
				{
					aDelta += aLeg / 5f;
					UICamera.Notify(aGO, "OnDrag", aLeg / 5f);
					// NGUI tells the object the finger comes onto while pressed (OnTouchHover)
					RaycastHit aOn;
					// aOver starts as the dragged object, so OnTouchHover goes out only when the
					// ray first reaches a different object, not once per step over the same one.
					if (Physics.Raycast(aCam.ScreenPointToRay(aStart + new Vector3(aDelta.x, aDelta.y, 0)), out aOn) && aOn.collider.gameObject != aOver)
						UICamera.Notify(aOver = aOn.collider.gameObject, "OnTouchHover", true);
					Frame(iPaced);
				}
			}
			UICamera.Notify(aGO, "OnPress", false);
			RaycastHit aHit;
			if (Physics.Raycast(aCam.ScreenPointToRay(aStart + new Vector3(aDelta.x, aDelta.y, 0)), out aHit))
				UICamera.Notify(aHit.collider.gameObject, "OnDrop", aGO);
			Frame(iPaced);
			break;
		}
		case "touch":
		{
			string[] aPart = aRest.Split(' ');
			Input.SimulateTouch(new Vector2(float.Parse(aPart[0]), float.Parse(aPart[1])));
			Frame(iPaced);
			Frame(iPaced);
			break;
		}
		case "key":
			Input.SimulateKey((KeyCode)Enum.Parse(typeof(KeyCode), aRest, true));
			Frame(iPaced);
			break;
		case "shake":
			Input.SimulateShake();
			Frame(iPaced);
			break;
		case "type":
		{
			// The path may itself contain spaces, so each space is tried in turn and the first
			// prefix naming an active object ends the path; "Form/Name Box hi there" types "hi
			// there" when "Form/Name Box" exists and "Form/Name" does not. With no such prefix the
			// whole rest is the path and nothing is typed.
			int aSplit = aRaw.IndexOf(' ');
			while (aSplit >= 0 && EngineHost.FindByPath(aRaw.Substring(0, aSplit)) == null) aSplit = aRaw.IndexOf(' ', aSplit + 1);
			if ((aGO = Find(aSplit < 0 ? aRest : aRaw.Substring(0, aSplit))) == null) break;
			UIInput aInput = aGO.GetComponent<UIInput>();
			if (aInput == null) { mOut.WriteLine("no UIInput at " + aRest); break; }
			UICamera.selectedObject = aGO;
			aInput.selected = true;
			aInput.Append(aSplit < 0 ? "" : aRaw.Substring(aSplit + 1));
			Frame(iPaced);
			break;
		}
		case "pause": EngineHost.Pause(true); Frame(iPaced); break;
		case "resume": EngineHost.Pause(false); Frame(iPaced); break;
		// The invariant culture makes "wait 1.5" mean 45 frames on every machine.
		case "wait": Wait(double.Parse(aRest, System.Globalization.CultureInfo.InvariantCulture), iPaced); break;
		case "dump": Dump(aRest); break;
		case "quit": return false;
		default: mOut.WriteLine("unknown command: " + aArg[0]); break;
		}
		mOut.Flush();
		return !EngineHost.QuitRequested;
	}

	// Which of the active objects at its path each one is (1 the first), for the "#N" that dump shows.
	readonly Dictionary<GameObject, int> mNth = new Dictionary<GameObject, int>();

	// The stand-in for the screen: every active object with its path and what it shows.
	public void Dump(string iPath)
	{
		// Numbers are recounted on every dump, in the order ActiveObjects gives them, since
		// objects come and go between dumps; the second of two objects at one path prints as
		// "path#2".
		mNth.Clear();
		Dictionary<string, int> aCount = new Dictionary<string, int>();
		foreach (GameObject aAt in EngineHost.ActiveObjects())
		{
			string aPath = EngineHost.PathOf(aAt);
			aCount.TryGetValue(aPath, out int n);
			mNth[aAt] = aCount[aPath] = n + 1;
		}
		if (iPath.Length > 0)
		{
			GameObject aGO = Find(iPath);
			if (aGO != null) Dump(aGO.transform);
		}
		else
		{
			foreach (GameObject aRoot in EngineHost.Roots) if (aRoot.activeSelf) Dump(aRoot.transform);
		}
		mOut.Flush();
	}

	void Dump(Transform iTrans)
	{
		GameObject aGO = iTrans.gameObject;
		StringBuilder aLine = new StringBuilder(EngineHost.PathOf(aGO));
		if (mNth.TryGetValue(aGO, out int aNth) && aNth > 1) aLine.Append('#').Append(aNth);
		TextMesh aText = Own<TextMesh>(aGO);
		if (aText != null && !string.IsNullOrEmpty(aText.text)) aLine.Append(" text=\"").Append(aText.text).Append('"');
		UILabel aLabel = Own<UILabel>(aGO);
		if (aLabel != null && !string.IsNullOrEmpty(aLabel.text)) aLine.Append(" label=\"").Append(aLabel.text).Append('"');
		UISprite aSprite = Own<UISprite>(aGO);
		if (aSprite != null && !string.IsNullOrEmpty(aSprite.spriteName)) aLine.Append(" sprite=").Append(aSprite.spriteName);
		UIInput aInput = Own<UIInput>(aGO);
		if (aInput != null) aLine.Append(" input=\"").Append(aInput.text).Append('"');
		mOut.WriteLine(aLine.ToString().Replace("\n", "\\n"));
		for (int i = 0; i < iTrans.childCount; i++)
		{
			Transform aChild = iTrans.GetChild(i);
			if (aChild.gameObject.activeSelf) Dump(aChild);
		}
	}

	// The component the object has, without making one on a placeholder (looking at the screen changes nothing).
	static T Own<T>(GameObject iGO)
	{
		T[] aAy = iGO.GetComponents<T>();
		return aAy.Length > 0 ? aAy[0] : default(T);
	}

	public void Quit()
	{
		EngineHost.Quit();
		mOut.Flush();
	}

	// The repository's assets/ folder: found upward from the working folder, else from the program's folder.
	public static string FindAssets()
	{
		foreach (string aStart in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (DirectoryInfo d = new DirectoryInfo(aStart); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "assets"))) return Path.Combine(d.FullName, "assets");
		return Path.Combine(Directory.GetCurrentDirectory(), "assets");
	}

	public static int Main(string[] iArgs)
	{
		string aData = null;
		// The last "--data PATH" pair wins; without one each run gets a fresh temporary folder, so
		// nothing saved carries over to the next run.
		for (int i = 0; i + 1 < iArgs.Length; i++) if (iArgs[i] == "--data") aData = iArgs[i + 1];
		if (aData == null) aData = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));

		Host aHost = new Host(System.Console.Out);
		aHost.Boot(FindAssets(), Path.GetFullPath(aData));

		BlockingCollection<string> aLines = new BlockingCollection<string>();
		// Console reads block, so a background thread feeds lines into a queue and marks it
		// complete at end of input; as a background thread it does not keep the process alive.
		Thread aReader = new Thread(() =>
		{
			string aLine;
			while ((aLine = System.Console.In.ReadLine()) != null) aLines.Add(aLine);
			aLines.CompleteAdding();
		}) { IsBackground = true };
		aReader.Start();

		// A queued command runs first (commands step their own frames); with none queued a paced
		// frame runs, so the game keeps going in real time. The loop ends on "quit", at end of
		// input once every line is taken, or when the game asks to quit.
		while (!EngineHost.QuitRequested)
		{
			string aLine;
			if (aLines.TryTake(out aLine))
			{
				if (!aHost.Command(aLine, true)) break;
			}
			else if (aLines.IsCompleted) break;
			else aHost.Frame(true);
		}
		aHost.Quit();
		return 0;
	}
}
