/// <summary>
/// Third byte of eResult / eModifyBill.
/// </summary>
public enum ecModifyBillSuccess : byte
{
	eSuccess = 1,
	eHasGuild = 2,
	eNoPosition = 3,
}
