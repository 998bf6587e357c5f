/// <summary>
/// A boss skill and its chance per thousand to fire.
/// </summary>
public struct TBossSkill
{
    public ushort ID;
    public ushort Chance;
}
