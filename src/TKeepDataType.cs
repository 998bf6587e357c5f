/// <summary>
/// The player's kept account values (TBaseType.KeepData): diamonds, diamonds ever added (which
/// set the VIP tier), purchased bag slots and one-time flags.
/// </summary>
public struct TKeepDataType
{
    public uint Diamond;        // 目前鑽石
    public uint AddDia;         // 累積儲值鑽石
    public byte VIP;            // VIP 等級
    public ushort BuyBoxNum;    // 購買的士兵格
    public ushort BuyEBoxNum;   // 購買的裝備格
    public ulong EverMark;      // 一次性的旗標
    public byte LoginGiftMark;  // 登入禮
}
