/// <summary>
/// Third byte of eResult / eKickOut.
/// </summary>
public enum ecTearSuccess : byte
{
	eSuccess = 1,
	eHasGuild = 2,
	eNoPosition = 3,
	eNoExist = 4,
}
