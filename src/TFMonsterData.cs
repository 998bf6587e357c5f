/// <summary>
/// A soldier as another player's record carries it (friends, rivals, guild members): the soldier
/// fields with its equipment inline. EDataAy holds weapon, armor and props, Equip2 the sub weapon.
/// </summary>
public struct TFMonsterData
{
    public int ID;
    public ushort LV;
    public byte Mark;
    public byte Mark2;
    public byte EMK;
    public byte FWP;
    public byte HpBonus;
    public byte AtkBonus;
    public byte RhpBonus;
    public TPushFightEquip[] EDataAy;   // 0:武器 1:防具 2:道具
    public TPushFightEquip Equip2;      // 副武器

    /// <summary>
    /// A soldier with no equipment. Example: (id, 1) is the soldier at level 1.
    /// </summary>
    public TFMonsterData(int iID, int iLV, int iMark = 0, int iHpBonus = 0, int iAtkBonus = 0, int iRhpBonus = 0, int iEMK = 0, int iFWP = 0, int iMark2 = 0)
    {
        ID = iID;
        LV = (ushort)iLV;
        Mark = (byte)iMark;
        HpBonus = (byte)iHpBonus;
        AtkBonus = (byte)iAtkBonus;
        RhpBonus = (byte)iRhpBonus;
        EMK = (byte)iEMK;
        FWP = (byte)iFWP;
        Mark2 = (byte)iMark2;
        EDataAy = new TPushFightEquip[3];
        Equip2 = new TPushFightEquip();
    }

    /// <summary>
    /// One of the player's own soldiers in this form: its equipment is looked up in the player's
    /// bag (EquipAy/Equip2 positions) and carried inline.
    /// </summary>
    public static explicit operator TFMonsterData(TSaveItem iItem)
    {
        TFMonsterData aData = new TFMonsterData(iItem.ID, iItem.Lv, iItem.Mark, iItem.HpBonus, iItem.AtkBonus, iItem.RhpBonus, iItem.EMK, iItem.FWP, iItem.Mark2);
        if (iItem.EquipAy != null)
        {
            for (int i = 0; i < aData.EDataAy.Length && i < iItem.EquipAy.Length; i++)
            {
                aData.EDataAy[i] = (TPushFightEquip)GManData.GetItem((int)iItem.EquipAy[i]);
            }
        }
        aData.Equip2 = (TPushFightEquip)GManData.GetItem((int)iItem.Equip2);
        return aData;
    }

    /// <summary>
    /// The soldier fields as a bag soldier. Its equipment is not in the player's bag, so the
    /// equipment slots are empty.
    /// </summary>
    public static explicit operator TSaveItem(TFMonsterData iData)
    {
        TSaveItem aItem = new TSaveItem(true);
        aItem.ID = (ushort)iData.ID;
        aItem.Lv = iData.LV;
        aItem.Mark = iData.Mark;
        aItem.Mark2 = iData.Mark2;
        aItem.EMK = iData.EMK;
        aItem.FWP = iData.FWP;
        aItem.HpBonus = iData.HpBonus;
        aItem.AtkBonus = iData.AtkBonus;
        aItem.RhpBonus = iData.RhpBonus;
        return aItem;
    }
}
