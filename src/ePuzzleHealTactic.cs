/// <summary>
/// Eight tactics valued 0 to 7, with LowHp as the zero default.
/// </summary>
public enum ePuzzleHealTactic
{
    LowHp,
    Atk,
    LowHpPer,
    SkillCD,
    Wei,
    Wu,
    Shu,
    Other
}
