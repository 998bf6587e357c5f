using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the PvP team screen: the three PvP teams (5 soldiers, no soldier twice) and the deck team
/// used by the castle battles (10 soldiers).
/// </summary>
public class TPVPTeamBuildManager
{
	/// <summary>
	/// Team kinds as the soldier list tests them: New is a PvP team, which rejects a second soldier
	/// of the same kind and holds five.
	/// </summary>
	public static class TPVPTeamUIMode
	{
		public const ePVPTeam New = ePVPTeam.PVPTeam;
	}

	public static TPVPTeamBuildManager Self;
	public MPVPTeamBuildUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TPVPTeamBuildManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.PVPTeamBuild, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.PVPTeamBuild);
		Self.mUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("PVPTeamBuild", "PVPTeamBuild");
		mUI = aMainObj.AddComponent<MPVPTeamBuildUI>();
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f, mUI.mOrinPos.y, mUI.mOrinPos.z);
		mUI.Init();
	}
}
