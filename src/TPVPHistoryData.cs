/// <summary>
/// Holds one PVP history entry: the rival's name, the match result and when it happened.
/// </summary>
public struct TPVPHistoryData
{
    public string RivalName;
    public ePVPResult Result;
    public TDateTime HisDateTime;

    public TPVPHistoryData(string iRivalName, ePVPResult iResult, TDateTime iDateTime)
    {
        this.HisDateTime = iDateTime;
        this.Result = iResult;
        this.RivalName = iRivalName;
    }
}
