using System.Collections;
using UnityEngine;

/// <summary>
/// Equipment refining: the refine levels (keyed by level) and the crystals decomposing gives by
/// star level (row StarLv - 1, one column per crystal).
/// </summary>
public class TWeaponRefineData
{
    public static TWeaponRefineData Self = null;

    /// <summary>Crystals per star level (row StarLv - 1) for a plain item.</summary>
    public static int[,] C_WeaponDecomposeGet = new int[0, 5];
    /// <summary>Crystals per star level (row StarLv - 1) for a flash item.</summary>
    public static int[,] C_WeaponDecomposeGet_Flash = new int[0, 5];

    public TSortMgr<TWeaponRefineStatusAdd> mWeaponRefineData;

    public TWeaponRefineData()
    {
        Self = this;
    }

    public static IEnumerator InitInstance()
    {
        yield return true;
        if (Self != null)
        {
            yield break;
        }
        Self = new TWeaponRefineData();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemWeaponRefine, Self.Finish));
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TWeaponRefineStatusAdd[] aDataAy = iBundle.XmlToData<TWeaponRefineStatusAdd[]>("SangoGemWeaponRefine");
        if (aDataAy == null)
        {
            aDataAy = new TWeaponRefineStatusAdd[0];
        }
        TWeaponDecomposeGetData[] aGetAy = iBundle.XmlToData<TWeaponDecomposeGetData[]>("SangoGemWeaponDecompose");
        if (aGetAy == null)
        {
            aGetAy = new TWeaponDecomposeGetData[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemWeaponRefine);

        mWeaponRefineData = new TSortMgr<TWeaponRefineStatusAdd>();
        foreach (TWeaponRefineStatusAdd aRow in aDataAy)
        {
            if (mWeaponRefineData.Add(aRow.Lv, FillArrays(aRow)) == -1)
            {
                Debug.Log("TWeaponRefineData Lv " + aRow.Lv + " repeat");
            }
        }
        // Level 0 is an unrefined item: it adds and costs nothing.
        if (!mWeaponRefineData.IsHave(0))
        {
            TWeaponRefineStatusAdd aZero = new TWeaponRefineStatusAdd();
            mWeaponRefineData.Add(0, FillArrays(aZero));
        }

        int aMaxStar = 0;
        foreach (TWeaponDecomposeGetData aGet in aGetAy)
        {
            aMaxStar = Mathf.Max(aMaxStar, aGet.StarLv);
        }
        C_WeaponDecomposeGet = new int[aMaxStar, 5];
        C_WeaponDecomposeGet_Flash = new int[aMaxStar, 5];
        foreach (TWeaponDecomposeGetData aGet in aGetAy)
        {
            if (aGet.StarLv < 1)
            {
                continue;
            }
            for (int i = 0; i < 5; i++)
            {
                if (aGet.GetAy != null && i < aGet.GetAy.Length)
                {
                    C_WeaponDecomposeGet[aGet.StarLv - 1, i] = aGet.GetAy[i];
                }
                if (aGet.FlashGetAy != null && i < aGet.FlashGetAy.Length)
                {
                    C_WeaponDecomposeGet_Flash[aGet.StarLv - 1, i] = aGet.FlashGetAy[i];
                }
            }
        }
    }

    /// <summary>
    /// Missing columns count as zeros, with room for the three kinds and five crystals.
    /// </summary>
    static TWeaponRefineStatusAdd FillArrays(TWeaponRefineStatusAdd iRow)
    {
        iRow.TotalBonus = Fit(iRow.TotalBonus, 3);
        iRow.TotalCrystalCost = Fit(iRow.TotalCrystalCost, 5);
        iRow.DecomposeBonus = Fit(iRow.DecomposeBonus, 5);
        return iRow;
    }

    static int[] Fit(int[] iAy, int iLen)
    {
        int[] aAy = new int[iLen];
        if (iAy != null)
        {
            System.Array.Copy(iAy, aAy, Mathf.Min(iAy.Length, iLen));
        }
        return aAy;
    }
}
