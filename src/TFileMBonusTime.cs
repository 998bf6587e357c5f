/*
 * Loads the stage time table once into a TSortMgr keyed by stage ID. Init waits one frame first,
 * then either returns because Self exists or makes the instance and waits for Finish to parse the
 * bundle and build mData.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The limited-time stage table, keyed by stage ID: when each stage is open and how often it may be played.
/// </summary>
public class TFileMBonusTime
{
    public static TFileMBonusTime Self = null;

    /// <summary>
    /// Null until Finish has run; a non-null Self alone does not show that the table is loaded.
    /// </summary>
    public TSortMgr<TFileMissonBonusTimeC> mData;

    public TFileMBonusTime()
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
        Self = new TFileMBonusTime();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemMissonBonusTime, Self.Finish));
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFileMissonBonusTimeC[] aDataAy = iBundle.XmlToData<TFileMissonBonusTimeC[]>("SangoGemMissonBonusTime");
        if (aDataAy == null)
        {
            aDataAy = new TFileMissonBonusTimeC[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemMissonBonusTime);
        mData = new TSortMgr<TFileMissonBonusTimeC>();
        foreach (TFileMissonBonusTimeC aData in aDataAy)
        {
            if (mData.Add(aData.ID, aData) == -1)
            {
                Debug.Log("TFileMBonusTime ID " + aData.ID + " repeat");
            }
        }
    }
}
