/// <summary>
/// A soldier's awakening skills (SangoGemAwakeSkill), keyed by NpcID: Skill[0..5] and the icon
/// number (1..16) of each.
/// </summary>
public struct TAwakeSkillData
{
    public int NpcID;
    public TAwakeSkillItem[] Skill;
    public int[] Pic;
}
