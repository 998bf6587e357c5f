using UnityEngine;
using System.Collections;

/// <summary>
/// Boss entrance of the last round: the "Puzzle/BossAnimation" warning and the boss itself shown
/// large in front of the battle camera, holding its weapon, taunting once. Init returns when the
/// entrance has played.
/// </summary>
public class MBossAnimation : MonoBehaviour
{
	public static MBossAnimation Self = null;

	const float cShowTime = 2.5f;

	GameObject mWarning;
	SangoAvatar mBoss;

	/// <summary>
	/// Plays the entrance of boss monster iID with weapon iWeaponID (0 for none).
	/// </summary>
	public static IEnumerator Init(int iID, int iWeaponID)
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}
		Self = new GameObject("BossAnimation").AddComponent<MBossAnimation>();
		yield return Self.StartCoroutine(Self.Play(iID, iWeaponID));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;
		if (Self.mBoss != null)
		{
			Destroy(Self.mBoss.gameObject);
		}
		Destroy(Self.gameObject);
		Self = null;
	}

	IEnumerator Play(int iID, int iWeaponID)
	{
		MGameSys.Self.Anchor2D.AddChild(gameObject);
		this.LocalScale(Vector3.one);
		this.LocalPostion(Vector3.zero);
		mWarning = GBuild.BuildPrefab("Puzzle/BossAnimation");
		this.AddChild(mWarning);
		mWarning.LocalScale(Vector3.one);
		mWarning.SetActive(true);

		if (iID != 0)
		{
			GameObject aObj = new GameObject("Boss");
			aObj.AddComponent<Avatar>();
			mBoss = aObj.AddComponent<SangoAvatar>();
			yield return StartCoroutine(mBoss.SetNPCID(iID, true));
			if (iWeaponID != 0)
			{
				yield return StartCoroutine(mBoss.SetWeapon((ushort)iWeaponID, true));
			}
			// Stands a little in front of the battle camera, facing it.
			Transform aCamera = Puzzle.Self != null ? Puzzle.Self.m3DCamera.transform : MGameSys.Self.mCamera3D.transform;
			aObj.transform.position = aCamera.TransformPoint(new Vector3(0f, -1f, 4f));
			aObj.transform.eulerAngles = new Vector3(0f, aCamera.eulerAngles.y + 180f, 0f);
			aObj.transform.localScale = new Vector3(2f, 2f, 2f);
			yield return StartCoroutine(mBoss.PlayAnim(eSangoAnim.Provoke));
		}
		yield return new WaitForSeconds(cShowTime);
		mWarning.SetActive(false);
	}
}
