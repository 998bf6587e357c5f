using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the confirmation of a mass decompose: the tools picked and the crystals they give.
/// </summary>
public class TToolDecomposeComfirmManager
{
	public static TToolDecomposeComfirmManager Self;
	public MToolDecomposeComfirmUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		// Built once; a second call leaves the screen as it is.
		if (Self != null)
		{
			yield break;
		}

		Self = new TToolDecomposeComfirmManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.ToolDecomposeComfirm, Self.FinishData));
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("ToolDecomposeComfirm", "ToolDecomposeComfirm");
		mUI = aMainObj.AddComponent<MToolDecomposeComfirmUI>();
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
