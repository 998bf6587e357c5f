/*
 * Schedules up to six timed GPutTalk entries, one per upcoming Sunday at 10:00, and keeps their
 * slot marks in an XML record in PlayerPrefs. Check clears the marks of as many slots as whole
 * weeks have passed since the saved Sunday, counting down from slot 5. It then queues and marks an
 * entry for each unmarked slot and saves the next Sunday as LastSunday.
 */
using System;
using UnityEngine;
public static class GSundayPutTalk
{
    const string cSaveKey = "SundayPutTalk";
    const int cMaxPutTalkCount = 6;

    public static void Check()
    {
        var aData = XmlSaveLoad<TSundayPutTalkDataType>.LoadXmlFromPlayerPrefs(cSaveKey);

        var aNow = DateTime.Now;
        aNow = new DateTime(aNow.Year, aNow.Month, aNow.Day, 10, 0, 0);
        var aInc = aNow.Subtract(aData.LastSunday).TotalDays + 1;
        // Example: a saved Sunday 14 days before gives 15 / 7 ≈ 2.14, truncated to 2 in the loop,
        // which clears slots 5 and 4; the cap of 6 keeps the slot index 5 - i from going below 0.
        var aChkDay = Math.Min(aInc / 7, cMaxPutTalkCount);
        for (int i = 0, aIdx = (int)aChkDay; i < aIdx; i++)
        {
            GMark.Is(ref aData.DataMark, 5 - i, false);
        }

        // On a Sunday DayOfWeek is 0, so the target is the following Sunday, never today.
        aNow = aNow.AddDays(7 - (int)aNow.DayOfWeek);
        var aSec = aNow.Subtract(DateTime.Now).TotalSeconds;
        for (int i = 0; i < cMaxPutTalkCount; i++)
        {
            if (!GMark.Is(aData.DataMark, i))
            {
                double aAddSec = aSec + i * 7 * 24 * 60 * 60;
                GPutTalk.Add((int)aAddSec, "Sunday PutTalk", "BTN TEST");
                GMark.Is(ref aData.DataMark, i, true);
            }
        }

        aData.LastSunday = aNow;
        XmlSaveLoad<TSundayPutTalkDataType>.SaveXMLToPlayerPrefs(aData, cSaveKey);
    }
}
