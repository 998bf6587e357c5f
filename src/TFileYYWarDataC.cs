/// <summary>
/// A stage of the limited (YY) war table (SangoGemYYWar). WKF is its kind and MWN its main war
/// (1-based); RLM/RLMS are the level and reputation needed, VLM the VIP level.
/// </summary>
public struct TFileYYWarDataC
{
    public int ID;
    public int WKF;         // 種類
    public int MWN;         // 主戰役(1起)
    public int MNAID;       // 主戰役名稱(UI文字)
    public int SNAID;       // 副戰役名稱(UI文字)
    public ushort ENG;      // 體力消耗
    public string WAN;      // 場數
    public int RLM;         // 需要等級
    public int RLMS;        // 需要聲望
    public int VLM;         // 需要VIP
    public TFileMMonDataC[] HMT;    // 助陣武將(第5個為魔王)
    public byte PBK;        // 場景
    public int PAK;         // 地圖種類
    public int NMN;         // 需要的材料
    public int FIT;         // 戰鬥種類
    public byte BKM;        // 背景音樂
}
