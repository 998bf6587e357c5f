using System.Collections;
using UnityEngine;

/// <summary>
/// The DragonBall point cards table keyed by Index, for the card list of the point card page.
/// </summary>
public class TDragonCardManager
{
	public static TDragonCardManager Self;

	private TSortMgr<TDragonCardData> mData;

	public static IEnumerator Init()
	{
		if (Self != null)
		{
			yield break;
		}
		Self = new TDragonCardManager();
		Self.mData = new TSortMgr<TDragonCardData>();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemDragonCard, Self.Finish));
	}

	public static IEnumerator Free()
	{
		yield return true;
		Self = null;
	}

	IEnumerator Finish(Object[] iBundle)
	{
		yield return true;
		TDragonCardData[] aDataAy = iBundle.XmlToData<TDragonCardData[]>("SangoGemDragonCard");
		GAssetDLoad.FreeBundle(CBundle.SangoGemDragonCard);
		foreach (TDragonCardData aData in aDataAy)
		{
			// A repeated Index keeps the first row.
			if (mData.Add(aData.Index, aData) == -1)
			{
				Debug.Log("TDragonCardData Index " + aData.Index + " repeat");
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
		TDragonCardData aData = mData.FindData(iIndex);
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
