/// <summary>
/// A row of the skill table (SangoGemSkill). Effect says what the skill does and Modulus how
/// strongly; FR (STG in SLG mode) is the cooldown in rounds, cut by EDSSD per strength level down
/// to MinCD (RAG).
/// </summary>
public struct TFileSkillDataC
{
    public ushort ID;
    public int NameID;          // 名稱(UI文字)
    public int DPTID;           // 說明(UI文字)
    public ushort Effect;       // 效果
    public float Modulus;       // 係數
    public byte RC;             // 持續回合
    public int SecSkillNum;     // 附帶技能
    public byte FR;             // 冷卻回合
    public byte STG;            // 冷卻回合(SLG)
    public byte EDSSD;           // 每級減少的冷卻
    public byte MinCD;           // 最少冷卻
    public byte RAG;            // 最少冷卻(SLG)
}
