/// <summary>
/// A world-boss monster: monster and weapon, attack interval and first countdown, stats, rewards
/// and boss skills (with the HP percentage each fires at).
/// </summary>
public struct TFileDMonsterDataC
{
    public ushort MID;
    public ushort WID;
    public byte ATR;            // 攻擊間隔
    public byte FAT;            // 第一次攻擊
    public int ATK;
    public int HP;
    public int DEF;
    public int BMN;             // 寶箱錢
    public int MN;              // 錢
    public ushort IID;             // 掉落
    public TBossSkill[] BSK;
    public TBossSkillBlood[] BSKB;
}
