using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the equipment list and the panel shown under it during mass decompose (materials gained,
/// selection count, own count, clear and confirm buttons).
/// </summary>
public class TToolListManager
{
	public static TToolListManager Self;
	public MToolList mUI;
	public MToolListPanelUI mPanelUI;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TToolListManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.ToolList, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		// The panel is a child of the list, so it goes with it.
		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.ToolList);
		Self.mUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("ToolList", "ToolList");
		mUI = aMainObj.AddComponent<MToolList>();
		GameObject aPanelObj = iBundle.Build("ToolListPanel", "ToolListPanel");
		mPanelUI = aPanelObj.AddComponent<MToolListPanelUI>();

		Vector3 aPanelPos = aPanelObj.transform.localPosition;
		mUI.transform.Translate(1000f, 0f, 0f);
		aPanelObj.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aPanelObj));
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f, mUI.mOrinPos.y, mUI.mOrinPos.z);

		// The panel follows the list in and out and is only switched on in multi-select mode.
		mUI.AddChild(aPanelObj);
		aPanelObj.LocalPostion(aPanelPos);
		mPanelUI.LocalScale(Vector3.one);
		mPanelUI.Init();
		aPanelObj.SetActive(false);

		mUI.Init();
	}
}
