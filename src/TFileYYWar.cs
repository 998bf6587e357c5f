/*
 * Loads the limited war rows once from their bundle and keeps them two ways: mWar, sorted by ID
 * for FindWar, and mWarIDAy, grouped by kind. Finish files each new row under its WKF as an (MWN,
 * ID) pair, then TFileWarKind.Build turns each kind's pairs into one entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The limited (YY) war table keyed by stage ID, grouped into mWarIDAy like TFileWar: one entry
/// per kind (WKF, ascending), each listing its main wars (MWN) and their stages.
/// </summary>
public class TFileYYWar
{
    public static TFileYYWar Self = null;

    public TSortMgr<TFileYYWarDataC> mWar;
    public TFileWarKind[] mWarIDAy;

    public TFileYYWar()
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
        Self = new TFileYYWar();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemYYWar, Self.Finish));
    }

    /// <summary>
    /// Until Finish has run, mWar is null and this call throws.
    /// </summary>
    public TFileYYWarDataC FindWar(int iID)
    {
        return mWar.FindData(iID);
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFileYYWarDataC[] aDataAy = iBundle.XmlToData<TFileYYWarDataC[]>("SangoGemYYWar");
        if (aDataAy == null)
        {
            aDataAy = new TFileYYWarDataC[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemYYWar);
        mWar = new TSortMgr<TFileYYWarDataC>();
        SortedDictionary<int, List<KeyValuePair<int, int>>> aKindAy = new SortedDictionary<int, List<KeyValuePair<int, int>>>();
        foreach (TFileYYWarDataC aData in aDataAy)
        {
            if (mWar.Add(aData.ID, aData) == -1)
            {
                Debug.Log("TFileYYWar ID " + aData.ID + " repeat");
                // A row whose Add gives -1 is kept out of the grouping as well.
                continue;
            }
            if (!aKindAy.ContainsKey(aData.WKF))
            {
                aKindAy.Add(aData.WKF, new List<KeyValuePair<int, int>>());
            }
            aKindAy[aData.WKF].Add(new KeyValuePair<int, int>(aData.MWN, aData.ID));
        }
        List<TFileWarKind> aWarIDAy = new List<TFileWarKind>();
        // The sorted dictionary yields kinds in ascending WKF order, so an index into mWarIDAy is
        // a rank, not the kind: with WKF 3 and 1, mWarIDAy[0] is kind 1 and mWarIDAy[1] is kind 3,
        // and each kind's pairs keep table order.
        foreach (KeyValuePair<int, List<KeyValuePair<int, int>>> aKind in aKindAy)
        {
            aWarIDAy.Add(TFileWarKind.Build(aKind.Value));
        }
        mWarIDAy = aWarIDAy.ToArray();
    }
}
