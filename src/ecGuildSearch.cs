/// <summary>
/// Third byte of eResult / eSearch.
/// </summary>
public enum ecGuildSearch : byte
{
	eAlreadyApply = 1, // done
	eHasGuild = 2,
	GuildIllegal = 3,
	GuildRepeat = 4,
	DelayTime = 5,
	eError = 6,
}
