using System;

/// <summary>
/// The Sunday reminders kept in PlayerPrefs: the last Sunday they were planned for and one bit per
/// weekly slot already planned.
/// </summary>
public struct TSundayPutTalkDataType
{
    public DateTime LastSunday;
    public byte DataMark;
}
