using System.Collections;
using UnityEngine;

/// <summary>
/// The special gifts of the point exchange page, in file order (row 0 is the headline gift).
/// </summary>
public class TPointActSpecialGiftManager
{
	public static TPointActSpecialGiftManager Self;

	public TPointActSpecialGiftData[] mData;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}
		Self = new TPointActSpecialGiftManager();
		Self.mData = new TPointActSpecialGiftData[0];
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemPointActSpecialGift, Self.Finish));
	}

	IEnumerator Finish(Object[] iBundle)
	{
		yield return true;
		mData = iBundle.XmlToData<TPointActSpecialGiftData[]>("SangoGemPointActSpecialGift");
		// Only the parsed rows are kept.
		GAssetDLoad.FreeBundle(CBundle.SangoGemPointActSpecialGift);
	}
}
