// Stand-in for NGUI's TweenColor (shades its object's widget, or its renderer's material, from one colour to another), for
// running the game off-engine.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	// The tinted colour: of the widget on the object (or the first one below it), else of the object's renderer's material.
	public Color color
	{
		get
		{
			UIWidget aWidget = NGUITools.FindOwnOrChild<UIWidget>(gameObject);
			if (aWidget != null) return aWidget.color;
			Renderer[] aRenderers = GetComponents<Renderer>();
			if (aRenderers.Length > 0 && aRenderers[0].material != null) return aRenderers[0].material.GetColor("_Color");
			return Color.white;
		}
		set
		{
			UIWidget aWidget = NGUITools.FindOwnOrChild<UIWidget>(gameObject);
			if (aWidget != null)
			{
				aWidget.color = value;
				return;
			}
			Renderer[] aRenderers = GetComponents<Renderer>();
			if (aRenderers.Length > 0 && aRenderers[0].material != null) aRenderers[0].material.SetColor("_Color", value);
		}
	}

	protected override void OnUpdate(float iFactor, bool iFinished)
	{
		color = Color.Lerp(from, to, iFactor);
	}

	// Shades go from its colour now to color over duration seconds.
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor aTween = Begin<TweenColor>(go, duration);
		aTween.from = aTween.color;
		aTween.to = color;
		if (duration <= 0f)
		{
			aTween.Sample(1f, true);
			aTween.enabled = false;
		}
		return aTween;
	}
}
