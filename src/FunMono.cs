using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Motion curves for coroutines: each gives one value per frame over iTime seconds of game time,
/// from the start value (the first, at time 0) to the end value (the last, exactly at iTime).
/// A caller moves its object to each value and yields a frame.
/// </summary>
public static class FunMono
{
	/// <summary>
	/// The progress 0 to 1 of each frame over iTime, ending with 1.
	/// </summary>
	static IEnumerable<float> Rates(float iTime)
	{
		float aTime = 0f;
		while (true)
		{
			float aRate = iTime > 0f ? Mathf.Clamp01(aTime / iTime) : 1f;
			yield return aRate;
			if (aRate >= 1f)
			{
				yield break;
			}
			aTime += Time.deltaTime;
		}
	}

	#region 直線
	public static IEnumerable<float> Line(float iSour, float iDest, float iTime)
	{
		foreach (float aRate in Rates(iTime))
		{
			yield return iSour + (iDest - iSour) * aRate;
		}
	}

	/// <summary>
	/// Whole numbers (a counting label), rounded to the nearest.
	/// </summary>
	public static IEnumerable<int> Line(int iSour, int iDest, float iTime)
	{
		foreach (float aRate in Rates(iTime))
		{
			yield return Mathf.RoundToInt(iSour + (iDest - iSour) * aRate);
		}
	}

	public static IEnumerable<Vector3> Line(Vector3 iSour, Vector3 iDest, float iTime)
	{
		foreach (float aRate in Rates(iTime))
		{
			yield return iSour + (iDest - iSour) * aRate;
		}
	}

	public static IEnumerable<Color> Line(Color iSour, Color iDest, float iTime)
	{
		foreach (float aRate in Rates(iTime))
		{
			yield return new Color(iSour.r + (iDest.r - iSour.r) * aRate,
			                       iSour.g + (iDest.g - iSour.g) * aRate,
			                       iSour.b + (iDest.b - iSour.b) * aRate,
			                       iSour.a + (iDest.a - iSour.a) * aRate);
		}
	}
	#endregion

	#region 曲線
	/// <summary>
	/// The sine of an angle going from iSourAngle to iDestAngle degrees, e.g. 0 to 180 rises from
	/// 0 to 1 and falls back to 0.
	/// </summary>
	public static IEnumerable<float> Sin(float iSourAngle, float iDestAngle, float iTime)
	{
		foreach (float aRate in Rates(iTime))
		{
			yield return Mathf.Sin((iSourAngle + (iDestAngle - iSourAngle) * aRate) * Mathf.Deg2Rad);
		}
	}

	/// <summary>
	/// A straight move from iSour to iDest that rises iHigh in y on the way (half a sine), e.g. a
	/// hop when iSour equals iDest.
	/// </summary>
	public static IEnumerable<Vector3> SinY(Vector3 iSour, Vector3 iDest, float iHigh, float iTime)
	{
		foreach (float aRate in Rates(iTime))
		{
			Vector3 aPos = iSour + (iDest - iSour) * aRate;
			aPos.y += iHigh * Mathf.Sin(aRate * 180f * Mathf.Deg2Rad);
			yield return aPos;
		}
	}

	/// <summary>
	/// Half a circle in the x-y plane from iSour to iDest, turning about their middle
	/// anticlockwise.
	/// </summary>
	public static IEnumerable<Vector3> SemiCircle(Vector3 iSour, Vector3 iDest, float iTime)
	{
		Vector3 aCenter = (iSour + iDest) * 0.5f;
		Vector3 aRadius = iSour - aCenter;
		foreach (float aRate in Rates(iTime))
		{
			if (aRate >= 1f)
			{
				yield return iDest;
				yield break;
			}
			float aAngle = aRate * Mathf.PI;
			float aCos = Mathf.Cos(aAngle);
			float aSin = Mathf.Sin(aAngle);
			yield return new Vector3(aCenter.x + aRadius.x * aCos - aRadius.y * aSin,
			                         aCenter.y + aRadius.x * aSin + aRadius.y * aCos,
			                         iSour.z + (iDest.z - iSour.z) * aRate);
		}
	}

	/// <summary>
	/// The quadratic Bezier curve from iSour to iDest bent towards iCurve.
	/// </summary>
	public static IEnumerable<Vector3> Bezier(Vector3 iSour, Vector3 iCurve, Vector3 iDest, float iTime)
	{
		foreach (float aRate in Rates(iTime))
		{
			yield return Extension.QuBezier(iSour, iDest, iCurve, aRate);
		}
	}
	#endregion
}
