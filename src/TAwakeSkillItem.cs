/// <summary>
/// One awakening skill of a soldier: the skill, the awakenings (bonus sum) it needs, the
/// equipment it needs, and whether it needs its awakening bit in the soldier's marks.
/// </summary>
public struct TAwakeSkillItem
{
    public int SkillID;
    public int AwakeNum;
    public int NeedEQ;
    public int AwakeFlag;
}
