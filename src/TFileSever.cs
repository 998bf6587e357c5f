using System.Collections;
using UnityEngine;

/// <summary>
/// Server table (SangoGemSever): the game servers a build lists when no server list was
/// downloaded. Only names and addresses are loaded.
/// </summary>
public class TFileSever
{
	public static TFileSever Self;

	public TFileSeverData[] mDataAy;

	public TFileSever()
	{
		mDataAy = new TFileSeverData[0];
	}

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TFileSever();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemSever, Self.FinishData));
	}

	private IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		TFileSeverData[] aDataAy = iBundle.XmlToData<TFileSeverData[]>("SangoGemSever");
		GAssetDLoad.FreeBundle(CBundle.SangoGemSever);
		if (aDataAy != null)
		{
			mDataAy = aDataAy;
		}
	}
}
