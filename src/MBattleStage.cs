using UnityEngine;
using System.Collections;

/// <summary>
/// The "round N / M" banner ("Puzzle/BattleStage", label "Word") shown while the party walks to the
/// next round of a stage battle.
/// </summary>
public class MBattleStage : MonoBehaviour
{
	public static MBattleStage Self = null;

	GameObject mBanner;
	UILabel mWord;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}
		Self = new GameObject("BattleStage").AddComponent<MBattleStage>();
		MGameSys.Self.Anchor2D.AddChild(Self.gameObject);
		Self.LocalScale(Vector3.one);
		Self.LocalPostion(Vector3.zero);
		Self.mBanner = GBuild.BuildPrefab("Puzzle/BattleStage");
		Self.AddChild(Self.mBanner);
		Self.mBanner.LocalScale(Vector3.one);
		Self.mWord = Self.mBanner.GetComponent<UILabel>("Word");
		Self.mBanner.SetActive(false);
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

	/// <summary>
	/// Shows round iRound of iStageLen.
	/// </summary>
	public void Play(int iRound, int iStageLen)
	{
		mWord.text = iRound.ToString() + " / " + iStageLen.ToString();
		mBanner.SetActive(true);
	}

	public void Stop()
	{
		mBanner.SetActive(false);
	}
}
