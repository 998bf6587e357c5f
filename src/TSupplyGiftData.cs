/// <summary>
/// A row of the point exchange gift table (SangoGemSupplyGift); its first gift is the one shown and
/// exchanged.
/// </summary>
public struct TSupplyGiftData
{
	public TPointGiftData[] DataAy;
}
