/// <summary>
/// The player's own guild state (TBaseType.Gang): guild id (0 = none), days left before joining
/// again, diamonds donated today and the guild applied to.
/// </summary>
public struct TPlayerGangType
{
    public ushort GangID;
    public byte Delay;
    public ushort DayDiamond;
    public ushort ApplyID;
}
