/// <summary>
/// A soldier in the player's bag (GManData.mPlayer.ItemAy). ID 0 marks an empty slot. EquipAy
/// holds weapon, armor and props and Equip2 the sub weapon, each as a 1-based position in
/// EItemAy (0 = none). NumStack is the serial the server knows the soldier by.
/// </summary>
public struct TSaveItem
{
    public ushort ID;           // 士兵編號
    public ushort Lv;           // 等級
    public uint Experience;     // 經驗值
    public byte Mark;           // bit1 閃卡, bit2.. 覺醒
    public byte Mark2;          // 覺醒技能 4,5
    public byte EMK;            // 強化(每個bit一級)
    public byte FWP;            // 可裝備的武器種類
    public byte HpBonus;        // 血量加成
    public byte AtkBonus;       // 攻擊加成
    public byte RhpBonus;       // 回復加成
    public ushort[] EquipAy;    // 0:武器 1:防具 2:道具, EItemAy 的位置+1
    public ushort Equip2;       // 副武器, EItemAy 的位置+1
    public uint NumStack;       // 流水號
    public uint No2;            // 排序用序號
    public uint No3;            // 排序用序號
    public byte NSkillLv;       // 一般技能等級
    public byte ASkillLv;       // 覺醒技能等級
    public byte AST2;           // 第二覺醒技能
    public ushort HPLv;         // 額外血量
    public ushort RHPLv;        // 額外回復
    public ushort ATKLv;        // 額外攻擊

    /// <summary>
    /// An empty soldier with its three equipment slots allocated. The flag is ignored; it only
    /// exists because a struct cannot declare a parameterless constructor.
    /// </summary>
    public TSaveItem(bool iSet)
    {
        ID = 0;
        Lv = 0;
        Experience = 0;
        Mark = 0;
        Mark2 = 0;
        EMK = 0;
        FWP = 0;
        HpBonus = 0;
        AtkBonus = 0;
        RhpBonus = 0;
        EquipAy = new ushort[3];
        Equip2 = 0;
        NumStack = 0;
        No2 = 0;
        No3 = 0;
        NSkillLv = 0;
        ASkillLv = 0;
        AST2 = 0;
        HPLv = 0;
        RHPLv = 0;
        ATKLv = 0;
    }
}
