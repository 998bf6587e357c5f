using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The material source table (SangoGemMaterialSource): for each material soldier, the stages that
/// drop it.
/// </summary>
public class TMaterialSourceManager
{
	public static TMaterialSourceManager Self = null;

	public Dictionary<int, TMaterialSourceData> mDataAy = new Dictionary<int, TMaterialSourceData>();

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}
		Self = new TMaterialSourceManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemMaterialSource, Self.FinishBundleData));
	}

	IEnumerator FinishBundleData(Object[] iBundle)
	{
		yield return true;
		TMaterialSourceData[] aDataAy = iBundle.XmlToData<TMaterialSourceData[]>("SangoGemMaterialSource");
		GAssetDLoad.FreeBundle(CBundle.SangoGemMaterialSource);
		if (aDataAy == null)
		{
			yield break;
		}
		for (int i = 0; i < aDataAy.Length; i++)
		{
			mDataAy[aDataAy[i].ID] = aDataAy[i];
		}
	}

	/// <summary>
	/// The sources of material iID; an unknown material has none.
	/// </summary>
	public TMaterialSourceData FindData(int iID)
	{
		TMaterialSourceData aData;
		if (mDataAy.TryGetValue(iID, out aData))
		{
			return aData;
		}
		aData = new TMaterialSourceData();
		aData.ID = iID;
		return aData;
	}
}
