/*
 * Keeps the guild boss event's timing in static state: a preparation countdown, then an activity
 * countdown, each 30 minutes. Setting OpenTime sets the start time 30 minutes later and the end
 * time 30 more after that, and marks the timer as set. TimeAdjustment resyncs the running
 * countdown to a server time. Update subtracts Time.deltaTime, so it must run once per frame; it
 * drives chat announcements, the UI clock and effects, and setting BossStatus switches the UI and
 * resets state for each phase.
 */
using UnityEngine;
using System;

public class TGuildBossTime
{
    public static TGuildBossTime Self;
    private static bool mIsSet;
    private static int mSendMinute;
    private static DateTime mOpenTime;
    private static DateTime mStartTime;
    private static DateTime mEndTime;

    public static long mPrepareTime = TimeSpan.TicksPerMinute * 30;
    public static long mActivityTime = TimeSpan.TicksPerMinute * 30;

    public static float mCDTime;

    private static eBossStatus mBossStatus;
    private static int mEffectTime;
    private static int mETimes;

    public enum eBossStatus
    {
        Prepare = 0,
        Start = 1,
        End = 2
    }

    public TGuildBossTime()
    {
        Self = this;
    }

    #region Property
    public static eBossStatus BossStatus
    {
        get { return mBossStatus; }
        set
        {
            mBossStatus = value;
            if (value == eBossStatus.Prepare)
            {
                mActivityTime = (TimeSpan.TicksPerMinute * 30);
                if (!mIsSet)
                {
                    // The cooldown is cleared only when no schedule has been set yet.
                    mCDTime = 0f;
                }
                if (TGuildBossManager.Self != null)
                {
                    TGuildBossManager.Self.mUI.SetButton(false);
                    TGuildBossManager.Self.mUI.ShowRankData(false);
                }

            }

            if (value == eBossStatus.Start)
            {
                if (TGuildBossManager.Self != null)
                {
                    TGuildBossManager.Self.mUI.SetButton(true);
                    TGuildBossManager.Self.mUI.ShowRankData(true);
                }

            }

            if (value == eBossStatus.End)
            {
                // End resets every timer to its full length and clears mIsSet, so Update does
                // nothing until OpenTime or StartTime is set again.
                MGuildBossUI.Self.SetActivityTime(null);
                mIsSet = false;
                mActivityTime = (TimeSpan.TicksPerMinute * 30);
                mPrepareTime = (TimeSpan.TicksPerMinute * 30);
                mCDTime = 0f;
                mETimes = 0;


                if (TGuildBossManager.Self != null)
                {
                    TGuildBossManager.Self.mUI.SetButton(true);
                }

                if (MLobbyMap.sNowMapState == eMap.Guild)
                {
                    TGuildMainManager.Self.mUI.HideFlower();
                }
                else
                {
                    MGuildMainUI.sIsActivityStart = false;
                }
            }
        }
    }

    public static bool IsCDTimeZero
    {
        get { return mCDTime > 0 ? false : true; }
    }

    public static DateTime OpenTime
    {
        set
        {
            mOpenTime = value;
            StartTime = mOpenTime.AddMinutes(30);
            GMsgCommon.Send_GetPlayerData_Msg(4, 1, false);
        }
    }

    public static DateTime StartTime
    {
        set
        {
            mStartTime = value;
            mEndTime = mStartTime.AddMinutes(30);
            mIsSet = true;
        }
    }
    #endregion

