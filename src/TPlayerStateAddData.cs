/*
 * Loads the per-level rows once from their bundle into mData, keyed by LV and shared through Self;
 * Init sets Self and waits on the load, and Finish, the load's callback, parses the rows, frees
 * the bundle and fills the table that GetData reads.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The player level table, keyed by level: experience for the level and what a level-up adds.
/// </summary>
public class TPlayerStateAddData
{
    public static TPlayerStateAddData Self = null;

    public TSortMgr<TFilePlayerStatusAddC> mData;

    public TPlayerStateAddData()
    {
        Self = this;
    }

    public static IEnumerator Init()
    {
        yield return true;
        if (Self != null)
        {
            yield break;
        }
        Self = new TPlayerStateAddData();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemPlayerStatusAdd, Self.Finish));
    }

    /// <summary>
    /// The row of a level.
    /// </summary>
    public TFilePlayerStatusAddC GetData(int iLV)
    {
        // iLV is the level itself, the key the rows were added under; until Finish has run, mData
        // is null and this throws.
        return mData.FindData(iLV);
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFilePlayerStatusAddC[] aDataAy = iBundle.XmlToData<TFilePlayerStatusAddC[]>("SangoGemPlayerStatusAdd");
        if (aDataAy == null)
        {
            aDataAy = new TFilePlayerStatusAddC[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemPlayerStatusAdd);
        mData = new TSortMgr<TFilePlayerStatusAddC>();
        foreach (TFilePlayerStatusAddC aData in aDataAy)
        {
            if (mData.Add(aData.LV, aData) == -1)
            {
                Debug.Log("TPlayerStateAddData LV " + aData.LV + " repeat");
            }
        }
    }
}
