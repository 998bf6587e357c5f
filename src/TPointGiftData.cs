/// <summary>
/// A gift of the point exchange tables: its kind (1 soldier, 2 equipment... as MPointWebUI reads
/// them), up to three values (id, weapon mark, soldier mark), its name text, the points it costs
/// and how many times it may be exchanged (0 = no limit).
/// </summary>
public struct TPointGiftData
{
	public int Kind;
	public int[] ValueAy;
	public int TextID;
	public int Point;
	public int BuyCountLimit;
}
