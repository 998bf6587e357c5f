/// <summary>
/// The PvP rewards of a rank (SangoGemPVPRankAward), and the cross-server (DS) ones.
/// </summary>
public struct TPVPRankAwardData
{
    public int Rank;
    public int Money;
    public int SMoney;
    public int Reputation;
    public int GBrand;
    public int ActiveReputation;
    public int ActiveGBrand;
    public int DSDiamond;
    public int DSMoney;
    public int DSLCount;
    public int DSSCount;
}
