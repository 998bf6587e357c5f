using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the panel that lists the soldiers about to be sold with the coins they bring.
/// </summary>
public class TSoldierSellComfirmManager
{
	public static TSoldierSellComfirmManager Self;
	public MSoldierSellComfirmUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		// Built once; a second call leaves the screen as it is.
		if (Self != null)
		{
			yield break;
		}

		Self = new TSoldierSellComfirmManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SoldierSellComfirm, Self.FinishData));
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("SoldierSellComfirm", "SoldierSellComfirm");
		mUI = aMainObj.AddComponent<MSoldierSellComfirmUI>();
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
