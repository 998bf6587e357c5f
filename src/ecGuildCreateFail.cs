/// <summary>
/// Third byte of eResult / eCreateFail.
/// </summary>
public enum ecGuildCreateFail : byte
{
	eAlreadyHasGuild = 1,
	eNoMoney = 2,
	eNoDiamond = 3,
	eNameRepeat = 4,
	eTitleIllegal = 5,
	eDelay = 6,
	eError = 7,
}
