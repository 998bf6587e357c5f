/// <summary>
/// A guild member (GManData.GuildData.Member). mManID 0 marks an empty slot. mPost: 0 leader,
/// 1 member, 2 assistant.
/// </summary>
public struct TMemberType
{
    public int mManID;
    public string mName;
    public ushort mLevel;
    public byte mPost;              // 職位
    public int mAllGranary;         // 累積物資
    public int mContribution;       // 累積貢獻
    public int mMonContribution;    // 本月貢獻
    public int mDayContribution;    // 本日貢獻
    public int mDayGranary;         // 本日物資
    public int mDayStuff;           // 本日捐獻
    public int mExchange;           // 兌換
    public byte mOnline;            // 1 = 線上
    public TFMonsterData mMData;    // 隊長
    public TDateTime mDateTime;     // 最後上線
}
