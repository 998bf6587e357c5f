/// <summary>
/// Other names used for ein_Guild kinds; the values are the same kinds.
/// </summary>
public enum GuildMsgTag : byte
{
	ACCEPT_APPLY = 5, // ein_Guild.Recruit
	REJECT_APPLY = 6, // ein_Guild.KickOut
}
