using UnityEngine;

/// <summary>
/// Android device checks.
/// </summary>
public static class GAndroidSystem
{
	/// <summary>
	/// Memory (MB) a device needs for the high quality level.
	/// </summary>
	const int cHighQualityMemory = 1024;

	/// <summary>
	/// Whether the device can run the high quality level.
	/// </summary>
	public static bool AndroidQuilty()
	{
		return SystemInfo.systemMemorySize >= cHighQualityMemory;
	}
}
