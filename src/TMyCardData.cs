/// <summary>
/// A MyCard point cards value (SangoGemMyCard): the card's points and the diamonds it gives in the TW and
/// HK stores, keyed by Index (0 up, the order of the card list).
/// </summary>
public struct TMyCardData
{
	public int Index;
	public int Point;
	public int JewelCountTW;
	public int JewelCountHK;
}
