/// <summary>
/// Third byte of eResult / eModifyMani.
/// </summary>
public enum ecModifyManiSuccess : byte
{
	eSuccess = 1,
	eHasGuild = 2,
	eNoPosition = 3,
}
