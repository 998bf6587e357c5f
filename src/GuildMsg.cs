/// <summary>
/// Other names used for ein_Guild kinds; the values are the same kinds.
/// </summary>
public enum GuildMsg : byte
{
	MemberQuit = 8, // ein_Guild.Dismiss
	MemberList = 14, // ein_Guild.GetManifesto
	RankAllReq = 18, // ein_Guild.GetGuildRank
}
