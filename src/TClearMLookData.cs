/// <summary>
/// The teams of players who cleared a stage, shown before the fight.
/// </summary>
public struct TClearMLookData
{
    public TClearMLookTeamType[] TeamDataAy;
}
