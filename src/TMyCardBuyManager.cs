using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the MyCard pack page (fixed diamond packs bought through the MyCard connector).
/// </summary>
public class TMyCardBuyManager
{
	public static TMyCardBuyManager Self;
	public MMyCardBuyUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		// Built once; a second call leaves the screen as it is.
		if (Self != null)
		{
			yield break;
		}

		Self = new TMyCardBuyManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.MyCardBuy, Self.FinishData));
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("MyCardBuy", "MyCardBuy");
		mUI = aMainObj.AddComponent<MMyCardBuyUI>();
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
