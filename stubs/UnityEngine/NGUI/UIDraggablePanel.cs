// Stand-in for NGUI's UIDraggablePanel (a clipped panel whose contents a finger drags), for running the game off-engine.
// Dragging moves the panel's transform and shifts its clip area back by the same amount, so the clip area stays where it
// is on screen while the contents slide under it. Drags reach it through UIDragPanelContents on the contents.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	// What happens after the finger lets go.
	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	// Whether dragging is off while the contents fit inside the clip area.
	public bool disableDragIfFits = false;
	// How much of a drag moves the contents on each axis: (1, 1, 0) moves freely, (0, 1, 0) only up and down.
	public Vector3 scale = new Vector3(1f, 1f, 0f);

	UIPanel Panel
	{
		get
		{
			UIPanel[] aOwn = GetComponents<UIPanel>();
			return aOwn.Length > 0 ? aOwn[0] : null;
		}
	}

	// A touch on the contents went down (true) or up (false). When it goes up, the contents are pulled back inside
	// the clip area.
	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		if (!pressed) RestrictWithinBounds(false);
	}

	// A finger moved over the contents by delta screen pixels; the contents follow along the axes the panel moves on.
	public void Drag(Vector2 delta)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		if (disableDragIfFits && ContentsFit()) return;
		Vector3 aMove = ScreenToParent(delta);
		MoveRelative(new Vector3(aMove.x * scale.x, aMove.y * scale.y, 0f));
	}

	// Scrolls back to the start: the contents' top-left corner to the clip area's top-left corner.
	public void ResetPosition()
	{
		Vector2 aMin, aMax, aAreaMin, aAreaMax;
		if (!Measure(out aMin, out aMax, out aAreaMin, out aAreaMax)) return;
		MoveRelative(AxisMask(new Vector3(aAreaMin.x - aMin.x, aAreaMax.y - aMax.y, 0f)));
	}

	// Moves the contents the least needed so that they cover the clip area (when larger than it) or sit at its top-left
	// corner (when smaller). Returns whether they moved. Nothing is animated here, so the move is always at once.
	public bool RestrictWithinBounds(bool instant)
	{
		Vector2 aMin, aMax, aAreaMin, aAreaMax;
		if (!Measure(out aMin, out aMax, out aAreaMin, out aAreaMax)) return false;
		Vector3 aMove = AxisMask(new Vector3(
			Constrain(aMin.x, aMax.x, aAreaMin.x, aAreaMax.x, true),
			Constrain(aMin.y, aMax.y, aAreaMin.y, aAreaMax.y, false), 0f));
		if (aMove.x == 0f && aMove.y == 0f) return false;
		MoveRelative(aMove);
		return true;
	}

	// The shift along one axis that brings the contents (iMin..iMax) into place over the area (iAreaMin..iAreaMax).
	// Smaller contents go to the area's start: its left edge for x, its top edge for y.
	static float Constrain(float iMin, float iMax, float iAreaMin, float iAreaMax, bool iAlongX)
	{
		if (iMax - iMin <= iAreaMax - iAreaMin) return iAlongX ? iAreaMin - iMin : iAreaMax - iMax;
		if (iMin > iAreaMin) return iAreaMin - iMin;
		if (iMax < iAreaMax) return iAreaMax - iMax;
		return 0f;
	}

	// Moves the panel by iRelative (in its parent's space) and the clip area back by as much, so only the contents move on
	// screen.
	void MoveRelative(Vector3 iRelative)
	{
		if (iRelative.x == 0f && iRelative.y == 0f) return;
		transform.localPosition += iRelative;
		UIPanel aPanel = Panel;
		if (aPanel == null) return;
		Vector4 aClip = aPanel.clipRange;
		aClip.x -= iRelative.x;
		aClip.y -= iRelative.y;
		aPanel.clipRange = aClip;
	}

	bool ContentsFit()
	{
		Vector2 aMin, aMax, aAreaMin, aAreaMax;
		if (!Measure(out aMin, out aMax, out aAreaMin, out aAreaMax)) return true;
		bool aFitsX = scale.x == 0f || aMax.x - aMin.x <= aAreaMax.x - aAreaMin.x;
		bool aFitsY = scale.y == 0f || aMax.y - aMin.y <= aAreaMax.y - aAreaMin.y;
		return aFitsX && aFitsY;
	}

	// The contents' bounds and the visible clip area, both in the panel's space. False without a clip area or contents.
	bool Measure(out Vector2 oMin, out Vector2 oMax, out Vector2 oAreaMin, out Vector2 oAreaMax)
	{
		oAreaMin = oAreaMax = Vector2.zero;
		if (!NGUIMath.CalculateRelativeWidgetBounds(transform, transform, out oMin, out oMax)) return false;
		UIPanel aPanel = Panel;
		if (aPanel == null || !aPanel.IsClipping) return false;
		Vector4 aClip = aPanel.clipRange;
		Vector2 aHalf = new Vector2(aClip.z * 0.5f, aClip.w * 0.5f);
		// A soft clip fades its edges out, so only the part inside the fading edges counts as visible.
		if (aPanel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			aHalf.x = Mathf.Max(0f, aHalf.x - aPanel.clipSoftness.x);
			aHalf.y = Mathf.Max(0f, aHalf.y - aPanel.clipSoftness.y);
		}
		oAreaMin = new Vector2(aClip.x - aHalf.x, aClip.y - aHalf.y);
		oAreaMax = new Vector2(aClip.x + aHalf.x, aClip.y + aHalf.y);
		return true;
	}

	// Keeps only the axes the panel moves along.
	Vector3 AxisMask(Vector3 iMove)
	{
		return new Vector3(scale.x != 0f ? iMove.x : 0f, scale.y != 0f ? iMove.y : 0f, 0f);
	}

	// A screen-pixel move as a move in the panel's parent's space. One screen pixel is one unit of the UI root's space
	// (the UI root scales its contents that way).
	Vector3 ScreenToParent(Vector2 iDelta)
	{
		Transform aRoot = transform.root;
		Transform aParent = transform.parent;
		if (aParent == null) return new Vector3(iDelta.x, iDelta.y, 0f);
		Vector3 a = aParent.InverseTransformPoint(aRoot.TransformPoint(Vector3.zero));
		Vector3 b = aParent.InverseTransformPoint(aRoot.TransformPoint(new Vector3(iDelta.x, iDelta.y, 0f)));
		return b - a;
	}
}
