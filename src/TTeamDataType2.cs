/// <summary>
/// A team: five slots, each a 1-based position in GManData.mPlayer.ItemAy (0 = empty).
/// </summary>
public struct TTeamDataType2
{
    public ushort[] DataAy;

    /// <summary>
    /// A team holding its own copy of the slots, so changing one team never changes another.
    /// </summary>
    public TTeamDataType2(ushort[] iDataAy)
    {
        DataAy = (iDataAy == null) ? null : (ushort[])iDataAy.Clone();
    }
}
