/*
 * Loads the weapon placement rows once from their bundle into mWeapPos, keyed by Name and shared
 * through Self; Finish, the load's callback, parses the XML, frees the bundle and adds the rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weapon placements in the hands, by name.
/// </summary>
public class TWeapPos
{
    public static TWeapPos Self = null;

    public Dictionary<string, TWeapPosData> mWeapPos;

    public TWeapPos()
    {
        Self = this;
        // Made here, not in Finish, so mWeapPos is empty rather than null while the bundle loads.
        mWeapPos = new Dictionary<string, TWeapPosData>();
    }

    public static IEnumerator Init()
    {
        yield return true;
        if (Self != null)
        {
            yield break;
        }
        Self = new TWeapPos();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemWeapPos, Self.Finish));
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TWeapPosData[] aDataAy = iBundle.XmlToData<TWeapPosData[]>("SangoGemWeapPos");
        if (aDataAy == null)
        {
            aDataAy = new TWeapPosData[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemWeapPos);
        for (int i = 0; i < aDataAy.Length; i++)
        {
            // The first row with a name wins; later rows with that name are logged and skipped.
            if (mWeapPos.ContainsKey(aDataAy[i].Name))
            {
                Debug.Log("TWeapPos Name " + aDataAy[i].Name + " repeat");
                continue;
            }
            mWeapPos.Add(aDataAy[i].Name, aDataAy[i]);
        }
    }
}
