// Stand-in for NGUI's TweenRotation (turns its object's local rotation from one angle to another), for running the game off-engine.
using UnityEngine;

public class TweenRotation : UITweener
{
	// Euler angles in degrees.
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float iFactor, bool iFinished)
	{
		transform.localRotation = Quaternion.Euler(from * (1f - iFactor) + to * iFactor);
	}

	// Turns go from its rotation now to rot (its local rotation) over duration seconds.
	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation aTween = Begin<TweenRotation>(go, duration);
		aTween.from = go.transform.localRotation.eulerAngles;
		aTween.to = rot.eulerAngles;
		if (duration <= 0f)
		{
			aTween.Sample(1f, true);
			aTween.enabled = false;
		}
		return aTween;
	}
}
