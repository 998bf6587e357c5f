using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Timed events, each run once its seconds of game time have passed: Remove cancels one by id;
/// the game system calls Update every frame.
/// </summary>
public class TTimeEventMgr
{
	public static TTimeEventMgr Self;

	class TTimeEvent
	{
		public int ID;
		public float Time;
		public TOnEvent Event;
	}

	List<TTimeEvent> mEventAy = new List<TTimeEvent>();

	public TTimeEventMgr()
	{
		Self = this;
	}

	/// <summary>
	/// Cancels the event ioID, if still waiting, and sets ioID to -1.
	/// </summary>
	public void Remove(ref int ioID)
	{
		for (int i = 0; i < mEventAy.Count; i++)
		{
			if (mEventAy[i].ID == ioID)
			{
				mEventAy.RemoveAt(i);
				break;
			}
		}
		ioID = -1;
	}

	/// <summary>
	/// Cancels every waiting event (on a scene change).
	/// </summary>
	public void Clear()
	{
		mEventAy.Clear();
	}

	public void Update()
	{
		if (mEventAy.Count == 0)
		{
			return;
		}
		List<TTimeEvent> aDueAy = null;
		for (int i = mEventAy.Count - 1; i >= 0; i--)
		{
			mEventAy[i].Time -= Time.deltaTime;
			if (mEventAy[i].Time <= 0f)
			{
				if (aDueAy == null)
				{
					aDueAy = new List<TTimeEvent>();
				}
				aDueAy.Insert(0, mEventAy[i]);
				mEventAy.RemoveAt(i);
			}
		}
		if (aDueAy == null)
		{
			return;
		}
		for (int i = 0; i < aDueAy.Count; i++)
		{
			if (aDueAy[i].Event != null)
			{
				aDueAy[i].Event();
			}
		}
	}
}
