// Stand-in for Unity's MonoBehaviour (UnityEngine), for running the game off-engine.
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Hands coroutines to Coroutines and delayed calls to Invokes, both keyed by this behaviour.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator iRoutine)
		{
			return Coroutines.Start(this, iRoutine, null);
		}

		public Coroutine StartCoroutine(string iMethodName)
		{
			IEnumerator aRoutine = Engine.CallForRoutine(this, iMethodName);
			if (aRoutine == null)
			{
				Debug.LogError("Coroutine '" + iMethodName + "' couldn't be started!");
				return null;
			}
			return Coroutines.Start(this, aRoutine, iMethodName);
		}

		public void StopCoroutine(string iMethodName) { Coroutines.Stop(this, iMethodName); }
		public void StopAllCoroutines() { Coroutines.StopAll(this); }

		public void Invoke(string iMethodName, float iTime) { Invokes.Add(this, iMethodName, iTime); }
		public void CancelInvoke() { Invokes.Cancel(this); }
	}
}
