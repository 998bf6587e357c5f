/// <summary>
/// Internal, with seven sort keys valued 0 to 6 and Level as the default.
/// </summary>
internal enum eMemberSortMode
{
    Level,
    Class,
    LoginTime,
    Contribution,
    DailyContribution,
    MonthlyContribution,
    Granary
}
