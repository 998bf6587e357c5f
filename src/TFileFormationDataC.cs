/// <summary>
/// A formation of the formation table (SangoGemFormation): its attack and heal tactics and the
/// element pool of each level (LvAy[level - 1]).
/// </summary>
public struct TFileFormationDataC
{
    public int ID;
    public int ATC;             // 攻擊戰術
    public int HTC;             // 回復戰術
    public TFileFmtLvData[] LvAy;
}
