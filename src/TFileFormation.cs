using System.Collections;
using UnityEngine;

/// <summary>
/// The formation (team skill) table, keyed by formation ID, with the element pool of each formation level.
/// </summary>
public class TFileFormation
{
    public static TFileFormation Self = null;

    public TSortMgr<TFileFormationDataC> mFormation;

    public TFileFormation()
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
        Self = new TFileFormation();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemFormation, Self.Finish));
    }

    /// <summary>
    /// How many of each element (index = element, 0 unused) the formation puts in the pool at a
    /// level. Levels past the last listed one use the last one; an unknown formation gives an
    /// empty pool.
    /// </summary>
    public byte[] GetFmtLvDataAry(int iFmt, int iLv)
    {
        TFileFormationDataC aData = mFormation.FindData(iFmt);
        if (aData.LvAy == null || aData.LvAy.Length == 0)
        {
            return new byte[1];
        }
        int aIdx = Mathf.Clamp(iLv - 1, 0, aData.LvAy.Length - 1);
        int[] aEleAy = aData.LvAy[aIdx].EleAy;
        if (aEleAy == null)
        {
            return new byte[1];
        }
        byte[] aPool = new byte[aEleAy.Length];
        for (int i = 0; i < aEleAy.Length; i++)
        {
            aPool[i] = (byte)aEleAy[i];
        }
        return aPool;
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFileFormationDataC[] aDataAy = iBundle.XmlToData<TFileFormationDataC[]>("SangoGemFormation");
        if (aDataAy == null)
        {
            aDataAy = new TFileFormationDataC[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemFormation);
        mFormation = new TSortMgr<TFileFormationDataC>();
        foreach (TFileFormationDataC aData in aDataAy)
        {
            if (mFormation.Add(aData.ID, aData) == -1)
            {
                Debug.Log("TFileFormation ID " + aData.ID + " repeat");
            }
        }
    }
}
