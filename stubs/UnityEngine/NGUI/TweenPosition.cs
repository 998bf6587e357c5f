// Stand-in for NGUI's TweenPosition (moves its object's local position from one point to another), for running the game off-engine.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float iFactor, bool iFinished)
	{
		transform.localPosition = from * (1f - iFactor) + to * iFactor;
	}

	// Moves go from where it is to pos (its local position) over duration seconds.
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition aTween = Begin<TweenPosition>(go, duration);
		aTween.from = go.transform.localPosition;
		aTween.to = pos;
		if (duration <= 0f)
		{
			aTween.Sample(1f, true);
			aTween.enabled = false;
		}
		return aTween;
	}
}
