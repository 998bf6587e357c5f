/// <summary>
/// A row of the limited-time stage table (SangoGemMissonBonusTime), keyed by stage ID: the dates
/// it runs, the daily hours (WStartH..WEndH) and weekday kind (WKD) it is open, and its play-count
/// slot (UseIDX, 1-based) with the plays allowed (MUseNum).
/// </summary>
public struct TFileMissonBonusTimeC
{
    public int ID;
    public int BKD;             // 獎勵種類
    public int WKD;             // 星期種類, 0 = 每天
    public int WStartH;         // 開始時
    public int WEndH;           // 結束時
    public int UseIDX;          // 次數欄位(1起)
    public int MUseNum;         // 可玩次數
    public int StartYear;
    public int StartMonth;
    public int StartDay;
    public int StartHour;
    public int EndYear;
    public int EndMonth;
    public int EndDay;
    public int EndHour;
}
