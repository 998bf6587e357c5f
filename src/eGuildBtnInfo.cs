/// <summary>
/// Offsets of the guild button names in the text block that starts at eUIText.Guild_BtnName; the
/// search title has the same offset as eUIIndex.SearchGuild.
/// </summary>
public enum eGuildBtnInfo
{
	Guild_Management = 0,
	Guild_CreateGuild = 1,
	Guild_JoinGuild = 2,
	Guild_SearchGuild = 3,
	GuildAppliyJion = 4,
	GuildGuildInfo = 5
}
