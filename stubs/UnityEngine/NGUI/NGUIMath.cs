// Stand-in for NGUI's NGUIMath (the UI kit's geometry helpers), for running the game off-engine.
using UnityEngine;

public static class NGUIMath
{
	// Direct3D samples texels half a pixel off from where OpenGL does, so on Windows an element of odd pixel size is moved
	// half a pixel to line up with the pixel grid; everywhere else the position is already right.
	public static Vector3 ApplyHalfPixelOffset(Vector3 pos, Vector3 scale)
	{
		RuntimePlatform aPlatform = Application.platform;
		if (aPlatform == RuntimePlatform.WindowsPlayer || aPlatform == RuntimePlatform.WindowsEditor)
		{
			if (Mathf.RoundToInt(scale.x) % 2 == 1) pos.x += 0.5f;
			if (Mathf.RoundToInt(scale.y) % 2 == 1) pos.y -= 0.5f;
		}
		return pos;
	}

	// The rectangle, in iRelativeTo's space, holding every active widget at or below iContent (corners as x/y min and
	// max). False when there is no widget.
	internal static bool CalculateRelativeWidgetBounds(Transform iRelativeTo, Transform iContent, out Vector2 oMin, out Vector2 oMax)
	{
		oMin = new Vector2(float.MaxValue, float.MaxValue);
		oMax = new Vector2(float.MinValue, float.MinValue);
		bool aAny = false;
		foreach (UIWidget w in iContent.gameObject.GetComponentsInChildren<UIWidget>(false))
		{
			if (!w.enabled) continue;
			Vector2 aLo, aHi;
			w.GetLocalCorners(out aLo, out aHi);
			Transform t = w.transform;
			for (int i = 0; i < 4; i++)
			{
				Vector3 aCorner = new Vector3((i & 1) == 0 ? aLo.x : aHi.x, (i & 2) == 0 ? aLo.y : aHi.y, 0f);
				Vector3 p = iRelativeTo.InverseTransformPoint(t.TransformPoint(aCorner));
				oMin = Vector2.Min(oMin, new Vector2(p.x, p.y));
				oMax = Vector2.Max(oMax, new Vector2(p.x, p.y));
			}
			aAny = true;
		}
		if (!aAny)
		{
			oMin = Vector2.zero;
			oMax = Vector2.zero;
		}
		return aAny;
	}
}
