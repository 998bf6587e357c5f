using System.Collections;
using UnityEngine;

/// <summary>
/// Web table (SangoGemWeb): help, forum, banner and point pages, by ID. Rows are kept at their
/// ID, so mDataAy.Length is one past the highest ID. Addresses without a scheme are paths under
/// the game's web address (CSystem.WebBaseURL).
/// </summary>
public class TFileWeb
{
	public static TFileWeb Self;

	public TFileWebData[] mDataAy;

	public TFileWeb()
	{
		mDataAy = new TFileWebData[0];
	}

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TFileWeb();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemWeb, Self.FinishData));
	}

	private IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		TFileWebData[] aDataAy = iBundle.XmlToData<TFileWebData[]>("SangoGemWeb");
		GAssetDLoad.FreeBundle(CBundle.SangoGemWeb);
		if (aDataAy == null)
		{
			yield break;
		}

		int aCount = 0;
		for (int i = 0; i < aDataAy.Length; i++)
		{
			if (aDataAy[i].ID + 1 > aCount)
			{
				aCount = aDataAy[i].ID + 1;
			}
		}
		mDataAy = new TFileWebData[aCount];
		for (int i = 0; i < aDataAy.Length; i++)
		{
			if (aDataAy[i].ID >= 0)
			{
				mDataAy[aDataAy[i].ID] = aDataAy[i];
			}
		}
	}

	public string GetWebUrl(int iID)
	{
		return CSystem.ToWebURL(mDataAy[iID].Url);
	}

	public bool IsOpen(int iID)
	{
		return mDataAy[iID].Open == 1;
	}

	public bool IsInlineOpen(int iID)
	{
		return mDataAy[iID].Inline == 1;
	}

	public bool IsGameUIOpen(int iID)
	{
		return mDataAy[iID].GameUI == 1;
	}
}
