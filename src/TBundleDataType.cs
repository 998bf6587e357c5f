using UnityEngine;

/// <summary>
/// A loaded asset bundle's objects and how many users hold it. GAssetDLoad frees the objects once
/// the count falls to 0.
/// </summary>
public struct TBundleDataType
{
	public Object[] BundleAy;
	public int UseCount;

	/// <summary>
	/// Starts with one user, the loader that asked for the bundle. iSourceObj is GAssetDLoad's
	/// holder object; the bundle objects need nothing from it here.
	/// </summary>
	public TBundleDataType(GameObject iSourceObj, Object[] iBundleAy)
	{
		BundleAy = iBundleAy;
		UseCount = 1;
	}
}
