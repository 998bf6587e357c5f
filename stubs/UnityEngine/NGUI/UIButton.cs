// Stand-in for NGUI's UIButton (a UIButtonColor that can be switched off, greying out), for running the game off-engine.
// A switched-off button's collider is off, so touches no longer find it.
using UnityEngine;

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	// Whether the button takes touches: its collider is on.
	public bool isEnabled
	{
		get
		{
			Collider aCol = GetComponent<Collider>();
			return aCol != null && aCol.enabled;
		}
		set
		{
			Collider aCol = GetComponent<Collider>();
			if (aCol == null || aCol.enabled == value) return;
			aCol.enabled = value;
			UpdateColor(value, false);
		}
	}

	// Tints the target with the default colour (shouldBeEnabled) or the disabled one: at once when immediate, else over
	// a short moment.
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		if (!mStarted) Init();
		if (tweenTarget == null) return;
		Color c = shouldBeEnabled ? defaultColor : disabledColor;
		TweenColor aTween = TweenColor.Begin(tweenTarget, 0.15f, c);
		if (immediate)
		{
			aTween.color = c;
			aTween.enabled = false;
		}
	}

	protected override void OnPress(bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}
}
