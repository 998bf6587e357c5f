/*
 * Loads the monster group table once into mDMMon, a TSortMgr keyed by group ID. Init creates the
 * single instance and waits for the bundle load, whose callback Finish builds the table.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The world-boss (demon) monster groups, keyed by group ID.
/// </summary>
public class TFileDMMon
{
    public static TFileDMMon Self = null;

    public TSortMgr<TFileDMMonsterDataC> mDMMon;

    public TFileDMMon()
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
        Self = new TFileDMMon();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemDMMon, Self.Finish));
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFileDMMonsterDataC[] aDataAy = iBundle.XmlToData<TFileDMMonsterDataC[]>("SangoGemDMMon");
        if (aDataAy == null)
        {
            aDataAy = new TFileDMMonsterDataC[0];
        }
        // The bundle is freed right after parsing; the rows are then read from the array already
        // parsed.
        GAssetDLoad.FreeBundle(CBundle.SangoGemDMMon);
        mDMMon = new TSortMgr<TFileDMMonsterDataC>();
        foreach (TFileDMMonsterDataC aData in aDataAy)
        {
            if (mDMMon.Add(aData.ID, aData) == -1)
            {
                // Rows whose Add returns -1 are reported as repeated IDs.
                Debug.Log("TFileDMMon ID " + aData.ID + " repeat");
            }
        }
    }
}
