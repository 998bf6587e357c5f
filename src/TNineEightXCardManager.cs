/*
 * Loads card records from their asset bundle into a private TSortMgr keyed by Index, with the Self
 * singleton. Init creates the instance through the private constructor and starts the load, and
 * the loader calls Finish to parse the XML, release the bundle, and rebuild mData. Callers read
 * the data only through GetCardPoint, GetJewelCount, and GetDataLength, each of which checks
 * IsHave first and returns 0 for an unknown index. Until Finish runs, mData is the empty manager
 * from the constructor, so every lookup returns 0 and GetDataLength returns 0.
 */
using System.Collections;
using UnityEngine;

public class TNineEightXCardManager
{
    public static TNineEightXCardManager Self = null;

    private TSortMgr<TNineEightXCardData> mData;

    private TNineEightXCardManager()
    {
        mData = new TSortMgr<TNineEightXCardData>();
    }
    public static IEnumerator Init()
    {
        if (Self != null)
        {
            yield break;
        }
        Self = new TNineEightXCardManager();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemNineEightXCard, Self.Finish));
    }

    public static IEnumerator Free()
    {
        yield return true;
        Self = null;
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TNineEightXCardData[] aDataAy = iBundle.XmlToData<TNineEightXCardData[]>("SangoGemNineEightXCard");
        GAssetDLoad.FreeBundle(CBundle.SangoGemNineEightXCard);
        // Replaces the empty manager from the constructor, so Finish builds the table fresh.
        mData = new TSortMgr<TNineEightXCardData>();
        foreach (TNineEightXCardData aF in aDataAy)
        {
            // A repeated Index makes Add return -1; the repeat is logged and loading continues.
            if (mData.Add(aF.Index, aF) == -1)
            {
                Debug.Log("TNineEightXCardData Index " + aF.Index + " repeat");
            }
        }
    }
    public int GetCardPoint(int iIndex)
    {
        // An index that is not loaded returns 0 instead of calling FindData.
        if (mData.IsHave(iIndex))
        {
            return mData.FindData(iIndex).Point;
        }
        else
        {
            return 0;
        }
    }
    public int GetJewelCount(int iIndex)
    {
        int aJewelCount = 0;
        if (mData.IsHave(iIndex))
        {
            // Chooses the price column by store version: AndroidHK reads JewelCountHK, while
            // AndroidDebug, AndroidTW, and any other value read JewelCountTW. For example, a card
            // with TW 100 and HK 120 returns 120 only on AndroidHK.
            switch (CSystem.AndroidCash)
            {
                case eStoreVersion.AndroidDebug:
                case eStoreVersion.AndroidTW:
                    TNineEightXCardData aCardData = mData.FindData(iIndex);
                    aJewelCount = aCardData.JewelCountTW;
                    break;
                case eStoreVersion.AndroidHK:
                    TNineEightXCardData aCardData1 = mData.FindData(iIndex);
                    aJewelCount = aCardData1.JewelCountHK;
                    break;
                default:
                    aJewelCount = mData.FindData(iIndex).JewelCountTW;
                    break;
            }
            return aJewelCount;
        }
        else
        {
            return 0;
        }
    }

    public int GetDataLength()
    {
        // Number of distinct indexes stored, so repeated entries are not counted.
        return mData.Count;
    }
}
