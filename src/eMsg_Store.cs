/// <summary>
/// Sub kinds of eServerMain.Store.
/// </summary>
public enum eMsg_Store : byte
{
	StoreBuy = 1,
	CapsuleToy = 2,
	BuyJewel = 3,
	LoginGift = 4,
	GetPrizeBox = 5,
	Revive = 6,
	BuyPoint = 7,
}
