// Stand-in for NGUI's TweenScale (grows or shrinks its object's local scale from one size to another), for running the game off-engine.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float iFactor, bool iFinished)
	{
		transform.localScale = from * (1f - iFactor) + to * iFactor;
	}

	// Scales go from its size now to scale (its local scale) over duration seconds.
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale aTween = Begin<TweenScale>(go, duration);
		aTween.from = go.transform.localScale;
		aTween.to = scale;
		if (duration <= 0f)
		{
			aTween.Sample(1f, true);
			aTween.enabled = false;
		}
		return aTween;
	}
}
