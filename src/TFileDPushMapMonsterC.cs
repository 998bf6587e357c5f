/// <summary>
/// A siege (push-map) monster (SangoGemPushMapMonster): monster and weapon, first countdown,
/// skill interval, stats and rewards.
/// </summary>
public struct TFileDPushMapMonsterC
{
    public int ID;
    public ushort MID;
    public ushort WID;
    public byte SFR;            // 第一次攻擊
    public byte SRD;            // 技能間隔
    public int ATK;
    public int HP;
    public int REB;
    public int DEF;
    public int BMN;
    public ushort DAK;             // 掉落
}
