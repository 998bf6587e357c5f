// Stand-in for Unity's Input, Touch, TouchPhase, KeyCode and IMECompositionMode (UnityEngine), for running the game
// off-engine. There is no touch screen, keyboard or accelerometer: the host feeds taps, keys and shakes in through
// SimulateTouch, SimulateKey and SimulateShake before a frame, and calls NextFrame at the end of each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Home = 278,
		Menu = 319,
	}

	public enum IMECompositionMode
	{
		Auto = 0,
		On = 1,
		Off = 2,
	}

	public static class Input
	{
		// The device held upright and still: gravity along -y.
		static readonly Vector3 sRest = new Vector3(0f, -1f, 0f);
		static readonly Vector3 sJolt = new Vector3(2.5f, 2f, -2.5f);

		static readonly List<Touch> sTouches = new List<Touch>();
		static int sNextFinger;
		static Vector3 sMousePosition = Vector3.zero;
		static bool sMouseHeld, sMouseDown, sMouseUp, sMouseReleaseNext;
		static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> sKeysUp = new HashSet<KeyCode>();
		static bool sShaking;

		// ---- what the game reads ----
		public static int touchCount { get { return sTouches.Count; } }

		public static Touch GetTouch(int index) { return sTouches[index]; }

		public static Touch[] touches { get { return sTouches.ToArray(); } }

		public static bool multiTouchEnabled { get; set; } = true;

		// Where the last tap was, in screen pixels (origin at the bottom left).
		public static Vector3 mousePosition { get { return sMousePosition; } }

		// Button 0 is the tapping finger; there are no other buttons.
		public static bool GetMouseButton(int button) { return button == 0 && sMouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && sMouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && sMouseUp; }

		// A simulated key is down for the one frame it was pressed in and up in the next.
		public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return sKeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return sKeysUp.Contains(key); }

		// In units of gravity.
		public static Vector3 acceleration { get { return sShaking ? sJolt : sRest; } }

		public static IMECompositionMode imeCompositionMode { get; set; } = IMECompositionMode.Auto;

		// Text being composed by an input method: there is none here.
		public static string compositionString { get { return ""; } }

		// ---- what the host feeds in ----
		// A tap at a screen pixel: the touch (and mouse button 0) begins in the coming frame and ends in the next.
		public static void SimulateTouch(Vector2 position)
		{
			Touch t = new Touch();
			t.fingerId = sNextFinger++;
			t.position = position;
			t.deltaPosition = Vector2.zero;
			t.deltaTime = 0f;
			t.tapCount = 1;
			t.phase = TouchPhase.Began;
			sTouches.Add(t);
			sMousePosition = new Vector3(position.x, position.y, 0f);
			sMouseHeld = true;
			sMouseDown = true;
			sMouseReleaseNext = true;
		}

		// A key pressed in the coming frame.
		public static void SimulateKey(KeyCode key) { sKeysDown.Add(key); }

		// The device is shaken in the coming frame.
		public static void SimulateShake() { sShaking = true; }

		// Ages what was fed in: began touches end, ended ones go; pressed keys are released; the shake stops.
		public static void NextFrame()
		{
			for (int i = sTouches.Count - 1; i >= 0; i--)
			{
				Touch t = sTouches[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { sTouches.RemoveAt(i); continue; }
				t.phase = TouchPhase.Ended;
				t.deltaTime = Time.deltaTime;
				sTouches[i] = t;
			}
			if (sTouches.Count == 0) sNextFinger = 0;

			sMouseUp = false;
			sMouseDown = false;
			if (sMouseReleaseNext)
			{
				sMouseReleaseNext = false;
				sMouseHeld = false;
				sMouseUp = true;
			}

			sKeysUp.Clear();
			foreach (KeyCode k in sKeysDown) sKeysUp.Add(k);
			sKeysDown.Clear();

			sShaking = false;
		}
	}
}
