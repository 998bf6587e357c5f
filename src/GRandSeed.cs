using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The puzzle board's own random numbers, apart from UnityEngine.Random, so the fight's draws can
/// be logged: every draw is written to mStrList, which the PvP fight saves with its log.
/// </summary>
public static class GRandSeed
{
	public static List<string> mStrList = new List<string>();

	static Random sRandom = new Random();

	/// <summary>
	/// Starts a new sequence (a new seed) and an empty log.
	/// </summary>
	public static IEnumerator Init()
	{
		int aSeed = Environment.TickCount;
		sRandom = new Random(aSeed);
		mStrList.Clear();
		mStrList.Add("Seed:" + aSeed);
		yield break;
	}

	/// <summary>
	/// A number from iMin up to but not including iMax (iMin when iMax is not above it).
	/// </summary>
	public static int Range(int iMin, int iMax)
	{
		int aValue = iMax > iMin ? sRandom.Next(iMin, iMax) : iMin;
		mStrList.Add("Range(" + iMin + "," + iMax + ")=" + aValue);
		return aValue;
	}
}
