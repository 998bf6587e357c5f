/// <summary>
/// One player's team that cleared a stage: name, fight power and soldiers.
/// </summary>
public struct TClearMLookTeamType
{
    public WideChar16 PlayerName;
    public int FightPower;
    public TMMonsterData[] MDataAy;
}
