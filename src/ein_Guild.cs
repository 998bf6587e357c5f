/// <summary>
/// Kind byte of a guild request (14-1), first field of Send_Guild_Msg. The number also fixes which
/// payload Send_Guild_Msg pushes (see its comments).
/// </summary>
public enum ein_Guild : byte
{
	Create = 1, // wstr name, wstr title
	Search = 2, // word guild ID: apply to join that guild
	Apply = 3, // byte 1 dismiss, 2 cancel dismiss
	Appoint = 4, // byte member place, byte post
	Recruit = 5, // byte apply place: accept
	KickOut = 6, // byte apply place: reject
	Leave = 7, // byte member place: expel
	Dismiss = 8, // leave the guild
	CancelDismiss = 9,
	ManifestoChange = 10, // word diamonds donated
	GetSceneData = 11, // guild list
	GetMemberData = 12, // word guild ID, byte server ID: guild info
	GetMemberDetial = 13, // wstr name: search guilds by name
	GetManifesto = 14, // member list of the own guild
	SetManifesto = 15, // apply list of the own guild
	ModifyBillboard = 16, // wstr
	ModifyManifesto = 17, // wstr
	GetGuildRank = 18, // guild ranking
	ExitGuildProtocol = 20, // entering the guild scene
	GetGuildActivity = 21, // byte donate kind, int amount
}
