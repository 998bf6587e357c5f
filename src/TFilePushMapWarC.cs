/// <summary>
/// A stage of the siege (push-map) table (SangoGemPushWar).
/// </summary>
public struct TFilePushMapWarC
{
    public int ID;
    public int MWarNameID;      // 主戰役名稱(UI文字)
    public int SWarNameID;      // 副戰役名稱(UI文字)
    public ushort Boss;         // 魔王
    public byte CBox;           // 寶箱關卡
}
