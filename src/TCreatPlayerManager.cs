using System.Collections;
using UnityEngine;

/// <summary>
/// Character creation after the first login (login result 3): the name page (mPlayerNameUI), the
/// role choice (mSelectBtnUI) and the chosen role's page with the create button (mSortInfoUI), all
/// built from the CreatePlayer bundle, plus the random-name table for the name page.
/// </summary>
public class TCreatPlayerManager
{
	public static TCreatPlayerManager Self;

	public MPlayerNameUI mPlayerNameUI;
	public MSelectBtnUI mSelectBtnUI;
	public MSortInfoUI mSortInfoUI;

	public static IEnumerator Init()
	{
		yield return true;
		// Built once; a second call keeps the pages as they are until Free clears Self.
		if (Self != null)
		{
			yield break;
		}

		Self = new TCreatPlayerManager();
		yield return MGameSys.Self.StartCoroutine(TPlayerRandomName.Init());
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.CreatePlayer, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		// Each page is detached and its atlases released before the bundle is freed and the pages
		// destroyed.
		Self.mPlayerNameUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mPlayerNameUI.gameObject);
		Self.mSelectBtnUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mSelectBtnUI.gameObject);
		Self.mSortInfoUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mSortInfoUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.CreatePlayer);
		Self.mPlayerNameUI.Free();
		Self.mSelectBtnUI.Free();
		Self.mSortInfoUI.Free();

		yield return MGameSys.Self.StartCoroutine(TPlayerRandomName.Free());
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aNameObj = iBundle.Build("PlayerName", "PlayerName");
		mPlayerNameUI = aNameObj.AddComponent<MPlayerNameUI>();
		yield return MGameSys.Self.StartCoroutine(PlacePage(mPlayerNameUI));

		GameObject aSelectObj = iBundle.Build("SelectBtn", "SelectBtn");
		mSelectBtnUI = aSelectObj.AddComponent<MSelectBtnUI>();
		yield return MGameSys.Self.StartCoroutine(PlacePage(mSelectBtnUI));

		GameObject aSortObj = iBundle.Build("SortInfo", "SortInfo");
		mSortInfoUI = aSortObj.AddComponent<MSortInfoUI>();
		yield return MGameSys.Self.StartCoroutine(PlacePage(mSortInfoUI));

		mPlayerNameUI.Init();
		mSelectBtnUI.Init();
		mSortInfoUI.Init();
	}

	/// <summary>
	/// Moves a page aside while its atlases are plugged back, hides it, and puts it under the 2D
	/// anchor at its built place, sliding in from the right.
	/// </summary>
	IEnumerator PlacePage(MBaseUI iUI)
	{
		iUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(iUI.gameObject));
		iUI.gameObject.SetActive(false);
		iUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(iUI.gameObject);
		iUI.LocalScale(Vector3.one);
		iUI.mOrinPos = iUI.transform.localPosition;
		iUI.HidePos = new Vector3(724.29f, iUI.mOrinPos.y, iUI.mOrinPos.z);
	}
}
