using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the enchant screen that raises a tool's refine level with crystals and coins.
/// </summary>
public class TToolPowerMixManager
{
	public static TToolPowerMixManager Self;
	public MToolPowerMixUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		// Built once; a second call leaves the screen as it is.
		if (Self != null)
		{
			yield break;
		}

		Self = new TToolPowerMixManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.ToolPowerMix, Self.FinishData));
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("ToolPowerMix", "ToolPowerMix");
		mUI = aMainObj.AddComponent<MToolPowerMixUI>();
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
