/*
 * Loads awakening-skill records from their asset bundle into a TSortMgr keyed by NpcID, with the
 * Self singleton. Init creates the instance and starts the load, and the loader calls Finish to
 * parse the XML, release the bundle, and fill mData. Records with a repeated NpcID are logged.
 */
using System.Collections;
using UnityEngine;


public class TAwakeSkill
{
    public static TAwakeSkill Self;

    #region MEMBER_VAR
    public TSortMgr<TAwakeSkillData> mData;
    #endregion

    public TAwakeSkill()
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
        Self = new TAwakeSkill();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.AwakeSkill, Self.Finish));
    }

    public static IEnumerator Free()
    {
        yield return true;
        Self = null;
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TAwakeSkillData[] aData = iBundle.XmlToData<TAwakeSkillData[]>("SangoGemAwakeSkill");
        GAssetDLoad.FreeBundle(CBundle.AwakeSkill);
        mData = new TSortMgr<TAwakeSkillData>();
        foreach (TAwakeSkillData aD in aData)
        {
            // Add returns -1 for a repeated NpcID; the repeat is logged and loading continues.
            if (mData.Add(aD.NpcID, aD) == -1)
            {
                Debug.Log("AwakeSkill NpcID " + aD.NpcID + " repeat");
            }
        }
    }
}
