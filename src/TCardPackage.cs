/*
 * Loads the card-pack sale table once and answers, for a build kind and pack index, whether that
 * pack is on sale. Finish fills a dictionary keyed by kind and index together; until it has run
 * every lookup returns 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which card packs each build kind sells.
/// </summary>
public class TCardPackage
{
    public static TCardPackage Self = null;

    private Dictionary<long, int> mData;

    public TCardPackage()
    {
        Self = this;
        mData = new Dictionary<long, int>();
    }

    public static IEnumerator Init()
    {
        yield return true;
        // Self is set as soon as the instance is made, so a second Init during a pending load
        // returns at once.
        if (Self != null)
        {
            yield break;
        }
        Self = new TCardPackage();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemCardPackage, Self.Finish));
    }

    /// <summary>
    /// 1 when pack iIndex is on sale in the build kind, otherwise 0.
    /// </summary>
    public int GetCardPackage(eDefineKind iKind, int iIndex)
    {
        int aOpen;
        if (mData.TryGetValue(Key((int)iKind, iIndex), out aOpen))
        {
            return aOpen;
        }
        return 0;
    }

    static long Key(int iKind, int iIndex)
    {
        // Kind goes in the high 32 bits and the index, read as unsigned, in the low ones, so a
        // negative index cannot spill into the kind; kind 2, index 5 gives 0x0000000200000005.
        return ((long)iKind << 32) | (uint)iIndex;
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TCardPackageData[] aDataAy = iBundle.XmlToData<TCardPackageData[]>("SangoGemCardPackage");
        if (aDataAy == null)
        {
            aDataAy = new TCardPackageData[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemCardPackage);
        foreach (TCardPackageData aData in aDataAy)
        {
            // A repeated kind and index keeps the last row's value.
            mData[Key(aData.Kind, aData.ID)] = aData.Open;
        }
    }
}
