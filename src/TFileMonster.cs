using System.Collections;
using UnityEngine;

/// <summary>
/// The monster table, keyed by monster ID.
/// </summary>
public class TFileMonster
{
    public static TFileMonster Self = null;

    public TSortMgr<TFileMonsterDataC> mMonster;

    public TFileMonster()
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
        Self = new TFileMonster();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemMonster, Self.Finish));
    }

    /// <summary>
    /// Which special-attack clip (1 to 3) a monster plays. A monster without one of its own picks
    /// one at random each time.
    /// </summary>
    public int GetSpAtk(int iID)
    {
        int aSpAtk = mMonster.FindData(iID).SPA;
        if (aSpAtk < 1 || aSpAtk > 3)
        {
            aSpAtk = Random.Range(1, 4);
        }
        return aSpAtk;
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFileMonsterDataC[] aDataAy = iBundle.XmlToData<TFileMonsterDataC[]>("SangoGemMonster");
        if (aDataAy == null)
        {
            aDataAy = new TFileMonsterDataC[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemMonster);
        mMonster = new TSortMgr<TFileMonsterDataC>();
        foreach (TFileMonsterDataC aData in aDataAy)
        {
            if (mMonster.Add(aData.ID, aData) == -1)
            {
                Debug.Log("TFileMonster ID " + aData.ID + " repeat");
            }
        }
    }
}
