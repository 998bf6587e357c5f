using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fog of each battle room.
/// </summary>
public class TFileRoomFogInfo
{
    public static TFileRoomFogInfo Self = null;

    private Dictionary<int, TRoomFogSetting> mData;

    public TFileRoomFogInfo()
    {
        Self = this;
        mData = new Dictionary<int, TRoomFogSetting>();
    }

    public static IEnumerator Init()
    {
        yield return true;
        if (Self != null)
        {
            yield break;
        }
        Self = new TFileRoomFogInfo();
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SangoGemRoomFog, Self.Finish));
    }

    /// <summary>
    /// The fog of a room; a room not in the table has no fog.
    /// </summary>
    public TRoomFogSetting GetRoomFogSetting(int iRoom)
    {
        TRoomFogSetting aSetting;
        if (!mData.TryGetValue(iRoom, out aSetting))
        {
            aSetting = new TRoomFogSetting();
            aSetting.Room = iRoom;
            aSetting.isFog = false;
        }
        return aSetting;
    }

    IEnumerator Finish(Object[] iBundle)
    {
        yield return true;
        TRoomFogSetting[] aDataAy = iBundle.XmlToData<TRoomFogSetting[]>("SangoGemRoomFog");
        if (aDataAy == null)
        {
            aDataAy = new TRoomFogSetting[0];
        }
        GAssetDLoad.FreeBundle(CBundle.SangoGemRoomFog);
        for (int i = 0; i < aDataAy.Length; i++)
        {
            // A later row for the same room replaces the earlier one.
            mData[aDataAy[i].Room] = aDataAy[i];
        }
    }
}
