/// <summary>
/// Five tactics valued 0 to 4, with EleRelation as the zero default.
/// </summary>
public enum ePuzzleAtkTactic
{
    EleRelation,
    Atk,
    LowHp,
    SkillCD,
    Heal,
}
