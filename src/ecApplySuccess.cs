/// <summary>
/// Third byte of eResult / eApply.
/// </summary>
public enum ecApplySuccess : byte
{
	eSuccess = 1,
	eHasGuild = 2,
	eNoPosition = 3,
	eNoExist = 4,
	eError = 5,
	eLvDown = 6,
}
