/// <summary>
/// Third byte of eResult / eCreateSuccess.
/// </summary>
public enum ecGuildCreateSuccess : byte
{
	eGuild = 1, // int diamonds spent, int money spent
	eNameRepeat = 2,
	eNameIllegal = 3,
	eTitleIllegal = 4,
	eNoMoney = 5,
	eNoDiamond = 6,
	eHaveGuild = 7,
	eError = 8,
}
