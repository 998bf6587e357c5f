// Stand-in for NGUI's NGUITools (helpers of the UI kit), for running the game off-engine.
using UnityEngine;

public static class NGUITools
{
	// The first enabled, active camera that sees objects of the given layer; null when none does.
	public static Camera FindCameraForLayer(int layer)
	{
		int aMask = 1 << layer;
		foreach (Camera c in Camera.allCameras)
		{
			if (c != null && (c.cullingMask & aMask) != 0) return c;
		}
		return null;
	}

	// The nearest T on the object or one of its parents that already exists (nothing is made on lookup); null when none.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] aFound = t.gameObject.GetComponents<T>();
			if (aFound.Length > 0) return aFound[0];
		}
		return null;
	}

	// The T on the object itself, else the first one below it, among those that already exist; null when none.
	internal static T FindOwnOrChild<T>(GameObject go) where T : Component
	{
		T[] aOwn = go.GetComponents<T>();
		if (aOwn.Length > 0) return aOwn[0];
		T[] aBelow = go.GetComponentsInChildren<T>(true);
		return aBelow.Length > 0 ? aBelow[0] : null;
	}
}
