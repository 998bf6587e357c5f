/// <summary>
/// A row of the monster table (SangoGemMonster). Stats grow from the base value (HP/ATB/REB) to
/// the max (MHP/MAT/MRE) over MLV levels along the curve HPM/ATM/REM.
/// </summary>
public struct TFileMonsterDataC
{
    public int ID;          // 編號
    public int NameID;      // 名稱(UI文字)
    public int MCN;         // 圖鑑編號
    public string BDT;      // 身體種類(前兩碼為體型, 例: SC042)
    public int FCT;         // 臉型
    public ushort WID;      // 武器
    public ushort WING;     // 翅膀
    public int SEX;         // 性別
    public int EME;         // 屬性
    public int GRP;         // 群組(陣營)
    public int SKD;         // 職業
    public byte STAR;        // 星等
    public int SEM;         // 系列(合成加成)
    public ushort GVR;         // 統率消耗
    public int MLV;         // 成長等級
    public int NLLV;        // 一般等級上限
    public int LLVR;        // 每次強化增加的等級上限
    public int MLLV;        // 最高等級
    public int HP;          // 基本血量
    public int MHP;         // 最大血量
    public int HPM;         // 血量曲線
    public int ATB;         // 基本攻擊
    public int MAT;         // 最大攻擊
    public int ATM;         // 攻擊曲線
    public int REB;         // 基本回復
    public int MRE;         // 最大回復
    public int REM;         // 回復曲線
    public int EXP;         // 升級經驗
    public int BEE;         // 被吃的基本經驗
    public int EEE;         // 被吃的額外經驗
    public int SEC;         // 賣價(每級)
    public ushort LK;         // 隊長技
    public ushort NK;         // 一般技能
    public ushort ACK;         // 攻城技能
    public int FMT;         // 陣形(隊伍技能)
    public int PID;         // 進化前
    public int EID;         // 進化後
    public int[] UIDAy;     // 進化素材
    public int SPA;         // 特殊攻擊動作 1~3, 0 = 隨機
}
