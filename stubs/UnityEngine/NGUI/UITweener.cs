// Stand-in for NGUI's UITweener (the base of the Tween* scripts that move a value from one end to the other over a time),
// for running the game off-engine. A tween runs in Update on game time that timeScale does not stretch; at the end of a
// one-way run it disables itself, then calls onFinished and sends callWhenFinished to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	// How the run's progress is shaped: evenly (Linear), slow at the start (EaseIn), slow at the end (EaseOut), slow at both
	// (EaseInOut), or bouncing against the start (BounceIn) or the end (BounceOut).
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	// Once runs to the end and stops; Loop starts again from the start; PingPong runs back and forth.
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	// Seconds to wait before the run starts.
	public float delay = 0f;
	// Seconds one run takes.
	public float duration = 1f;
	// Gets the message callWhenFinished (with this tween) when a one-way run ends.
	public GameObject eventReceiver;
	public string callWhenFinished;
	// Called with this tween when a one-way run ends.
	public OnFinished onFinished;

	// Progress from 0 (from) to 1 (to), and which way it goes (1 forward, -1 back).
	[System.NonSerialized] float mFactor = 0f;
	[System.NonSerialized] float mDirection = 1f;
	[System.NonSerialized] bool mStarted = false;
	[System.NonSerialized] float mStartTime = 0f;

	void Update()
	{
		float aNow = Time.unscaledTime;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = aNow + delay;
		}
		if (aNow < mStartTime) return;

		mFactor += duration > 0f ? mDirection * Time.unscaledDeltaTime / duration : mDirection;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor += Mathf.Ceil(-mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mDirection = -mDirection;
			}
		}

		if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			// Disabled first, so a handler may start the tween again.
			enabled = false;
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	// Applies the value at progress iFactor, shaped by the method.
	public void Sample(float iFactor, bool iFinished)
	{
		OnUpdate(Shape(Mathf.Clamp01(iFactor)), iFinished);
	}

	float Shape(float f)
	{
		switch (method)
		{
			case Method.EaseIn: return 1f - Mathf.Cos(f * Mathf.PI * 0.5f);
			case Method.EaseOut: return Mathf.Sin(f * Mathf.PI * 0.5f);
			case Method.EaseInOut: return 0.5f - 0.5f * Mathf.Cos(f * Mathf.PI);
			case Method.BounceIn: return 1f - BounceOut(1f - f);
			case Method.BounceOut: return BounceOut(f);
		}
		return f;
	}

	// Falls from 0 to 1 like a ball dropped onto the end value, bouncing three times lower each time.
	static float BounceOut(float f)
	{
		const float k = 7.5625f;
		if (f < 1f / 2.75f) return k * f * f;
		if (f < 2f / 2.75f) { f -= 1.5f / 2.75f; return k * f * f + 0.75f; }
		if (f < 2.5f / 2.75f) { f -= 2.25f / 2.75f; return k * f * f + 0.9375f; }
		f -= 2.625f / 2.75f;
		return k * f * f + 0.984375f;
	}

	// Sets the tweened value for the shaped progress (0 gives from, 1 gives to).
	protected abstract void OnUpdate(float iFactor, bool iFinished);

	// Runs the tween forward (toward to) or back (toward from) from where it stands.
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	// Puts the tween back at the start of its run (from when running forward, to when running back), delay included.
	public void Reset()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	// Starts a one-way run of T on go from the start, over duration seconds: T is reused when go has one, else added. The
	// run starts without any finish handlers, so handlers left from an earlier run are not called again.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T[] aOwn = go.GetComponents<T>();
		T aTween = aOwn.Length > 0 ? aOwn[0] : go.AddComponent<T>();
		aTween.duration = duration;
		aTween.mFactor = 0f;
		aTween.mDirection = 1f;
		aTween.mStarted = false;
		aTween.style = Style.Once;
		aTween.eventReceiver = null;
		aTween.callWhenFinished = null;
		aTween.onFinished = null;
		aTween.enabled = true;
		return aTween;
	}
}
