/// <summary>
/// A map monster (SangoGemMMon): monster and weapon, attack interval, stats and rewards.
/// </summary>
public struct TFileMMonDataC
{
    public int ID;
    public ushort MID;
    public ushort WID;
    public byte ATR;            // 攻擊間隔
    public int ATK;
    public int HP;
    public int DEF;
    public int BMN;
    public int MN;
    public ushort IID;
}
