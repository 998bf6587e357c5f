/// <summary>
/// A row of the draw content table (SangoGemKachaContent): one soldier id per column, a column per
/// draw (banner draws, the top draw and its 8 to 10 star pools, card packs 1 to 20 and the top 10
/// pools of packs 16 to 20). 0 leaves that column empty in this row.
/// </summary>
public struct TKachaContentData
{
	public int IDForBanner_1;
	public int IDForBanner_2;
	public int IDForTop7;
	public int IDFor8;
	public int IDFor9;
	public int IDFor10;
	public int IDForPack_1;
	public int IDForPack_2;
	public int IDForPack_3;
	public int IDForPack_4;
	public int IDForPack_5;
	public int IDForPack_6;
	public int IDForPack_7;
	public int IDForPack_8;
	public int IDForPack_9;
	public int IDForPack_10;
	public int IDForPack_11;
	public int IDForPack_12;
	public int IDForPack_13;
	public int IDForPack_14;
	public int IDForPack_15;
	public int IDForPack_16;
	public int IDForPack_17;
	public int IDForPack_18;
	public int IDForPack_19;
	public int IDForPack_20;
	public int IDForPack_16_Top10;
	public int IDForPack_17_Top10;
	public int IDForPack_18_Top10;
	public int IDForPack_19_Top10;
	public int IDForPack_20_Top10;
}
