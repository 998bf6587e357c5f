/// <summary>
/// The HP percentage at or below which the matching boss skill may fire.
/// </summary>
public struct TBossSkillBlood
{
    public byte BloodChance;
}
