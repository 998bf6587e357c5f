using UnityEngine;

/// <summary>
/// Times the loading steps: Start marks the moment, ShowTime logs the real seconds since then.
/// </summary>
public static class DebugTime
{
	static float sStartTime;

	public static void Start()
	{
		sStartTime = Time.realtimeSinceStartup;
	}

	public static void ShowTime(string iTag)
	{
		Debug.Log(iTag + " Time:" + (Time.realtimeSinceStartup - sStartTime).ToString("f3"));
	}
}
