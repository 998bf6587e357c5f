/// <summary>
/// Sub kinds of eServerMain.GiftBouns.
/// </summary>
public enum eMsg_GiftBouns : byte
{
	GetBouns = 1,
	GetGift = 2,
	PVPBounus = 3,
	ActivityGift = 4,
	Evaluate = 5,
	LoginAward = 6,
}
