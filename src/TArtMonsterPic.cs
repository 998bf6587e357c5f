/*
 * Loads monster art records from their asset bundle into a dictionary keyed by SoldierBody. Init
 * creates the Self singleton and starts the load, which calls FinishBundleData to parse the XML,
 * release the bundle, and fill mDataAy. Free clears Self.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TArtMonsterPic
{
    public static TArtMonsterPic Self = null;
    #region MEMBER_VAR

    public Dictionary<string, TArtMonsterPicData> mDataAy;

    #endregion

    #region PUBLIC_MEHTOD

    public static IEnumerator Init()
    {
        yield return true;
        if (Self != null)
        {
            yield break;
        }
        Self = new TArtMonsterPic();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.ArtMonsterPic, Self.FinishBundleData));
    }

    public static IEnumerator Free()
    {
        // Unlike the other tables, Free does nothing when the table was never loaded.
        if (Self == null)
        {
            yield break;
        }
        yield return true;
        GAssetDLoad.FreeBundle(CBundle.ArtMonsterPic);
        Self = null;
    }

    #endregion
    #region PROTECTED_METHOD

    /// <summary>
    /// 读取怪物美术图资料
    /// </summary>
    private IEnumerator FinishBundleData(Object[] iBundle)
    {
        yield return true;
        TArtMonsterPicData[] aDataAy = iBundle.XmlToData<TArtMonsterPicData[]>("SangoGemArtMonsterPic");
        GAssetDLoad.FreeBundle(CBundle.ArtMonsterPic);

        for (int i = 0; i < aDataAy.Length; i++)
        {
            // Dictionary.Add throws on a repeated SoldierBody, so the loop stops at the first
            // duplicate.
            mDataAy.Add(aDataAy[i].SoldierBody, aDataAy[i]);
        }
    }
    #endregion

    public TArtMonsterPic()
    {
        Self = this;
        mDataAy = new Dictionary<string, TArtMonsterPicData>();
    }
}
