/// <summary>
/// The names of a stage of the war table: main war and second war (UI text ids).
/// </summary>
public class TFileWarC
{
    public int ID;
    public int MWNID;       // 主戰役名稱
    public int SWNID;       // 副戰役名稱
}
