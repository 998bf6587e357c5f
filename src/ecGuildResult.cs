/// <summary>
/// Second byte of an ecGuild.eResult reply: which request the result is for.
/// </summary>
public enum ecGuildResult : byte
{
	eCreateSuccess = 1,
	eCreateFail = 2,
	eSearch = 3, // dismiss / cancel dismiss
	eApply = 4, // appoint
	eRecruit = 5,
	eReject = 6,
	eKickOut = 7,
	eLeave = 8,
	eDismiss = 9,
	eManifestoChange = 10, // diamond donation
	eGetMemberDetial = 13,
	eModifyBill = 16,
	eModifyMani = 17,
}
