using System.Collections;
using UnityEngine;

/// <summary>
/// The guild upgrade table keyed by level: what a guild of a level holds and what each guild
/// building level adds to the player's soldiers. Loaded once, before the guild screens are used.
/// </summary>
public class TGuildUpgradeManager
{
	public static TGuildUpgradeManager Self;

	private TSortMgr<TGuildUpgradeData> mData;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}
		Self = new TGuildUpgradeManager();
		Self.mData = new TSortMgr<TGuildUpgradeData>();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemGuildUpgrade, Self.Finish));
	}

	IEnumerator Finish(Object[] iBundle)
	{
		yield return true;
		TGuildUpgradeData[] aDataAy = iBundle.XmlToData<TGuildUpgradeData[]>("SangoGemGuildUpgrade");
		// Only the parsed rows are kept.
		GAssetDLoad.FreeBundle(CBundle.SangoGemGuildUpgrade);
		foreach (TGuildUpgradeData aData in aDataAy)
		{
			if (mData.Add(aData.LV, aData) == -1)
			{
				Debug.Log("TGuildUpgradeData LV " + aData.LV + " repeat");
			}
		}
	}

	/// <summary>
	/// The row of level iLv; a level not in the table (level 0, a building never built) adds
	/// nothing.
	/// </summary>
	public TGuildUpgradeData GetData(int iLv)
	{
		return mData.FindData(iLv);
	}
}
