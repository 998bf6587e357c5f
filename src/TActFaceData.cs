/*
 * Loads the per-character action timing table from its asset bundle into a TSortMgr keyed by
 * character ID, with the Self singleton. Init creates the instance and starts the bundle load, and
 * the loader calls Finish with the bundle contents. Finish parses the XML, releases the bundle,
 * and fills mData.
 */
using System;
using System.Collections;
using UnityEngine;

public struct TActFace
{
    public UInt16 ID;               // 角色ID
    public UInt16[] FactTimeAy;     // 角色动作变换时间(0，1，2，装死时间)单位:秒

    /// <summary>
    /// Allocates the four-slot time array, which default(TActFace) leaves null.
    /// </summary>
    public TActFace(bool iSet)
    {
        ID = 0;
        FactTimeAy = new UInt16[4];
    }
}

public class TActFaceData
{
    public static TActFaceData Self = null;

    public TSortMgr<TActFace> mData;

    public TActFaceData()
    {
        Self = this;
    }

    public static IEnumerator Init()
    {
        // Waits one frame, then returns if the table is already loaded.
        yield return true;
        if (Self != null)
        {
            yield break;
        }
        Self = new TActFaceData();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.ActFace, Self.Finish));
    }

    public static IEnumerator Free()
    {
        yield return true;
        Self = null;
    }

    IEnumerator Finish(UnityEngine.Object[] iBundle)
    {
        yield return true;
        TActFace[] aDataAry = iBundle.XmlToData<TActFace[]>("SangoGemActFace");
        GAssetDLoad.FreeBundle(CBundle.ActFace);
        mData = new TSortMgr<TActFace>();
        foreach (TActFace aF in aDataAry)
        {
            // A repeated ID makes Add return -1; the repeat is logged and loading continues with
            // the next entry.
            if (mData.Add(aF.ID, aF) == -1)
            {
                Debug.Log("TActFace ID " + aF.ID + " repeat");
            }
        }
    }
}
