using UnityEngine;
using System;

/// <summary>
/// Loads Resources assets from the game's resource folders in order: the language folder first
/// ("TW/"), then the common one (""), so a language may replace any prefab.
/// </summary>
public static class GResources
{
	/// <summary>
	/// Folder prefixes tried in order (set at start from CSystem.LoadResourcesPathAy).
	/// </summary>
	public static string[] mLoadPathAy = new string[] { string.Empty };

	/// <summary>
	/// The asset at iPath of type iType from the first folder that has it, or null.
	/// </summary>
	public static UnityEngine.Object Load(string iPath, Type iType)
	{
		for (int i = 0; i < mLoadPathAy.Length; i++)
		{
			UnityEngine.Object aObj = Resources.Load(mLoadPathAy[i] + iPath, iType);
			if (aObj != null)
			{
				return aObj;
			}
		}
		return null;
	}
}
