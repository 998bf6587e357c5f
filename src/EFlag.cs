/// <summary>
/// Bits of the player's KeepData.EverMark, the marks kept for the whole life of the account. Bit 2
/// is the first gem purchase, 3 the evaluate event, 4 the Facebook post, 6 the 150 banner.
/// </summary>
public enum EFlag
{
	/// <summary>A MyCard purchase has been made once; the first-purchase labels are hidden.</summary>
	FirstMyCard = 5,
}
