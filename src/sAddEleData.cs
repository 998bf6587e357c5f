/// <summary>
/// Elements a fighter collected in one move: its own element (small and big orbs) and its camp's
/// element (normal and small).
/// </summary>
public struct sAddEleData
{
    public int mEle;
    public int mBigEle;
    public int mCamp;
    public int mSmallCamp;

    /// <summary>
    /// Every orb counted, whatever its kind.
    /// </summary>
    public int GetSum()
    {
        return mEle + mBigEle + mCamp + mSmallCamp;
    }
}
