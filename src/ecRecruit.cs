/// <summary>
/// Third byte of eResult / eRecruit and eReject.
/// </summary>
public enum ecRecruit : byte
{
	eSuccess = 1,
	eHasGuild = 2,
	eNoPosition = 3,
	eNoExist = 4,
}
