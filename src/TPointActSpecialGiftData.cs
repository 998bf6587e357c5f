/// <summary>
/// A row of the special point gift table (SangoGemPointActSpecialGift): the points it costs and its
/// gifts (the first is the one shown). Row 0 is the headline gift.
/// </summary>
public struct TPointActSpecialGiftData
{
	public int Point;
	public TPointGiftData[] DataAy;
}
