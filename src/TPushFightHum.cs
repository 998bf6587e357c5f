/// <summary>
/// A fighter of a PvP team as the war messages carry it: the soldier fields with its equipment
/// inline (EquipAy: weapon, armor, props; Equip2: sub weapon).
/// </summary>
public struct TPushFightHum
{
    public ushort ID;
    public ushort Lv;
    public byte Mark;
    public byte Mark2;
    public byte EMK;
    public byte FWP;
    public byte HpBonus;
    public byte AtkBonus;
    public byte RhpBonus;
    public TPushFightEquip[] EquipAy;
    public TPushFightEquip Equip2;
    public byte MHPLV;      // 軍團建築等級(血量)
    public byte ATKLV;      // 軍團建築等級(攻擊)
    public byte RHPLV;      // 軍團建築等級(回復)
}
