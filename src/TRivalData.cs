/// <summary>
/// A PvP rival on the rival list.
/// </summary>
public struct TRivalData
{
    public uint Rank;
    public ushort LV;
    public string Name;
    public TFMonsterData MData;     // 隊長
    public uint MainID;             // 玩家編號
    public byte ServerID;
    public string GuildName;
    public TRivalComboType Combo;
}
