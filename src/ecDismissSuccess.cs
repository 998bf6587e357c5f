/// <summary>
/// Third byte of eResult / eDismiss.
/// </summary>
public enum ecDismissSuccess : byte
{
	eSuccess = 1,
	eHasGuild = 2,
	eNoPosition = 3,
	eDayBlock = 4,
	eNoDismiss = 5,
}
