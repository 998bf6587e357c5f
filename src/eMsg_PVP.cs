/// <summary>
/// Sub kinds of eServerMain.PVP, as GMsgPVP sends them.
/// </summary>
public enum eMsg_PVP : byte
{
	PVP = 1,
	WorldBoss = 4,
	CrossServerPVP = 5,
	GetPassStageTeamData = 7,
	GuildBoss = 8,
	GetBossSettlement = 11,
}
