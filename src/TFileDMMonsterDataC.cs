/// <summary>
/// A world-boss monster group (SangoGemDMMon); the boss shown is in the middle of MDataAy.
/// </summary>
public struct TFileDMMonsterDataC
{
    public int ID;
    public TFileDMonsterDataC[] MDataAy;
}
