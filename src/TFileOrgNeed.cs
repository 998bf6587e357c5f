/// <summary>
/// A price of a guild store item: Kind 0 none, 1 money, 2 diamonds, 3 granary, 4 contribution,
/// 5 badges, 6 silver; Value the amount.
/// </summary>
public struct TFileOrgNeed
{
    public int Kind;
    public int Value;
}
