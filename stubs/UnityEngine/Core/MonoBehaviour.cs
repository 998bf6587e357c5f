// Stand-in for Unity's MonoBehaviour (UnityEngine), for running the game off-engine.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator iRoutine)
		{
			return Coroutines.Start(this, iRoutine, null);
		}

		public Coroutine StartCoroutine(string iMethodName) { return StartCoroutine(iMethodName, null); }

		public Coroutine StartCoroutine(string iMethodName, object iValue)
		{
			IEnumerator aRoutine = Engine.CallForRoutine(this, iMethodName, iValue);
			if (aRoutine == null)
			{
				Debug.LogError("Coroutine '" + iMethodName + "' couldn't be started!");
				return null;
			}
			return Coroutines.Start(this, aRoutine, iMethodName);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator iRoutine) { return StartCoroutine(iRoutine); }

		public void StopCoroutine(IEnumerator iRoutine) { Coroutines.Stop(this, iRoutine); }
		public void StopCoroutine(string iMethodName) { Coroutines.Stop(this, iMethodName); }
		public void StopCoroutine(Coroutine iRoutine) { Coroutines.Stop(this, iRoutine); }
		public void StopAllCoroutines() { Coroutines.StopAll(this); }

		public void Invoke(string iMethodName, float iTime) { Invokes.Add(this, iMethodName, iTime, -1f); }
		public void InvokeRepeating(string iMethodName, float iTime, float iRepeatRate) { Invokes.Add(this, iMethodName, iTime, iRepeatRate); }
		public void CancelInvoke() { Invokes.Cancel(this, null); }
		public void CancelInvoke(string iMethodName) { Invokes.Cancel(this, iMethodName); }
		public bool IsInvoking() { return Invokes.IsInvoking(this, null); }
		public bool IsInvoking(string iMethodName) { return Invokes.IsInvoking(this, iMethodName); }

		public static void print(object iMessage) { Debug.Log(iMessage); }
	}
}
