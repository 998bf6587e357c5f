/*
 * Loads the siege stage rows once from their bundle into mData, sorted by ID and reached through
 * Self; Init starts the load, and Finish, its callback, turns the bundle's XML into rows, frees
 * the bundle and builds the table.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The siege (push-map) stage table, keyed by stage ID.
/// </summary>
public class TFilePushWar
{
    public static TFilePushWar Self = null;

    public TSortMgr<TFilePushMapWarC> mData;

    public TFilePushWar()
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
        Self = new TFilePushWar();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemPushWar, Self.Finish));
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFilePushMapWarC[] aDataAy = iBundle.XmlToData<TFilePushMapWarC[]>("SangoGemPushWar");
        // A null parse gives an empty table, so after Finish mData is never null, though it may be
        // empty.
        if (aDataAy == null)
        {
            aDataAy = new TFilePushMapWarC[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemPushWar);
        mData = new TSortMgr<TFilePushMapWarC>();
        foreach (TFilePushMapWarC aData in aDataAy)
        {
            if (mData.Add(aData.ID, aData) == -1)
            {
                Debug.Log("TFilePushWar ID " + aData.ID + " repeat");
            }
        }
    }
}
