/// <summary>
/// A point-card amount and the diamonds it gives in the TW and HK stores (SangoGemNineEightXCard).
/// </summary>
public struct TNineEightXCardData
{
    public int Index;
    public int JewelCountTW;
    public int JewelCountHK;
}
