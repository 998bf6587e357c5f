/// <summary>
/// A row of the guild building investment table (SangoGemGuildBuildTimes), one row per investment
/// of the day (row 0 the first): what that investment costs in money and diamonds.
/// </summary>
public struct TGuildBuildTimesData
{
	public int Money;
	public int Diamond;
}
