// Stand-in for NGUI's UIButtonColor (tints a button while it is pressed), for running the game off-engine.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	// The object whose widget is tinted; the button's own object when none is set.
	public GameObject tweenTarget;
	public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
	public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
	// Seconds a change of tint takes.
	public float duration = 0.2f;

	[System.NonSerialized] protected bool mStarted;
	[System.NonSerialized] protected Color mColor = Color.white;

	// The tint the button has when nothing presses it; at first, the target widget's own colour.
	public Color defaultColor
	{
		get
		{
			if (!mStarted) Init();
			return mColor;
		}
		set
		{
			if (!mStarted) Init();
			mColor = value;
		}
	}

	void Start()
	{
		if (!mStarted) Init();
	}

	protected void Init()
	{
		mStarted = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget aWidget = NGUITools.FindOwnOrChild<UIWidget>(tweenTarget);
		mColor = aWidget != null ? aWidget.color : Color.white;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (!mStarted) Init();
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : mColor);
	}
}
