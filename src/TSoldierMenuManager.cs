using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the soldier menu (team build, power mix, tools, selling...); mObj is the menu object the
/// other screens return to.
/// </summary>
public class TSoldierMenuManager
{
	public static TSoldierMenuManager Self;
	public MSoldierMenuUI mUI;
	public GameObject mObj;

	public static IEnumerator Init()
	{
		yield return true;
		// Built once; a second call leaves the screen as it is until Free clears Self.
		if (Self != null)
		{
			yield break;
		}

		Self = new TSoldierMenuManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SoldierMenu, Self.FinishData));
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
		GAssetDLoad.FreeBundle(CBundle.SoldierMenu);
		Self.mUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("SoldierMenu", "SoldierMenu");
		mUI = aMainObj.AddComponent<MSoldierMenuUI>();
		mObj = aMainObj;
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

	public void Visible(bool iBool)
	{
		if (iBool)
		{
			mUI.Show(mUI.gameObject, "ShowFinish");
		}
		else
		{
			mUI.UnShow();
		}
	}
}
