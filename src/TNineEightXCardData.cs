/// <summary>
/// A point card (SangoGemNineEightXCard): its points and the diamonds it gives in the TW and HK
/// stores.
/// </summary>
public struct TNineEightXCardData
{
    public int Index;
    public int Point;
    public int JewelCountTW;
    public int JewelCountHK;
}
