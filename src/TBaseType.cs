/// <summary>
/// The player (GManData.mPlayer), as the server sends it when the player logs in and as the game
/// keeps it up to date. Soldier and equipment links are 1-based positions in ItemAy/EItemAy.
/// </summary>
public struct TBaseType
{
    public uint ManID;                  // 玩家編號
    public WideChar16 Name;             // 玩家名稱
    public ushort LV;                   // 等級
    public uint EXP;                    // 經驗值
    public int Money;                   // 金幣
    public int SMoney;                  // 銀幣
    public uint Reputation;             // 聲望
    public uint FShip;                  // 友情點
    public ushort Edicts;               // 詔令
    public byte GBrand;                 // 令牌(10個換一個詔令)
    public ushort Badge;                // 勳章
    public ushort MKey;                 // 鑰匙
    public ushort Energy;               // 體力
    public byte MaxEnergy;              // 體力上限
    public ushort LeadPower;            // 統率
    public ushort MaxBoxNum;            // 士兵格
    public ushort MaxEBoxNum;           // 裝備格
    public byte MaxFNum;                // 好友上限
    public byte NowFNum;                // 好友數
    public TKeepDataType KeepData;
    public TSaveItem[] ItemAy;          // 士兵
    public TSaveEItem[] EItemAy;        // 裝備
    public byte[] MtarialAy;            // 材料(5種)
    public byte[] UGEAy;                // 體力道具
    public TTeamDataType2[] TeamDataAy; // 隊伍
    public byte FightTeamIDX;           // 出戰隊伍
    public ushort[] PvPTeam;
    public ushort[] PvPTeam2;
    public ushort[] PvPTeam3;
    public byte PvPTeamIDX;
    public ushort[] DBattleTeam;
    public byte[] GameMark;             // 遊戲進度旗標
    public byte[] DayMark;              // 每日旗標
    public ushort NFID;                 // 一般關卡進度
    public ushort NPID;                 // 攻城關卡進度
    public ushort NPID2;
    public ushort SFID;                 // 精英關卡進度
    public ushort SPID;
    public ushort HPID;
    public int RubuMID;                 // 呂布關卡進度
    public ushort ADay;                 // 累積登入天數
    public ushort CDay;                 // 連續登入天數
    public byte BEC;                    // 今日購買體力次數
    public byte NPNum;                  // 今日重置PVP次數
    public byte SPNum;
    public byte HPNum;
    public byte YHSPNum;                // 今日購買助陣次數
    public byte RFCTN;                  // 今日刷新商店次數
    public byte BPVPCHNum;              // 今日購買PVP挑戰次數
    public byte GDNum2;
    public byte DFNum;
    public byte OrgBCount;
    public byte FCN;                    // 招待人數
    public ushort VipClearStageCD;      // 掃蕩冷卻(分)
    public byte[] GreetFlag;            // 打招呼(0..49 送, 50.. 收)
    public byte[] RegardFlag;           // 回禮
    public byte[] PushMapTBoxMark;      // 攻城寶箱
    public byte[] BPMAy;                // 獎勵領取旗標
    public TBonusPlayType[] BPSAy;      // 限時關卡次數
    public TFriendUpTimeType[] FriendAy;
    public TDSPVPDataType DSPVP;
    public TPlayerGangType Gang;
    public byte ATKLV;                  // 軍團建築等級
    public byte HPLV;
    public byte RHPLV;
    public byte ENGLV;
}
