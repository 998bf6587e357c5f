/*
 * Loads name records from an asset bundle into a shared instance. Init yields once and returns
 * early if Self exists. Otherwise it creates the instance and waits on GAssetDLoad, which hands
 * the bundle to FinishBundleData. Free releases the bundle and clears Self.
 */
using System;

public class TPlayerRandomName
{
	public static System.Collections.IEnumerator Init()
	{
		yield return true;
		if (TPlayerRandomName.Self != null)
		{
			yield break;
		}
		TPlayerRandomName.Self = new TPlayerRandomName();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.RandomName, new GAssetDLoad.TOnAssetBundle(TPlayerRandomName.Self.FinishBundleData)));
		yield break;
	}

	public static System.Collections.IEnumerator Free()
	{
		if (TPlayerRandomName.Self == null)
		{
			yield break;
		}
		yield return true;
		GAssetDLoad.FreeBundle(CBundle.RandomName);
		TPlayerRandomName.Self = null;
		yield break;
	}

	public TPlayerRandomName()
	{
		TPlayerRandomName.Self = this;
		this.mDataAy = new TRandomNameData[0];
	}

	private System.Collections.IEnumerator FinishBundleData(UnityEngine.Object[] iBundle)
	{
		yield return true;
		this.mDataAy = iBundle.XmlToData<TRandomNameData[]>("SangoGemRandomName", new Type[0]);
		// Counts records with a non-empty FirstStr and records with a non-null SecondStr; for
		// example, three records, one with an empty FirstStr, give mFirstIndex 2.
		for (int i = 0; i < this.mDataAy.Length; i++)
		{
			if (this.mDataAy[i].FirstStr != string.Empty)
			{
				this.mFirstIndex += 1;
			}
			if (this.mDataAy[i].SecondStr != null)
			{
				this.mSecondIndex += 1;
			}
		}
		yield break;
	}

	public static TPlayerRandomName Self;

	public TRandomNameData[] mDataAy;

	public ushort mFirstIndex;

	public ushort mSecondIndex;
}
