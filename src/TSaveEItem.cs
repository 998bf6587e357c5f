/// <summary>
/// An equipment item in the player's bag (GManData.mPlayer.EItemAy). ID 0 marks an empty slot;
/// No is the serial the server knows the item by.
/// </summary>
public struct TSaveEItem
{
    public ushort ID;       // 裝備編號, 0 = 空格
    public byte Mark;       // bit0 裝備中, bit1 閃卡 ...
    public uint No;         // 伺服器的流水號
    public byte SLv;        // 強化等級
    public byte AddLv;      // 精煉等級

    /// <summary>
    /// The same equipment in the form the attribute lookup (TEquip.GetEquipAttr) takes.
    /// </summary>
    public static explicit operator TPushFightEquip(TSaveEItem iItem)
    {
        TPushFightEquip aEquip;
        aEquip.ID = iItem.ID;
        aEquip.SLv = iItem.SLv;
        aEquip.AddLv = iItem.AddLv;
        aEquip.Mark = iItem.Mark;
        return aEquip;
    }
}
