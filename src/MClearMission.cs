using UnityEngine;
using System.Collections;

/// <summary>
/// The "stage clear" overlay ("Puzzle/ClearMission") shown when a battle is won: Init shows it
/// and returns when it has played (its animation, at least two seconds).
/// </summary>
public class MClearMission : MonoBehaviour
{
	public static MClearMission Self = null;

	const float cShowTime = 2f;

	GameObject mClear;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}
		Self = new GameObject("ClearMission").AddComponent<MClearMission>();
		MGameSys.Self.Anchor2D.AddChild(Self.gameObject);
		Self.LocalScale(Vector3.one);
		Self.LocalPostion(Vector3.zero);
		Self.mClear = GBuild.BuildPrefab("Puzzle/ClearMission");
		Self.AddChild(Self.mClear);
		Self.mClear.LocalScale(Vector3.one);
		yield return Self.StartCoroutine(Self.Play());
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

	IEnumerator Play()
	{
		mClear.SetActive(true);
		float aTime = cShowTime;
		Animation aAnim = mClear.animation;
		if (aAnim != null && aAnim.clip != null)
		{
			aAnim.Play();
			aTime = Mathf.Max(aTime, aAnim.clip.length);
		}
		yield return new WaitForSeconds(aTime);
	}
}
