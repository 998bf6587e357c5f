/// <summary>
/// A stage of the war table (SangoGemWar). WKD is the war kind, WID the main war (1-based within
/// its kind); stages of one main war are its second wars in ID order.
/// </summary>
public class TFileWarDataC : TFileWarC
{
    public int WKD;             // 戰役種類
    public int WID;             // 主戰役(1起)
    public ushort ENG;          // 體力消耗
    public string WAN;          // 場數
    public int NextWarID;       // 下一關
    public int Boss;            // 魔王
    public int EID;             // 魔王武器
    public int[] Ele_C;         // 屬性出現比重(木..闇)
    public byte Back;           // 場景
    public int MKind;           // 地圖種類
    public int ContinueStage;   // 可否續關
    public int Fov;             // 視角
    public int MWStoryID;       // 劇情(UI文字)
    public byte BMU;            // 背景音樂
    public int PTC;             // 粒子
    public int FIT;             // 戰鬥種類
    public int DataLookIndex;   // 可看通關資料(0 = 不可)
}
