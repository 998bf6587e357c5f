using UnityEngine;

/// <summary>
/// Where a weapon sits in a hand (SangoGemWeapPos), by Name = body + "_" + side (R/L) + "_" +
/// the first two parts of the weapon mesh name.
/// </summary>
public struct TWeapPosData
{
    public string Name;
    public Vector3 Pos;
    public Vector3 Rot;
    public Vector3 Scale;
}
