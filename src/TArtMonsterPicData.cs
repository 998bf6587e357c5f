/// <summary>
/// A monster art row keyed by SoldierBody (SangoGemArtMonsterPic).
/// </summary>
public struct TArtMonsterPicData
{
    public string SoldierBody;
}
