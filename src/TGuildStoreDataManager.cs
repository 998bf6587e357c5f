using System.Collections;
using UnityEngine;

/// <summary>
/// The guild store table (SangoGemOrgStore): every item of the guild store tabs, in file order.
/// </summary>
public class TGuildStoreDataManager
{
	public static TGuildStoreDataManager Self;

	public TFileOrgStoreData[] mData;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}
		Self = new TGuildStoreDataManager();
		Self.mData = new TFileOrgStoreData[0];
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemOrgStore, Self.Finish));
	}

	IEnumerator Finish(Object[] iBundle)
	{
		yield return true;
		mData = iBundle.XmlToData<TFileOrgStoreData[]>("SangoGemOrgStore");
		GAssetDLoad.FreeBundle(CBundle.SangoGemOrgStore);
	}
}
