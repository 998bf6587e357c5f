using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI text table: every text the screens show, by id, in the language of the build. The table is
/// the SangoGemUIText data of the SangoGemUIText bundle; a bundle packed for one language carries
/// the country suffix and is found before the plain one.
/// </summary>
public class TUITextManager
{
	public static TUITextManager Self;

	/// <summary>
	/// Text of each id.
	/// </summary>
	private Dictionary<int, string> mTextAy;

	public TUITextManager()
	{
		mTextAy = new Dictionary<int, string>();
	}

	/// <summary>
	/// Loads the table once; a second call keeps the loaded one.
	/// </summary>
	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TUITextManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemUIText, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		Self.mTextAy.Clear();
		Self = null;
	}

	/// <summary>
	/// The table is copied out and the bundle released at once; a repeated id keeps its last text.
	/// </summary>
	private IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		TUITextData[] aDataAy = iBundle.XmlToData<TUITextData[]>("SangoGemUIText");
		GAssetDLoad.FreeBundle(CBundle.SangoGemUIText);

		if (aDataAy == null)
		{
			yield break;
		}
		for (int i = 0; i < aDataAy.Length; i++)
		{
			mTextAy[aDataAy[i].ID] = aDataAy[i].Text;
		}
	}

	/// <summary>
	/// The text of iID, or "#" and the id when the table has no such text.
	/// </summary>
	public string GetUIText(int iID)
	{
		string aText;
		if (mTextAy.TryGetValue(iID, out aText) && aText != null)
		{
			return aText;
		}
		return "#" + iID;
	}
}
