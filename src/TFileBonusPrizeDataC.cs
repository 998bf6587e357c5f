/// <summary>
/// A bonus of the bonus table (SangoGemBonus): its condition kind (RKind, see eBonusCond) and its
/// Num tiers.
/// </summary>
public struct TFileBonusPrizeDataC
{
    public int ID;
    public int RKind;
    public int Num;
    public TFileBonusData[] ItemAy;
}
