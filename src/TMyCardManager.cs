using System.Collections;
using UnityEngine;

/// <summary>
/// The MyCard point cards table keyed by Index, for the card list of the point card page.
/// </summary>
public class TMyCardManager
{
	public static TMyCardManager Self;

	private TSortMgr<TMyCardData> mData;

	public static IEnumerator Init()
	{
		if (Self != null)
		{
			yield break;
		}
		Self = new TMyCardManager();
		Self.mData = new TSortMgr<TMyCardData>();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemMyCard, Self.Finish));
	}

	public static IEnumerator Free()
	{
		yield return true;
		Self = null;
	}

	IEnumerator Finish(Object[] iBundle)
	{
		yield return true;
		TMyCardData[] aDataAy = iBundle.XmlToData<TMyCardData[]>("SangoGemMyCard");
		GAssetDLoad.FreeBundle(CBundle.SangoGemMyCard);
		foreach (TMyCardData aData in aDataAy)
		{
			// A repeated Index keeps the first row.
			if (mData.Add(aData.Index, aData) == -1)
			{
				Debug.Log("TMyCardData Index " + aData.Index + " repeat");
			}
		}
	}

	/// <summary>
	/// Points of card iIndex; 0 for a card not in the table.
	/// </summary>
	public int GetCardPoint(int iIndex)
	{
		if (!mData.IsHave(iIndex))
		{
			return 0;
		}
		return mData.FindData(iIndex).Point;
	}

	/// <summary>
	/// Diamonds card iIndex gives in this build's store (the HK store has its own prices); 0 for a
	/// card not in the table.
	/// </summary>
	public int GetJewelCount(int iIndex)
	{
		if (!mData.IsHave(iIndex))
		{
			return 0;
		}
		TMyCardData aData = mData.FindData(iIndex);
		if (CSystem.AndroidCash == eStoreVersion.AndroidHK)
		{
			return aData.JewelCountHK;
		}
		return aData.JewelCountTW;
	}

	public int GetDataLength()
	{
		return mData.Count;
	}
}
