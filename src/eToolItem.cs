/// <summary>
/// Equipment slots of a soldier: EquipAy[0..2] are weapon, armor and props; the sub weapon is
/// Equip2. The values are the slot numbers the equip message carries.
/// </summary>
public enum eToolItem
{
    Weapon,
    Armor,
    Props,
    eSubWeapon
}
