using UnityEngine;

/// <summary>
/// A row of a guild member list: its object and the member's position in GuildData.Member.
/// </summary>
public struct TMemberData
{
    public GameObject Obj;
    public int Index;
}
