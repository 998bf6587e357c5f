/// <summary>
/// An item of the guild store: its kind (page), guild level needed, texts and icon, prices and
/// the daily buy limit (counted in slot BuyCountLimitID - 1, 0 = no limit).
/// </summary>
public struct TFileOrgStoreData
{
    public int ID;
    public int CommodityKind;
    public int GuildLvLimit;
    public string CommodityIcon;
    public int CommodityNameID;
    public int CommodityTextID;
    public TFileOrgNeed[] NeedAy;
    public int BuyCountLimit;
    public int BuyCountLimitID;
}
