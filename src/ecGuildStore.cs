/// <summary>
/// Kind byte of a guild store reply (14-3).
/// </summary>
public enum ecGuildStore : byte
{
	eBuy = 1,
	eBuyFail = 2,
}
