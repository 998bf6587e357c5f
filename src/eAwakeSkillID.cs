/// <summary>
/// Effect ids (the skill table's Effect column) of the PvP awakening skills that raise attack.
/// 920 raises the main element; 921 to 925 also raise a weapon of Wood, Water, Fire, Bright or
/// Dark; 926 to 929 raise three elements each.
/// </summary>
public enum eAwakeSkillID
{
    MainAtkDef = 920,
    NatureElementAtkDef = 921,
    ClearElementAtkDef = 922,
    EnthusiasmElementAtkDef = 923,
    GraceElementAtkDef = 924,
    DarkElementAtkDef = 925,
    GoodnessElementAtkDef = 926,
    TraditionElementAtkDef = 927,
    PowerElementAtkDef = 928,
    SpeedElementAtkDef = 929
}
