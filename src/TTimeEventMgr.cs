using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Timed events: Add runs a callback after some seconds of game time and gives back its id;
/// Remove cancels one by id; the game system calls Update every frame.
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
	int mNextID = 0;

	public TTimeEventMgr()
	{
		Self = this;
	}

	/// <summary>
	/// Runs iEvent after iSecond seconds. The id is never -1, the "no event" value.
	/// </summary>
	public int Add(float iSecond, TOnEvent iEvent)
	{
		TTimeEvent aEvent = new TTimeEvent();
		aEvent.ID = mNextID++;
		aEvent.Time = iSecond;
		aEvent.Event = iEvent;
		mEventAy.Add(aEvent);
		return aEvent.ID;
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
