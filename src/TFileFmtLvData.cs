/// <summary>
/// The element pool of one formation level: how many of each element (index = element, 0 unused).
/// </summary>
public struct TFileFmtLvData
{
    public int[] EleAy;
}
