using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The war (stage) table keyed by stage ID, grouped into mWarIDAy: one entry per war kind (WKD,
/// ascending), each listing its main wars and their stages.
/// </summary>
public class TFileWar
{
    public static TFileWar Self = null;

    /// <summary>The stage being played.</summary>
    public static int sNowWarID = 0;
    /// <summary>The war kind (index into mWarIDAy) being played.</summary>
    public static int sNowWarKind = 0;

    public TSortMgr<TFileWarDataC> mWar;
    public TFileWarKind[] mWarIDAy;

    public TFileWar()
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
        Self = new TFileWar();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemWar, Self.Finish));
    }

    /// <summary>
    /// A new player starts from the first kind with no stage chosen.
    /// </summary>
    public static void ResetData()
    {
        sNowWarID = 0;
        sNowWarKind = 0;
    }

    public TFileWarDataC FindWar(int iID)
    {
        return mWar.FindData(iID);
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFileWarDataC[] aDataAy = iBundle.XmlToData<TFileWarDataC[]>("SangoGemWar");
        if (aDataAy == null)
        {
            aDataAy = new TFileWarDataC[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemWar);
        mWar = new TSortMgr<TFileWarDataC>();
        SortedDictionary<int, List<KeyValuePair<int, int>>> aKindAy = new SortedDictionary<int, List<KeyValuePair<int, int>>>();
        foreach (TFileWarDataC aData in aDataAy)
        {
            if (mWar.Add(aData.ID, aData) == -1)
            {
                Debug.Log("TFileWar ID " + aData.ID + " repeat");
                continue;
            }
            if (!aKindAy.ContainsKey(aData.WKD))
            {
                aKindAy.Add(aData.WKD, new List<KeyValuePair<int, int>>());
            }
            aKindAy[aData.WKD].Add(new KeyValuePair<int, int>(aData.WID, aData.ID));
        }
        List<TFileWarKind> aWarIDAy = new List<TFileWarKind>();
        foreach (KeyValuePair<int, List<KeyValuePair<int, int>>> aKind in aKindAy)
        {
            aWarIDAy.Add(TFileWarKind.Build(aKind.Value));
        }
        mWarIDAy = aWarIDAy.ToArray();
    }
}
