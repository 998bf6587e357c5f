using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the trophy box opening effect ("WarPrizeEnd"), kept hidden under the 2D anchor until a
/// box is opened.
/// </summary>
public class TWarPrizeEndManager
{
	public static TWarPrizeEndManager Self;
	public GameObject mObj;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TWarPrizeEndManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.WarPrizeEnd, Self.FinishData));
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		mObj = iBundle.Build("WarPrizeEnd", "WarPrizeEnd");
		mObj.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(mObj));
		mObj.SetActive(false);
		mObj.transform.Translate(-1000f, 0f, 0f);
		MGameSys.Self.Anchor2D.AddChild(mObj);
		mObj.LocalScale(Vector3.one);
	}
}
