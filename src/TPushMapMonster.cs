/*
 * Loads the siege monster rows once from their bundle into mData, sorted by row ID and shared
 * through Self; Finish, called when the load ends, parses the XML, frees the bundle and builds the
 * table.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The siege (push-map) monster table, keyed by row ID.
/// </summary>
public class TPushMapMonster
{
    public static TPushMapMonster Self = null;

    public TSortMgr<TFileDPushMapMonsterC> mData;

    public TPushMapMonster()
    {
        Self = this;
    }

    public static IEnumerator Init()
    {
        yield return true;
        // Self is set before loading, so a repeated Init ends at once, even while mData is still
        // null.
        if (Self != null)
        {
            yield break;
        }
        Self = new TPushMapMonster();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemPushMapMonster, Self.Finish));
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TFileDPushMapMonsterC[] aDataAy = iBundle.XmlToData<TFileDPushMapMonsterC[]>("SangoGemPushMapMonster");
        if (aDataAy == null)
        {
            aDataAy = new TFileDPushMapMonsterC[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemPushMapMonster);
        mData = new TSortMgr<TFileDPushMapMonsterC>();
        foreach (TFileDPushMapMonsterC aData in aDataAy)
        {
            if (mData.Add(aData.ID, aData) == -1)
            {
                Debug.Log("TPushMapMonster ID " + aData.ID + " repeat");
            }
        }
    }
}
