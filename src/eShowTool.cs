/// <summary>
/// Five filters valued 0 to 4, with All as the zero default.
/// </summary>
public enum eShowTool
{
    All,
    Weapon,
    Armor,
    Props,
    SubWeapon
}
