// Stand-in for NGUI's UIWidget (the base of every drawn UI element), for running the game off-engine: keeps its values, draws nothing.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	// Which point of the widget sits on its transform's position.
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	// The colour's alpha on its own.
	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	// The draw order within the panel: higher depths draw over lower ones.
	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	// The panel that draws this widget: the nearest UIPanel on the widget's object or above it.
	public UIPanel panel
	{
		get { return NGUITools.FindInParents<UIPanel>(gameObject); }
	}

	// A widget is one unit square in its own space (its transform's scale gives its size in pixels),
	// placed by the pivot. Returns the square's lower-left and upper-right corners.
	internal virtual void GetLocalCorners(out Vector2 oMin, out Vector2 oMax)
	{
		Vector2 aOffset = PivotOffset(mPivot);
		oMin = new Vector2(-aOffset.x, aOffset.y - 1f);
		oMax = new Vector2(1f - aOffset.x, aOffset.y);
	}

	// How far right and down the pivot lies from the top-left corner, as a share of the size.
	internal static Vector2 PivotOffset(Pivot iPivot)
	{
		float x = 0.5f, y = 0.5f;
		switch (iPivot)
		{
			case Pivot.TopLeft: case Pivot.Left: case Pivot.BottomLeft: x = 0f; break;
			case Pivot.TopRight: case Pivot.Right: case Pivot.BottomRight: x = 1f; break;
		}
		switch (iPivot)
		{
			case Pivot.TopLeft: case Pivot.Top: case Pivot.TopRight: y = 0f; break;
			case Pivot.BottomLeft: case Pivot.Bottom: case Pivot.BottomRight: y = 1f; break;
		}
		return new Vector2(x, y);
	}

	// Snaps the widget to whole pixels: its position, and its size to whole pixels of at least one.
	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
		Vector3 s = t.localScale;
		t.localScale = new Vector3(Mathf.Max(1f, Mathf.Round(s.x)), Mathf.Max(1f, Mathf.Round(s.y)), 1f);
	}
}
