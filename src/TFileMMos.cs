/*
 * Loads the map monster rows once from their bundle into a table sorted by ID, reached through
 * Self: Init builds the instance and waits on the load, and Finish parses the rows, frees the
 * bundle and fills mMMon.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The map monster table, keyed by row ID.
/// </summary>
public class TFileMMos
{
    public static TFileMMos Self = null;

    public TSortMgr<TFileMMonDataC> mMMon;

    public TFileMMos()
    {
        Self = this;
    }

    public static IEnumerator Init()
    {
        yield return true;
        // Self is set before the load ends, so a second Init returns at once and mMMon stays null
        // until Finish runs.
        if (Self != null)
        {
            yield break;
        }
        Self = new TFileMMos();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemMMon, Self.Finish));
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFileMMonDataC[] aDataAy = iBundle.XmlToData<TFileMMonDataC[]>("SangoGemMMon");
        if (aDataAy == null)
        {
            aDataAy = new TFileMMonDataC[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemMMon);
        mMMon = new TSortMgr<TFileMMonDataC>();
        foreach (TFileMMonDataC aData in aDataAy)
        {
            if (mMMon.Add(aData.ID, aData) == -1)
            {
                Debug.Log("TFileMMos ID " + aData.ID + " repeat");
            }
        }
    }
}
