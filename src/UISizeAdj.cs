using UnityEngine;

/// <summary>
/// Keeps a 2D UI root the size of the screen, as NGUI's UIRoot does for the main UI: the root is
/// scaled so that cManualHeight units of the layout span the screen's height (an orthographic
/// camera of size 1 shows 2 world units from bottom to top). MGameSys puts it on the chat root,
/// whose layout is made for a 640 x 960 screen.
/// </summary>
public class UISizeAdj : MonoBehaviour
{
	private const float cManualHeight = 960f;

	private int mLastHeight = -1;

	void Awake()
	{
		Adjust();
	}

	void Update()
	{
		// Only a change of screen size (rotation, resize) needs a new scale.
		if (Screen.height != mLastHeight)
		{
			Adjust();
		}
	}

	void Adjust()
	{
		mLastHeight = Screen.height;
		float aScale = 2f / cManualHeight;
		transform.localScale = new Vector3(aScale, aScale, aScale);
	}
}
