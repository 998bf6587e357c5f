using UnityEngine;

/// <summary>
/// Makes a widget pulse: its opacity runs from full to faint and back, over and over, until the
/// component is removed. Put on the "USE" mark of a chosen soldier picture, so the choice blinks.
/// </summary>
public class PingPongTweenAlpha : TweenAlpha
{
	void Awake()
	{
		from = 1f;
		to = 0.2f;
		duration = 0.6f;
		style = Style.PingPong;
		method = Method.EaseInOut;
	}
}
