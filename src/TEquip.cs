using System.Collections;
using UnityEngine;

/// <summary>
/// The equipment table, keyed by equipment ID, and the attributes of a piece of equipment.
/// </summary>
public class TEquip
{
    public static TEquip Self = null;

    public TSortMgr<TFileEquipDataC> mData;

    public TEquip()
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
        Self = new TEquip();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemEquip, Self.Finish));
    }

    /// <summary>
    /// The attributes of a piece of equipment: index 0 id, 1 attack, 2 HP, 3 recovery, 4 defense,
    /// 5 strength level, 7 flash (1/0). The main value (AValue plus the refine bonus of its level,
    /// times 1.1 floored for a flash item) goes to the slot of its kind. No equipment gives zeros.
    /// </summary>
    public int[] GetEquipAttr(TPushFightEquip iEquip)
    {
        int[] aAttr = new int[10];
        if (iEquip.ID == 0)
        {
            return aAttr;
        }
        TFileEquipDataC aData = mData.FindData(iEquip.ID);
        int aKind = aData.Kind;
        int aValue = 0;
        if (aKind >= 1 && aKind <= 3)
        {
            aValue = aData.AValue;
            if (TWeaponRefineData.Self != null)
            {
                TWeaponRefineStatusAdd aRefine = TWeaponRefineData.Self.mWeaponRefineData.FindData(iEquip.AddLv);
                if (aRefine.TotalBonus != null && aRefine.TotalBonus.Length >= aKind)
                {
                    aValue += aRefine.TotalBonus[aKind - 1];
                }
            }
        }
        bool aFlash = GMark.Is(iEquip.Mark, 1);
        if (aFlash)
        {
            aValue = Mathf.FloorToInt((float)aValue * 1.1f);
        }
        aAttr[0] = iEquip.ID;
        if (aKind >= 1 && aKind <= 3)
        {
            aAttr[aKind] = aValue;
        }
        aAttr[4] = aData.DEF;
        aAttr[5] = iEquip.SLv;
        aAttr[7] = aFlash ? 1 : 0;
        return aAttr;
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFileEquipDataC[] aDataAy = iBundle.XmlToData<TFileEquipDataC[]>("SangoGemEquip");
        if (aDataAy == null)
        {
            aDataAy = new TFileEquipDataC[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemEquip);
        mData = new TSortMgr<TFileEquipDataC>();
        foreach (TFileEquipDataC aRow in aDataAy)
        {
            // A missing mesh column means no mesh; the avatar compares the names with "".
            TFileEquipDataC aData = aRow;
            if (aData.MeshName == null)
            {
                aData.MeshName = string.Empty;
            }
            if (aData.LMeshName == null)
            {
                aData.LMeshName = string.Empty;
            }
            if (mData.Add(aData.ID, aData) == -1)
            {
                Debug.Log("TEquip ID " + aData.ID + " repeat");
            }
        }
    }
}
