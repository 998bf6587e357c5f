/// <summary>
/// Internal, with Day 0, Month 1 and All 2, and Day as the default.
/// </summary>
internal enum eSortContributionMode
{
    Day,
    Month,
    All
}
