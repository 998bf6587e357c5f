using UnityEngine;
using System.Collections;

/// <summary>
/// The story scene played before a stage battle when movies are on: the scene of the stage
/// ("Puzzle/Plot/{war id}") plays its animation; the battle's skip button ends it early. A stage
/// without a scene plays nothing.
/// </summary>
public class MPlotPlayer : MonoBehaviour
{
	public static MPlotPlayer Self = null;

	GameObject mPlot;
	bool mIsSkip;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}
		Self = new GameObject("PlotPlayer").AddComponent<MPlotPlayer>();
		Self.mIsSkip = false;
		if (Resources.Load("Puzzle/Plot/" + TFileWar.sNowWarID.ToString()) != null)
		{
			Self.mPlot = GBuild.BuildPrefab("Puzzle/Plot/" + TFileWar.sNowWarID.ToString());
			Self.AddChild(Self.mPlot);
			Self.mPlot.SetActive(false);
		}
	}

	/// <summary>
	/// Plays the scene to its end, or until Skip.
	/// </summary>
	public static IEnumerator Play()
	{
		if (Self == null || Self.mPlot == null)
		{
			yield break;
		}
		Self.mPlot.SetActive(true);
		Animation aAnim = Self.mPlot.animation;
		if (aAnim == null || aAnim.clip == null)
		{
			yield break;
		}
		aAnim.Play();
		float aTime = 0f;
		while (!Self.mIsSkip && aTime < aAnim.clip.length)
		{
			aTime += Time.deltaTime;
			yield return null;
		}
		aAnim.Stop();
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;
		Destroy(Self.gameObject);
		Self = null;
	}

	public void Skip()
	{
		mIsSkip = true;
	}
}
