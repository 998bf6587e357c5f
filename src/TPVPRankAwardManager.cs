/*
 * Loads the PVP rank award table from an XML bundle and answers per-rank reward lookups. Init
 * creates the singleton and starts the load. Finish parses the rows, frees the bundle and indexes
 * them by Rank. Every getter checks IsHave first, so an unknown rank, or a call made before Finish
 * has run, gives 0 or a default record.
 */
using System;
using UnityEngine;

public class TPVPRankAwardManager
{
	public static TPVPRankAwardManager Self;

	private TSortMgr<TPVPRankAwardData> mData;

	private TPVPRankAwardManager()
	{
		this.mData = new TSortMgr<TPVPRankAwardData>();
	}

	public static System.Collections.IEnumerator Init()
	{
		if (TPVPRankAwardManager.Self != null)
		{
			yield break;
		}
		TPVPRankAwardManager.Self = new TPVPRankAwardManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemPVPRankAward, new GAssetDLoad.TOnAssetBundle(TPVPRankAwardManager.Self.Finish)));
	}

	public static System.Collections.IEnumerator Free()
	{
		yield return true;
		// Only clears Self; the table is dropped along with the instance.
		TPVPRankAwardManager.Self = null;
		yield break;
	}

	private System.Collections.IEnumerator Finish(UnityEngine.Object[] iBundle)
	{
		yield return true;

		TPVPRankAwardData[] aDataAy = Extension.XmlToData<TPVPRankAwardData[]>(iBundle, "SangoGemPVPRankAward", new Type[0]);
		GAssetDLoad.FreeBundle(CBundle.SangoGemPVPRankAward);
		// Replaces the table built in the constructor, so rows from a previous load are not kept.
		mData = new TSortMgr<TPVPRankAwardData>();
		foreach (TPVPRankAwardData aF in aDataAy)
		{
			// Add returns -1 for a rank already present, and that row is only logged.
			if (mData.Add(aF.Rank, aF) == -1)
			{
				UnityEngine.Debug.Log("TPVPRankAwardData Rank " + aF.Rank + " repeat");
			}
		}
	}

	public TPVPRankAwardData GetData(int iRank)
	{
		if (mData.IsHave(iRank))
		{
			return mData.FindData(iRank);
		}
		return default(TPVPRankAwardData);
	}

	public int GetMoney(int iRank)
	{
		if (mData.IsHave(iRank))
		{
			return mData.FindData(iRank).Money;
		}
		return 0;
	}

	public int GetSMoney(int iRank)
	{
		if (mData.IsHave(iRank))
		{
			return mData.FindData(iRank).SMoney;
		}
		return 0;
	}

	public int GetReputation(int iRank)
	{
		if (mData.IsHave(iRank))
		{
			return mData.FindData(iRank).Reputation;
		}
		return 0;
	}

	public int GetGBrand(int iRank)
	{
		if (mData.IsHave(iRank))
		{
			return mData.FindData(iRank).GBrand;
		}
		return 0;
	}

	public int GetActiveReputation(int iRank)
	{
		if (mData.IsHave(iRank))
		{
			return mData.FindData(iRank).ActiveReputation;
		}
		return 0;
	}

	public int GetActiveGBrand(int iRank)
	{
		if (mData.IsHave(iRank))
		{
			return mData.FindData(iRank).ActiveGBrand;
		}
		return 0;
	}
}
