using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the guild's applicant list (accept or refuse who asked to join), opened from the
/// management menu. It shares the member list layout of the Member bundle.
/// </summary>
public class TRecruitMemberManager
{
	public static TRecruitMemberManager Self;
	public MRecruitMemberUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		// Built once; a second call leaves the screen as it is until Free clears Self.
		if (Self != null)
		{
			yield break;
		}

		Self = new TRecruitMemberManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.Member, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		// Detached first, then the atlases and the bundle are released and the object destroyed.
		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.Member);
		Self.mUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("Member", "Member");
		mUI = aMainObj.AddComponent<MRecruitMemberUI>();
		// Moved aside while the atlases are plugged back, then hidden and moved back.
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
