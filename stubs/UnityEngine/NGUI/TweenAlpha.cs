// Stand-in for NGUI's TweenAlpha (fades its object's widget from one opacity to another), for running the game off-engine.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// The opacity of the widget on the object, or of the first one below it.
	public float alpha
	{
		get
		{
			UIWidget aWidget = NGUITools.FindOwnOrChild<UIWidget>(gameObject);
			return aWidget != null ? aWidget.alpha : 1f;
		}
		set
		{
			UIWidget aWidget = NGUITools.FindOwnOrChild<UIWidget>(gameObject);
			if (aWidget != null) aWidget.alpha = value;
		}
	}

	protected override void OnUpdate(float iFactor, bool iFinished)
	{
		alpha = from * (1f - iFactor) + to * iFactor;
	}
}
