using UnityEngine;

/// <summary>
/// The fog of a battle room; a row of the room fog table (SangoGemRoomFog), keyed by Room.
/// </summary>
public struct TRoomFogSetting
{
    public int Room;
    public bool isFog;
    public Color fogColor;
    public float fogDensity;
}
