/// <summary>
/// Third byte of eResult / eLeave.
/// </summary>
public enum ecLeaveSuccess : byte
{
	eSuccess = 1,
	eHasGuild = 2,
	eNoChair = 3,
}
