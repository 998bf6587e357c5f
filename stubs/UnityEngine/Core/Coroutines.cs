// Stand-in for Unity's coroutine scheduler (UnityEngine), for running the game off-engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Coroutines
	{
		enum Wait { NextFrame, Seconds, EndOfFrame, FixedUpdate, Routine, Async }

		static readonly List<Coroutine> sRunning = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour iOwner, IEnumerator iRoutine, string iMethodName)
		{
			if (iRoutine == null) return null;
			if (!Object.IsAlive(iOwner) || !iOwner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (Object.IsAlive(iOwner) ? iOwner.name : "null") + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.mOwner = iOwner;
			c.mRoutine = iRoutine;
			c.mMethodName = iMethodName;
			sRunning.Add(c);
			Step(c);
			return c;
		}

		// Runs the routine to its next yield and records what it waits on.
		static void Step(Coroutine c)
		{
			if (c.mDone) return;
			bool aMore;
			c.mStepping = true;
			try
			{
				aMore = c.mRoutine.MoveNext();
			}
			catch (Exception e)
			{
				c.mStepping = false;
				Engine.LogException(e);
				End(c, true);
				return;
			}
			c.mStepping = false;
			// stopped from inside: as in Unity, the code up to the next yield has run; one that ran to its end has ended
			if (c.mStopped) { if (aMore) Kill(c); else End(c, false); return; }
			if (c.mDone) return;
			if (!aMore) { End(c, false); return; }
			SetWait(c, c.mRoutine.Current);
		}

		static void SetWait(Coroutine c, object iWhat)
		{
			c.mWait = iWhat;
			c.mWaitFrame = Time.frameCount;
			c.mWaitingOn = null;
			WaitForSeconds aSeconds = iWhat as WaitForSeconds;
			if (aSeconds != null) c.mWaitUntil = Time.time + aSeconds.mSeconds;
			Coroutine aInner = iWhat as Coroutine;
			if (aInner != null)
			{
				if (aInner.mFailed) { End(c, true); return; }
				if (!aInner.mDone) { c.mWaitingOn = aInner; aInner.mWaiters.Add(c); }
			}
		}

		static Wait KindOf(Coroutine c)
		{
			object w = c.mWait;
			if (w is WaitForSeconds) return Wait.Seconds;
			if (w is WaitForEndOfFrame) return Wait.EndOfFrame;
			if (w is WaitForFixedUpdate) return Wait.FixedUpdate;
			if (c.mWaitingOn != null) return Wait.Routine;
			if (w is WWW || w is AsyncOperation) return Wait.Async;
			return Wait.NextFrame;
		}

		static bool AsyncDone(object w)
		{
			WWW aWWW = w as WWW;
			if (aWWW != null) return aWWW.isDone;
			AsyncOperation aOp = w as AsyncOperation;
			return aOp == null || aOp.isDone;
		}

		// An ended routine lets the ones waiting on it go on (or, when it failed, ends them too).
		static void End(Coroutine c, bool iFailed)
		{
			if (c.mDone) return;
			c.mDone = true;
			c.mFailed = iFailed;
			sRunning.Remove(c);
			if (c.mWaitingOn != null) c.mWaitingOn.mWaiters.Remove(c);
			Coroutine[] aWaiters = c.mWaiters.ToArray();
			c.mWaiters.Clear();
			foreach (Coroutine w in aWaiters)
			{
				if (w.mDone) continue;
				w.mWaitingOn = null;
				if (iFailed) End(w, true);
				else Step(w);
			}
		}

		// Stopped (by StopCoroutine, or its object went away): it and the ones waiting on it end.
		static void Kill(Coroutine c)
		{
			if (c.mDone) return;
			if (c.mStepping) { c.mStopped = true; return; }
			c.mDone = true;
			sRunning.Remove(c);
			if (c.mWaitingOn != null) c.mWaitingOn.mWaiters.Remove(c);
			Coroutine[] aWaiters = c.mWaiters.ToArray();
			c.mWaiters.Clear();
			foreach (Coroutine w in aWaiters) Kill(w);
		}

		internal static void Stop(MonoBehaviour iOwner, string iMethodName)
		{
			foreach (Coroutine c in sRunning.ToArray())
				if (c.mOwner == (object)iOwner && c.mMethodName == iMethodName) Kill(c);
		}

		internal static void StopAll(MonoBehaviour iOwner)
		{
			foreach (Coroutine c in sRunning.ToArray())
				if (c.mOwner == (object)iOwner) Kill(c);
		}

		// Resumes the routines of one phase of the frame whose wait is over.
		static void Resume(Func<Coroutine, bool> iDue)
		{
			foreach (Coroutine c in sRunning.ToArray())
			{
				if (c.mDone || !iDue(c)) continue;
				Step(c);
			}
		}

		// after Update: next-frame yields, WaitForSeconds, WWW/AsyncOperation
		internal static void ResumeAfterUpdate()
		{
			Resume(c =>
			{
				if (c.mWaitFrame >= Time.frameCount) return false;
				switch (KindOf(c))
				{
					case Wait.NextFrame: return true;
					case Wait.Seconds: return Time.time >= c.mWaitUntil;
					case Wait.Async: return AsyncDone(c.mWait);
					default: return false;
				}
			});
		}

		internal static void ResumeAfterFixedUpdate()
		{
			Resume(c => KindOf(c) == Wait.FixedUpdate);
		}

		internal static void ResumeAtEndOfFrame()
		{
			Resume(c => KindOf(c) == Wait.EndOfFrame);
		}
	}
}
