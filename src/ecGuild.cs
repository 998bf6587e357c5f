/// <summary>
/// Kind byte of a guild reply (14-1).
/// </summary>
public enum ecGuild : byte
{
	eResult = 1, // byte ecGuildResult, byte result
	eGuildData = 2, // byte ecGuildData, field
	eGangData = 3, // byte ecGangData, field
	eGuildList = 11,
	eGuildInfo = 12,
	eGetSceneData = 13,
	eGetMemberData = 14,
	eGetApplyData = 15,
	eGuildRank = 18,
	eGetActivity = 20,
	eGetActContri = 21,
}
