/// <summary>
/// World boss reward, sent as JSON in a world boss reply (13-4, kind 5). All amounts are what the
/// player gains.
/// </summary>
public class TWBResult
{
	public int Money;
	public int Reputation;
	public int GBrand;

	/// <summary>
	/// Gems by material index (white, red, blue).
	/// </summary>
	public byte[] MaterialAy;

	/// <summary>
	/// Energy items by index (bun, roast chicken, ointment).
	/// </summary>
	public int[] UGEAy;

	/// <summary>
	/// Rank reward tier, 1 to 100; other values mean no rank reward.
	/// </summary>
	public int Kind;
	public int GiftCount;
	public int SportPoint;
}
