using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the soldier storage list and its selling panel. The list (mObj, mUI) serves every list
/// mode: browsing, power-mix materials, team choice, selling and soul mix. The selling panel
/// (mObj_2, mUI_2) sits inside the list and shows the coins, own count and selection count while
/// several soldiers are picked.
/// </summary>
public class TSoldierListManager
{
	public static TSoldierListManager Self;
	public MSoldierListUI mUI;
	public GameObject mObj;
	public MSoldierSellUI mUI_2;
	public GameObject mObj_2;

	public static IEnumerator Init()
	{
		yield return true;
		// Built once; a second call leaves the list as it is until Free clears Self.
		if (Self != null)
		{
			yield break;
		}

		Self = new TSoldierListManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SoldierList, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		// The selling panel lives inside the list, so destroying the list takes it along.
		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.SoldierList);
		Self.mUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("SoldierList", "SoldierList");
		mObj = aMainObj;
		mUI = aMainObj.AddComponent<MSoldierListUI>();

		// The selling panel must exist with its component before the list's Init, which looks it
		// up through mObj_2 to wire its buttons and labels.
		mObj_2 = iBundle.Build("SoldierSell", "SoldierSell");
		mUI_2 = mObj_2.AddComponent<MSoldierSellUI>();

		// The panel's own prefab position is kept as its place inside the list.
		Vector3 aPanelPos = mObj_2.transform.localPosition;
		mUI.transform.Translate(1000f, 0f, 0f);
		mObj_2.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(mObj_2));
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mObj);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f, mUI.mOrinPos.y, mUI.mOrinPos.z);

		// The panel keeps its prefab position relative to the list and starts hidden.
		mObj.AddChild(mObj_2);
		mObj_2.LocalPostion(aPanelPos);
		mObj_2.LocalScale(Vector3.one);
		mUI_2.mOrinPos = mObj_2.transform.localPosition;
		mUI_2.HidePos = new Vector3(724.29f, mUI_2.mOrinPos.y, mUI_2.mOrinPos.z);
		mObj_2.SetActive(false);

		yield return MGameSys.Self.StartCoroutine(mUI.Init());
	}
}
