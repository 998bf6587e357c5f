/// <summary>
/// Second byte of an ecGuildStore.eBuyFail reply.
/// </summary>
public enum ecGuildStoreFail : byte
{
	eFail = 1,
	eID = 2,
	eNotExist = 3,
	eNoGoods = 4,
	eNoTPGranary = 5,
	eETCError = 6,
	ePurchase = 7,
	eNotEnoughMoney = 8,
	eNoDiamond = 9,
	eNoGuild = 10,
	eNoBadge = 11,
	eFullSpace = 12,
	eSilver = 13,
}
