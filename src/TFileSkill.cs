/*
 * Loads the skill rows once from their bundle into mSkill, a table sorted by skill ID and shared
 * through Self; Finish runs as the load's callback after Init has set Self.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The skill table, keyed by skill ID.
/// </summary>
public class TFileSkill
{
    public static TFileSkill Self = null;

    public TSortMgr<TFileSkillDataC> mSkill;

    public TFileSkill()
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
        // The constructor sets Self, so an Init called while this load is still running returns at
        // once, with mSkill still null.
        Self = new TFileSkill();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemSkill, Self.Finish));
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFileSkillDataC[] aDataAy = iBundle.XmlToData<TFileSkillDataC[]>("SangoGemSkill");
        if (aDataAy == null)
        {
            aDataAy = new TFileSkillDataC[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemSkill);
        mSkill = new TSortMgr<TFileSkillDataC>();
        foreach (TFileSkillDataC aData in aDataAy)
        {
            // A repeated ID is logged and the loop goes on with the next row.
            if (mSkill.Add(aData.ID, aData) == -1)
            {
                Debug.Log("TFileSkill ID " + aData.ID + " repeat");
            }
        }
    }
}
