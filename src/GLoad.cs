using UnityEngine;

/// <summary>
/// Loads groups of Resources assets.
/// </summary>
public static class GLoad
{
	/// <summary>
	/// Every AudioClip in the Resources folder iFolder (e.g. "Audio"), into ioClipAy.
	/// </summary>
	public static void LoadSound(ref AudioClip[] ioClipAy, string iFolder)
	{
		ioClipAy = Resources.LoadAll<AudioClip>(iFolder);
	}
}
