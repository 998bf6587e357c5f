/*
 * Loads animation-event records from their asset bundle into a dictionary keyed by each record's
 * ID as a string. Init creates the Self singleton and starts the bundle load, and the loader calls
 * Finish, which parses the XML and releases the bundle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TAnimEvent
{
    public static TAnimEvent Self = null;

    public Dictionary<string, TFileAnimEvent> mDataAy;

    public TAnimEvent()
    {
        Self = this;
        mDataAy = new Dictionary<string, TFileAnimEvent>();
    }

    public static IEnumerator Init()
    {
        yield return true;
        if (Self != null)
        {
            yield break;
        }
        Self = new TAnimEvent();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemAnimEvent, Self.Finish));
    }

    public static IEnumerator Free()
    {
        yield return true;
        Self = null;
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFileAnimEvent[] aDataAy = iBundle.XmlToData<TFileAnimEvent[]>("SangoGemAnimEvent");
        GAssetDLoad.FreeBundle(CBundle.SangoGemAnimEvent);

        for (int i = 0; i < aDataAy.Length; i++)
        {
            // Dictionary.Add throws an ArgumentException on a repeated ID, which stops the loop at
            // that entry.
            mDataAy.Add((string)aDataAy[i].ID, aDataAy[i]);
        }
    }
}
