/// <summary>
/// One piece of equipment as a fight record carries it (an entry of a soldier's EDataAy/Equip2):
/// the equipment id, its strength and refine levels and its mark bits (bit 1 = flash).
/// </summary>
public struct TPushFightEquip
{
    public ushort ID;       // 裝備編號, 0 = 沒有
    public byte SLv;        // 強化等級
    public byte AddLv;      // 精煉等級
    public byte Mark;       // bit0 裝備中, bit1 閃卡
}
