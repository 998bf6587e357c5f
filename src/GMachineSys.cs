using UnityEngine;

/// <summary>
/// The device the game runs on.
/// </summary>
public static class GMachineSys
{
	/// <summary>
	/// Writes the device, its system and its memory to the log, once at start.
	/// </summary>
	public static void Init()
	{
		Debug.Log("Machine: " + SystemInfo.deviceModel + ", " + SystemInfo.operatingSystem + ", " + SystemInfo.systemMemorySize + "MB, platform " + MPlatformDefine.mPlatform);
	}
}
