/// <summary>
/// A soldier of a team shown in the pass-stage look (TClearMLookData), with its equipment inline.
/// </summary>
public struct TMMonsterData
{
    public ushort ID;
    public ushort LV;
    public byte Mark;
    public byte EMK;
    public byte FWP;
    public byte HpBonus;
    public byte AtkBonus;
    public byte RhpBonus;
    public TPushFightEquip[] EquipAy;   // 0:武器 1:防具 2:道具
    public TPushFightEquip Equip2nd;    // 副武器
}
