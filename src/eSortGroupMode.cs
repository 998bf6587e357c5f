/// <summary>
/// Internal, with six groups valued 0 to 5 and All as the zero default.
/// </summary>
internal enum eSortGroupMode
{
    All,
    Wei,
    Shu,
    Wu,
    Ta,
    Other
}
