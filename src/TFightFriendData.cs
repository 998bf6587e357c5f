/// <summary>
/// Another player as a friend or fight partner shows: id, name and level.
/// </summary>
public struct TFightFriendData
{
    public uint ManID;
    public WideChar16 Name;
    public ushort LV;
}
