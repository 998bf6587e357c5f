/// <summary>
/// Values start at 1, so a zero-initialised field matches no named result.
/// </summary>
public enum ePVPResult
{
    IWin = 1,
    IFailure = 2,
    RivalWin = 3,
    RivalFailure = 4
}
