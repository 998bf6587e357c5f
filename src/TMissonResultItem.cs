/// <summary>
/// A soldier or equipment won in a stage (ID 0 = empty). EQK is the weapon kind (1-based).
/// </summary>
public struct TMissonResultItem
{
    public ushort ID;
    public ushort LV;
    public byte EQK;
    public byte Mark;       // 1 = 閃卡
}
