using UnityEngine;

/// <summary>
/// The game's log of network traffic: one line to the Unity log.
/// </summary>
public static class Console
{
	public static void Print(string iStr)
	{
		Debug.Log(iStr);
	}
}
