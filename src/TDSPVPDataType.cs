/// <summary>
/// The player's cross-server PvP state (TBaseType.DSPVP): rank, combo counts (big, middle,
/// small), challenges used today and challenges bought.
/// </summary>
public struct TDSPVPDataType
{
    public uint PVPOrder;       // 排名, 0 = 沒有
    public ushort[] Combo;      // 0:大 1:中 2:小 連勝
    public byte CHN;            // 今日挑戰次數
    public ushort BCHN;         // 購買的挑戰次數
}
