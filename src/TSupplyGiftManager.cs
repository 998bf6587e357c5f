using System.Collections;
using UnityEngine;

/// <summary>
/// The gifts of the point exchange page, in file order; the exchange counts from the web line up with
/// these rows by position.
/// </summary>
public class TSupplyGiftManager
{
	public static TSupplyGiftManager Self;

	public TSupplyGiftData[] mData;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}
		Self = new TSupplyGiftManager();
		Self.mData = new TSupplyGiftData[0];
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemSupplyGift, Self.Finish));
	}

	IEnumerator Finish(Object[] iBundle)
	{
		yield return true;
		mData = iBundle.XmlToData<TSupplyGiftData[]>("SangoGemSupplyGift");
		// Only the parsed rows are kept.
		GAssetDLoad.FreeBundle(CBundle.SangoGemSupplyGift);
	}
}
