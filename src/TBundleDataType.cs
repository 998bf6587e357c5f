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
	/// holder object: the atlases a bundle brings are kept under it by name, where the screens
	/// look them up (SourceBoss/SharingAllPic, Puzzle.InitPuzzle.cs).
	/// </summary>
	public TBundleDataType(GameObject iSourceObj, Object[] iBundleAy)
	{
		BundleAy = iBundleAy;
		UseCount = 1;
		for (int i = 0; iBundleAy != null && i < iBundleAy.Length; i++)
		{
			GameObject aObj = iBundleAy[i] as GameObject;
			if (aObj != null && aObj.GetComponents<UIAtlas>().Length > 0 && iSourceObj.transform.Find(aObj.name) == null)
			{
				GameObject aKeep = (GameObject)Object.Instantiate(aObj);
				aKeep.name = aObj.name;
				aKeep.transform.parent = iSourceObj.transform;
			}
		}
	}
}
