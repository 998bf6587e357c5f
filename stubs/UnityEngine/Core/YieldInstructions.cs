// Stand-in for Unity's yield instructions (YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame,
// WaitForFixedUpdate) (UnityEngine), for running the game off-engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal string mMethodName;
		internal bool mDone;
		internal bool mFailed;
		// being run now; stopped while being run (it ends at its yield, or finishes as usual when it has no more)
		internal bool mStepping, mStopped;
		// what the routine waits on now
		internal object mWait;
		internal int mWaitFrame;
		internal float mWaitUntil;
		internal Coroutine mWaitingOn;
		internal readonly List<Coroutine> mWaiters = new List<Coroutine>();
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
