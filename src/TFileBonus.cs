/*
 * Loads the bonus table once from its asset bundle into a TSortMgr keyed by bonus ID, read by
 * callers as Self.mData. Init returns at once when Self already exists, even while that load is
 * still running.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The bonus (reward) table, keyed by bonus ID. The last three rows are special prizes the reward list leaves out.
/// </summary>
public class TFileBonus
{
    public static TFileBonus Self = null;

    /// <summary>
    /// Null until Finish has built it.
    /// </summary>
    public TSortMgr<TFileBonusPrizeDataC> mData;

    public TFileBonus()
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
        Self = new TFileBonus();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemBonus, Self.Finish));
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFileBonusPrizeDataC[] aDataAy = iBundle.XmlToData<TFileBonusPrizeDataC[]>("SangoGemBonus");
        // A bundle without readable rows leaves an empty table rather than a null one.
        if (aDataAy == null)
        {
            aDataAy = new TFileBonusPrizeDataC[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemBonus);
        mData = new TSortMgr<TFileBonusPrizeDataC>();
        foreach (TFileBonusPrizeDataC aData in aDataAy)
        {
            if (mData.Add(aData.ID, aData) == -1)
            {
                Debug.Log("TFileBonus ID " + aData.ID + " repeat");
            }
        }
    }
}
