/// <summary>
/// A line of the world-boss damage ranking.
/// </summary>
public struct TInjureData
{
    public int Rank;
    public string Name;
    public uint AtkValue;
    public int Percent;
}
