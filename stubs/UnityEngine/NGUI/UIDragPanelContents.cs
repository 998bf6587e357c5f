// Stand-in for NGUI's UIDragPanelContents (passes touches on a panel's contents on to its UIDraggablePanel), for running the
// game off-engine.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	// The panel the touches go to; when none is set, the nearest one above this object.
	public UIDraggablePanel draggablePanel;

	UIDraggablePanel Target
	{
		get
		{
			if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
			return draggablePanel;
		}
	}

	void OnPress(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		UIDraggablePanel aPanel = Target;
		if (aPanel != null) aPanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		UIDraggablePanel aPanel = Target;
		if (aPanel != null) aPanel.Drag(delta);
	}
}
