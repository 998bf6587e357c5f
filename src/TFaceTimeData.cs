/*
 * Loads the face timing table once into a TSortMgr keyed by timing ID, which callers read through
 * Self.mData. Init starts the bundle load and Finish builds the table.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Face timings (which faces an avatar shows), keyed by timing ID.
/// </summary>
public class TFaceTimeData
{
    public static TFaceTimeData Self = null;

    /// <summary>
    /// Null until Finish runs, though Self is set earlier, when the instance is made.
    /// </summary>
    public TSortMgr<TFaceTime> mData;

    public TFaceTimeData()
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
        Self = new TFaceTimeData();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemFaceTime, Self.Finish));
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFaceTime[] aDataAy = iBundle.XmlToData<TFaceTime[]>("SangoGemFaceTime");
        if (aDataAy == null)
        {
            aDataAy = new TFaceTime[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemFaceTime);
        mData = new TSortMgr<TFaceTime>();
        foreach (TFaceTime aData in aDataAy)
        {
            // A -1 from Add is logged as a repeated ID.
            if (mData.Add(aData.ID, aData) == -1)
            {
                Debug.Log("TFaceTimeData ID " + aData.ID + " repeat");
            }
        }
    }
}
