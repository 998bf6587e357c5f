/// <summary>
/// Plays of a limited-time stage (TBaseType.BPSAy, slot UseIDX - 1): the stage last played in the
/// slot and how many times.
/// </summary>
public struct TBonusPlayType
{
    public int WID;
    public int Count;
}
