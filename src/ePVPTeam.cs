/// <summary>
/// PVPTeam is 0, which is the default, and DBattleTeam is 1.
/// </summary>
public enum ePVPTeam
{
    PVPTeam,
    DBattleTeam
}