    #region Method
    public void Update()
    {
        if (!mIsSet)
        {
            return;
        }

        switch (mBossStatus)
        {
            case eBossStatus.Prepare:
                mPrepareTime -= (long)(Time.deltaTime * TimeSpan.TicksPerSecond);

				if (MGuildBossUI.Self != null)
				{
					int vSet = (int)(mPrepareTime / TimeSpan.TicksPerSecond);
					// Both values are whole seconds left. mSendMinute keeps the last second that
					// was announced, so the many frames inside one second send a single message.
					// For example, 300.4 seconds left gives 300, which sends a message with 5
					// minutes and a player data request.
					long vMin = mPrepareTime / TimeSpan.TicksPerSecond;
					switch (vMin)
					{
						case 0:
							if (mSendMinute != vSet)
							{
								ShowSysMsg(TUITextManager.Self.GetUIText(220127));
							}
							mSendMinute = vSet;
							break;
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
						case 6:
						case 7:
						case 8:
						case 9:
						case 10:
						case 20:
						case 30:
							if (mSendMinute != vSet)
							{
								ShowSysMsg(string.Format(TUITextManager.Self.GetUIText(220126), mPrepareTime / TimeSpan.TicksPerSecond));
							}
							mSendMinute = vSet;
							break;
						case 60:
						case 300:
							if (mSendMinute != vSet)
							{
								ShowSysMsg(string.Format(TUITextManager.Self.GetUIText(220125), mPrepareTime / TimeSpan.TicksPerMinute));
								GMsgCommon.Send_GetPlayerData_Msg(4, 1, false);
							}
							mSendMinute = vSet;
							break;
					}
					if (mPrepareTime > 0)
					{
						// The remaining ticks become a DateTime counted from midnight, so 90
						// seconds left reads 00:01:30.
						MGuildBossUI.Self.SetActivityTime(new DateTime(mPrepareTime).ToString("HH:mm:ss"));
					}
					else
					{
						// At zero the countdown stops by clearing mIsSet, and guild boss message 8
						// is sent.
						mIsSet = false;
						GMsgPVP.Send_GuildBoss_Msg(8);
					}
				}
                break;

            case eBossStatus.Start:
                mCDTime -= Time.deltaTime;
                mActivityTime -= (long)(Time.deltaTime * TimeSpan.TicksPerSecond);

				// IsCDTimeZero is true for any value at or below zero, so the cooldown is clamped
				// to 0 instead of going negative.
				if (IsCDTimeZero)
				{
					mCDTime = 0;
				}

				if (MGuildBossUI.Self != null)
				{
					MGuildBossUI.Self.SetTimeText(mCDTime);
					if (mActivityTime > 0)
					{
						MGuildBossUI.Self.SetActivityTime(new DateTime(mActivityTime).ToString("HH:mm:ss"));
					}
					else
					{
						BossStatus = eBossStatus.End;
					}
				}

                // This is the number of whole seconds elapsed in the 1800-second activity: with
                // 1740 seconds left it gives 60.
                mEffectTime = 1800 - (int)(mActivityTime / TimeSpan.TicksPerSecond);

				if (TGuildBossManager.Self != null && MNpcManager.Self != null)
				{
					// mETimes holds the previous frame's 15-second slot, so each slot fires once.
					// At 60 elapsed seconds the slot changes from 3 to 4 and the big effect plays;
					// at 75 the small one does.
					if (mEffectTime % 60 == 0 && (mEffectTime / 15) != mETimes)
					{
						MGuildBossUI.Self.PlayBigEffect();
					}
					else if (mEffectTime % 15 == 0 && (mEffectTime / 15) != mETimes)
					{
						MGuildBossUI.Self.PlaySmallEffect();
					}
				}

				if (mEffectTime == 300 || mEffectTime == 600 || mEffectTime == 900 || mEffectTime == 1200 || mEffectTime == 1500 || mEffectTime == 1740)
				{
					if ((mEffectTime / 15) != mETimes)
					{
						GMsgCommon.Send_GetPlayerData_Msg(4, 1, false);
					}
				}

                mETimes = mEffectTime / 15;
                break;

            case eBossStatus.End:
                break;
        }
    }

    public static void TimeAdjustment(DateTime iServerTime)
    {
        if (!mIsSet)
        {
            return;
        }

        if (BossStatus == eBossStatus.Prepare)
        {
            // The countdown becomes the time still left before the start, or before the end, as
            // seen from the server: a start 5 minutes after iServerTime gives 5 minutes of ticks.
            mPrepareTime = (mStartTime - iServerTime).Ticks;
        }
        else if (BossStatus == eBossStatus.Start)
        {
            mActivityTime = (mEndTime - iServerTime).Ticks;
        }
    }
    
    private static void ShowSysMsg(string iMsg)
    {
        TChatData vData = new TChatData(eChatChannel.System,
            string.Empty,
            iMsg,
            string.Empty,
            0,
            (ushort)0,
            0,
            0);
        GMsgChat.Add_TChatData(vData);
    }
    
    #endregion
}
