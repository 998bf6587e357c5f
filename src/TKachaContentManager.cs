using System.Collections;
using UnityEngine;

/// <summary>
/// What each draw can give, one column per draw kind (banners, the top draw and its 8 to 10 star
/// pools, the card packs), as the content list of the draw menu reads it.
/// </summary>
public class TKachaContentManager
{
	public static TKachaContentManager Self;

	public TKachaContentData[] mData;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}
		Self = new TKachaContentManager();
		Self.mData = new TKachaContentData[0];
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemKachaContent, Self.Finish));
	}

	IEnumerator Finish(Object[] iBundle)
	{
		yield return true;
		mData = iBundle.XmlToData<TKachaContentData[]>("SangoGemKachaContent");
		// Only the parsed rows are kept.
		GAssetDLoad.FreeBundle(CBundle.SangoGemKachaContent);
	}
}
