// Stand-in for NGUI's UIPanel (the root that draws and clips the widgets under it), for running the game off-engine: keeps
// its clip area, draws nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// What the panel shows about itself in the editor.
	public enum DebugInfo
	{
		None,
		Gizmos,
		Geometry,
	}

	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] Vector2 mClipSoftness = new Vector2(40f, 40f);
	[SerializeField] DebugInfo mDebugInfo = DebugInfo.Gizmos;

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	// The clip area in the panel's own space: centre x, centre y, width, height.
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	// How wide the fading edge of a soft clip is, in pixels.
	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	public DebugInfo debugInfo
	{
		get { return mDebugInfo; }
		set { mDebugInfo = value; }
	}

	// Rebuilds the panel's geometry after its widgets changed. Nothing is drawn here, so there is nothing to rebuild.
	public void Refresh()
	{
	}

	// Whether the panel cuts its widgets off at a clip area.
	internal bool IsClipping { get { return mClipping != UIDrawCall.Clipping.None; } }
}
