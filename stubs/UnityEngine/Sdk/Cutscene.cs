// Stand-in for the camera cutscene plug-in's Cutscene component, for running the game off-engine: nothing is shown, but a
// played cutscene runs for its total time in game time and then stops (one on placeholder art lasts 0 s).
using UnityEngine;

public class Cutscene : MonoBehaviour
{
	// Seconds from start to end.
	public float duration;

	bool mPlaying;
	// the cutscene's time at the game time mMark
	float mTimeAtMark, mMark;

	float RawTime { get { return mPlaying ? mTimeAtMark + (Time.time - mMark) : mTimeAtMark; } }

	// When it has reached its end it stops and goes back to the start.
	void Refresh()
	{
		if (mPlaying && RawTime >= duration)
		{
			mPlaying = false;
			mTimeAtMark = 0f;
		}
	}

	void Update() { Refresh(); }

	// Setting it false pauses the cutscene where it is.
	public bool playing
	{
		get { Refresh(); return mPlaying; }
		set
		{
			Refresh();
			if (value == mPlaying) return;
			mTimeAtMark = RawTime;
			mMark = Time.time;
			mPlaying = value;
		}
	}

	public float GetTotalTime() { return duration; }

	// Plays on from where it is (the start, unless paused part-way).
	public void Play() { playing = true; }

	public void Rewind()
	{
		mTimeAtMark = 0f;
		mMark = Time.time;
	}
}
