/// <summary>
/// Third byte of eResult / eManifestoChange.
/// </summary>
public enum ecManifestoChangeSuccess : byte
{
	eSuccess = 1, // int diamonds spent
	eHasGuild = 2,
	eNoPosition = 3,
	eNoMoney = 4,
}
