using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Build kind parameter table (SangoGemDefineParm), one row per eDefineKind kept at the kind's
/// index. Page addresses without a scheme are paths under the game's web address.
/// </summary>
public class TDefineParmMgr
{
	public static TDefineParmMgr Self;

	public TDefineParmData[] mDataAy;

	public TDefineParmMgr()
	{
		mDataAy = new TDefineParmData[Enum.GetValues(typeof(eDefineKind)).Length];
	}

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TDefineParmMgr();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemDefineParm, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		Self = null;
	}

	private IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		TDefineParmData[] aDataAy = iBundle.XmlToData<TDefineParmData[]>("SangoGemDefineParm");
		GAssetDLoad.FreeBundle(CBundle.SangoGemDefineParm);
		if (aDataAy == null)
		{
			yield break;
		}

		for (int i = 0; i < aDataAy.Length; i++)
		{
			int aKind = aDataAy[i].Kind;
			if (aKind < 0 || aKind >= mDataAy.Length)
			{
				continue;
			}
			mDataAy[aKind] = aDataAy[i];
			mDataAy[aKind].InstallWebPage = CSystem.ToWebURL(aDataAy[i].InstallWebPage);
			mDataAy[aKind].PlayMoreUrl = CSystem.ToWebURL(aDataAy[i].PlayMoreUrl);
		}
	}

	/// <summary>
	/// 1 when the "play more" button is shown for iKind.
	/// </summary>
	public int IsPlayMoreOpen(eDefineKind iKind)
	{
		return mDataAy[(int)iKind].PlayMoreOpen;
	}

	public string GetPlayMoreUrl(eDefineKind iKind)
	{
		return mDataAy[(int)iKind].PlayMoreUrl;
	}

	/// <summary>
	/// 1 when the store's free offer row is open for iKind.
	/// </summary>
	public int IsOpen(eDefineKind iKind)
	{
		return mDataAy[(int)iKind].Open;
	}
}
