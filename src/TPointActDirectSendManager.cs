using System.Collections;
using UnityEngine;

/// <summary>
/// The rewards the point event sends by itself at each points step, in file order.
/// </summary>
public class TPointActDirectSendManager
{
	public static TPointActDirectSendManager Self;

	public TPointActDirectSendData[] mData;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}
		Self = new TPointActDirectSendManager();
		Self.mData = new TPointActDirectSendData[0];
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemPointActDirectSend, Self.Finish));
	}

	IEnumerator Finish(Object[] iBundle)
	{
		yield return true;
		mData = iBundle.XmlToData<TPointActDirectSendData[]>("SangoGemPointActDirectSend");
		// Only the parsed rows are kept.
		GAssetDLoad.FreeBundle(CBundle.SangoGemPointActDirectSend);
	}
}
