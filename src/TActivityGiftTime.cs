/*
 * Drives the activity-gift timer and button shown on the main menu and tutorial UI, choosing each
 * frame one award mode from the player's stored marks and the server clock. Update asks
 * GetAwardMode for the mode, which also writes the shared statics mActTime and mActivityEvent that
 * Update then reads in the same frame. It then either counts down a local timer or computes
 * seconds to a fixed server hour, and passes the result to SetActivityTime. In the DSPVP window,
 * CheckDSPVPMsg posts start and end announcements to the system chat. One-shot byte flags keep
 * each announcement and data request to a single send.
 */
using UnityEngine;
using System;

public enum eAwardMode
{
    OnLine, // 上線有獎
    Evaluate, // 滿V4評價活動創角四天時間內的活動
    LimitActivity, // 定時活動
    Boss, // 世界Boss
    DSPVP, // 天下第一
    None
}

public enum eActivityEvent
{
    First,
    Second
}

public class TActivityGiftTime
{
    /// <summary>
    /// Remaining seconds of the online gift, reduced by frame time in OnLine mode and held at 0
    /// once it runs out.
    /// </summary>
    public static double mSecond = 0;
    /// <summary>
    /// Set once the active countdown (online or timed activity) has reached zero and cleared while
    /// time remains.
    /// </summary>
    public static bool bTimeZero = false;
    /// <summary>
    /// Seconds from server time to the timed activity's start hour, recomputed each frame in
    /// LimitActivity mode and clamped at 0.
    /// </summary>
    public static double mActSec = 0;

    /// <summary>
    /// Server time of day as fractional hours, written by GetAwardMode; 19:45:00 gives 19 + 45/60 =
    /// 19.75.
    /// </summary>
    public static float mActTime;

    public static bool bSetContentFinish = false;

    /// <summary>
    /// Flags indexed 0 to 7 marking which DSPVP start requests and messages CheckDSPVPMsg has
    /// already sent.
    /// </summary>
    public static byte mDSPVPStartMsgMark = new byte();
    /// <summary>
    /// Flags indexed 0 to 6 for the DSPVP end requests and messages, used the same way.
    /// </summary>
    public static byte mDSPVPEndMsgMark = new byte();

    public static byte mStateMark = new byte();

    /// <summary>
    /// Which daily window (noon or evening) GetAwardMode last matched; Update reads it to choose
    /// the target hour and flag.
    /// </summary>
    public static eActivityEvent mActivityEvent;

    public TActivityGiftTime()
    {
        GMsgPVP.mDSPVPIsOpen = false;
        mActivityEvent = eActivityEvent.First;
    }

    /// <summary>
    /// Runs once per frame: each branch re-calls GetAwardMode, so the mode and mActivityEvent read
    /// here always come from the current server time.
    /// </summary>
    public void Update()
    {
        // While disconnected nothing runs, so the online countdown pauses instead of continuing to
        // tick.
        if (!GSocketMsg.sIsConnect)
            return;

        if (GetAwardMode() == eAwardMode.OnLine)
        {
            if (mSecond > 0)
            {
                bTimeZero = false;
                mSecond -= Time.deltaTime;
            }

            if (mSecond <= 0)
            {
                mSecond = 0;
                bTimeZero = true;
            }

            SetActivityTime(mSecond);

            // The button is shown again each frame while the mode's flag in mStateMark is unset;
            // flags 0 to 6 map to modes in the order of these branches.
            if (!GMark.Is(mStateMark, 0))
                ShowActivityBtn();
        }
        else if (GetAwardMode() == eAwardMode.Evaluate)
        {
            if (!GMark.Is(mStateMark, 1))
                ShowActivityBtn();
        }
        else if (GetAwardMode() == eAwardMode.LimitActivity)
        {
            DateTime actTime;

            // The First window targets 12:00 and the Second 20:00, both on the server's current
            // date.
            if (mActivityEvent == eActivityEvent.First)
            {
                actTime = new DateTime(GManData.mSeverTime.DotNETDateTime.Year,
                                                GManData.mSeverTime.DotNETDateTime.Month,
                                                GManData.mSeverTime.DotNETDateTime.Day,
                                                12, 00, 00);

                if (!GMark.Is(mStateMark, 2))
                    ShowActivityBtn();
            }
            else
            {
                actTime = new DateTime(GManData.mSeverTime.DotNETDateTime.Year,
                                                GManData.mSeverTime.DotNETDateTime.Month,
                                                GManData.mSeverTime.DotNETDateTime.Day,
                                                20, 00, 00);

                if (!GMark.Is(mStateMark, 3))
                    ShowActivityBtn();
            }

            // At 11:45:00 the First target is 12:00, so mActSec is 900 and the UI shows 15:00.
            // Between 12:00 and 13:00 the span is negative and is clamped to 0.
            TimeSpan timeSpan = actTime.Subtract(GManData.mSeverTime.DotNETDateTime);
            mActSec = timeSpan.TotalSeconds;

            if (mActSec < 0)
            {
                mActSec = 0;
                bTimeZero = true;
            }
            else
            {
                bTimeZero = false;
            }

            SetActivityTime(mActSec);
        }
        else if (GetAwardMode() == eAwardMode.Boss)
        {
            if (mActivityEvent == eActivityEvent.First)
            {
                if (!GMark.Is(mStateMark, 4))
                    ShowActivityBtn();
            }
            else
            {
                if (!GMark.Is(mStateMark, 5))
                    ShowActivityBtn();
            }
        }
        else if (GetAwardMode() == eAwardMode.DSPVP)
        {
            if (!GMark.Is(mStateMark, 6))
                ShowActivityBtn();

            CheckDSPVPMsg();
        }
        else
        {
            // With no mode active the button is still requested, with no flag check.
            ShowActivityBtn();
        }
    }

    /// <summary>
    /// Splits seconds into minute and second; 725.4 gives second (byte)(5.4) = 5 and minute
    /// (byte)(12.09) = 12.
    /// </summary>
    private void SetActivityTime(double iSecond)
    {
        byte second = (byte)(iSecond % 60);
        byte minute = (byte)(iSecond / 60);

		// Each UI is updated only when it exists and its object is active, so either screen may be
		// missing without error.
		if ( TMainUIManger.Self != null && TMainUIManger.Self.mUI != null && TMainUIManger.Self.mUI.gameObject.activeSelf )
        {
			TMainUIManger.Self.mUI.SetActivityGiftTime( minute, second);
		}

        if (TNoviceTeachManager.Self != null &&
            TNoviceTeachManager.Self.mUI != null &&
            TNoviceTeachManager.Self.mUI.gameObject.activeSelf &&
            TNoviceTeachManager.Self.mUI.mTeachText != null)
        {
            TNoviceTeachManager.Self.mUI.SetAwardText(minute, second);
        }
    }

    private void ShowActivityBtn()
    {
        if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
        {
            TMainUIManger.Self.mUI.ShowActivityGiftBtn();
        }
    }

    #region 領獎時間
    /// <summary>
    /// Modes are checked in priority order: a pending login gift wins, then the evaluation mode
    /// (not for "KR"), then the timed windows, then DSPVP. The time windows overwrite
    /// mActivityEvent as a side effect, which the callers rely on.
    /// </summary>
    public static eAwardMode GetAwardMode()
    {
        if (GManData.mPlayer.KeepData.LoginGiftMark != 0)
            return eAwardMode.OnLine;

        if(CSystem.cLanguage != "KR")
        {
            if (!GMark.Is(GManData.mPlayer.KeepData.EverMark, 3))
                return eAwardMode.Evaluate;
        }


        mActTime = GManData.mSeverTime.DotNETDateTime.Hour + GManData.mSeverTime.DotNETDateTime.Minute / 60f + GManData.mSeverTime.DotNETDateTime.Second / 3600f;

        // Inclusive window 11:30:00 to 13:00:00; 13:00:30 gives 13.008 and falls outside. Within
        // it, the player's day flag for the first boss turns the mode into Boss.
        if (mActTime >= 11.5f && mActTime <= 13f)
        {
            mActivityEvent = eActivityEvent.First;

            if(GMark.Is(GManData.mPlayer.DayMark, (byte)LimitActivityMark.Boss))
            {
                return eAwardMode.Boss;
            }
            else
            {
                return eAwardMode.LimitActivity;
            }
        }

        // Evening window 19:30:00 to 21:00:00 inclusive, using the second boss day flag.
        if (mActTime >= 19.5f && mActTime <= 21f)
        {
            mActivityEvent = eActivityEvent.Second;

            if (GMark.Is(GManData.mPlayer.DayMark, (byte)LimitActivityMark.Boss2))
            {
                return eAwardMode.Boss;
            }
            else
            {
                return eAwardMode.LimitActivity;
            }
        }

        // DSPVP covers 21:05:00 through 21:34:59, after the evening window has ended.
        if (GManData.mSeverTime.DotNETDateTime.Hour == 21 &&
            GManData.mSeverTime.DotNETDateTime.Minute >= 5 &&
            GManData.mSeverTime.DotNETDateTime.Minute < 35)
        {
            return eAwardMode.DSPVP;
        }

        return eAwardMode.None;
    }

    /// <summary>
    /// Called each frame in DSPVP mode and keyed on the server minute. Each message or request is
    /// sent once, guarded by its flag, and at most one message is built per frame.
    /// </summary>
    void CheckDSPVPMsg()
    {
        string tStr = string.Empty;

        switch (GManData.mSeverTime.DotNETDateTime.Minute)
        {
            // At minutes 16 and 17 the player data for DSPVP state is requested once.
            case 16:
            case 17:
                if (!GMark.Is(mDSPVPStartMsgMark, 0))
                {
                    GMark.Is(ref mDSPVPStartMsgMark, 0, true);

                    GMsgCommon.Send_GetPlayerData_Msg((ushort)CDataEventId.DSPVPIsOpen);
                }
                break;
            case 18:
                if (!GMark.Is(mDSPVPStartMsgMark, 1))
                {
                    GMark.Is(ref mDSPVPStartMsgMark, 1, true);

                    tStr = TUITextManager.Self.GetUIText((int)eUIText.Text_DSPVP_Msg_Start2);
                    // The start text is filled with 2 at minute 18 and with 1 at minute 19.
                    tStr = string.Format(tStr, 2);
                }
                break;
            case 19:
                if (!GMark.Is(mDSPVPStartMsgMark, 2))
                {
                    GMark.Is(ref mDSPVPStartMsgMark, 2, true);

                    tStr = TUITextManager.Self.GetUIText((int)eUIText.Text_DSPVP_Msg_Start2);
                    tStr = string.Format(tStr, 1);
                }
                else
                {
                    // Each later frame in minute 19 falls through here. The countdown brackets
                    // 50–54, 55–56, 57, 58 and 59 fire once each with 60 minus the second. For
                    // example, a first hit at second 52 formats 8, and 55 formats 5.
                    if (!GMark.Is(mDSPVPStartMsgMark, 3) && GManData.mSeverTime.DotNETDateTime.Second >= 50 && GManData.mSeverTime.DotNETDateTime.Second <= 54)
                    {
                        GMark.Is(ref mDSPVPStartMsgMark, 3, true);

                        tStr = TUITextManager.Self.GetUIText((int)eUIText.Text_DSPVP_Msg_Start3);
                        tStr = string.Format(tStr, 60 - GManData.mSeverTime.DotNETDateTime.Second);
                    }
                    else if (!GMark.Is(mDSPVPStartMsgMark, 4) && GManData.mSeverTime.DotNETDateTime.Second >= 55 && GManData.mSeverTime.DotNETDateTime.Second <= 56)
                    {
                        GMark.Is(ref mDSPVPStartMsgMark, 4, true);

                        tStr = TUITextManager.Self.GetUIText((int)eUIText.Text_DSPVP_Msg_Start3);
                        tStr = string.Format(tStr, 60 - GManData.mSeverTime.DotNETDateTime.Second);
                    }
                    else if (!GMark.Is(mDSPVPStartMsgMark, 5) && GManData.mSeverTime.DotNETDateTime.Second == 57)
                    {
                        GMark.Is(ref mDSPVPStartMsgMark, 5, true);

                        tStr = TUITextManager.Self.GetUIText((int)eUIText.Text_DSPVP_Msg_Start3);
                        tStr = string.Format(tStr, 60 - GManData.mSeverTime.DotNETDateTime.Second);
                    }
                    else if (!GMark.Is(mDSPVPStartMsgMark, 6) && GManData.mSeverTime.DotNETDateTime.Second == 58)
                    {
                        GMark.Is(ref mDSPVPStartMsgMark, 6, true);

                        tStr = TUITextManager.Self.GetUIText((int)eUIText.Text_DSPVP_Msg_Start3);
                        tStr = string.Format(tStr, 60 - GManData.mSeverTime.DotNETDateTime.Second);
                    }
                    else if (!GMark.Is(mDSPVPStartMsgMark, 7) && GManData.mSeverTime.DotNETDateTime.Second == 59)
                    {
                        GMark.Is(ref mDSPVPStartMsgMark, 7, true);

                        tStr = TUITextManager.Self.GetUIText((int)eUIText.Text_DSPVP_Msg_Start3);
                        tStr = string.Format(tStr, 60 - GManData.mSeverTime.DotNETDateTime.Second);
                    }
                }
                break;
            // Minute 28 repeats the data request for the closing of DSPVP.
            case 28:
                if (!GMark.Is(mDSPVPEndMsgMark, 0))
                {
                    GMark.Is(ref mDSPVPEndMsgMark, 0, true);

                    GMsgCommon.Send_GetPlayerData_Msg((ushort)CDataEventId.DSPVPIsOpen);
                }
                break;
            case 29:
                if (!GMark.Is(mDSPVPEndMsgMark, 1))
                {
                    GMark.Is(ref mDSPVPEndMsgMark, 1, true);

                    // The end messages follow the same pattern as minute 19, using the end texts
                    // instead.
                    tStr = TUITextManager.Self.GetUIText((int)eUIText.Text_DSPVP_Msg_End1);
                    tStr = string.Format(tStr, 1);
                }
                else
                {
                    if (!GMark.Is(mDSPVPEndMsgMark, 2) && GManData.mSeverTime.DotNETDateTime.Second >= 50 && GManData.mSeverTime.DotNETDateTime.Second <= 54)
                    {
                        GMark.Is(ref mDSPVPEndMsgMark, 2, true);

                        tStr = TUITextManager.Self.GetUIText((int)eUIText.Text_DSPVP_Msg_End2);
                        tStr = string.Format(tStr, 60 - GManData.mSeverTime.DotNETDateTime.Second);
                    }
                    else if (!GMark.Is(mDSPVPEndMsgMark, 3) && GManData.mSeverTime.DotNETDateTime.Second >= 55 && GManData.mSeverTime.DotNETDateTime.Second <= 56)
                    {
                        GMark.Is(ref mDSPVPEndMsgMark, 3, true);

                        tStr = TUITextManager.Self.GetUIText((int)eUIText.Text_DSPVP_Msg_End2);
                        tStr = string.Format(tStr, 60 - GManData.mSeverTime.DotNETDateTime.Second);
                    }
                    else if (!GMark.Is(mDSPVPEndMsgMark, 4) && GManData.mSeverTime.DotNETDateTime.Second == 57)
                    {
                        GMark.Is(ref mDSPVPEndMsgMark, 4, true);

                        tStr = TUITextManager.Self.GetUIText((int)eUIText.Text_DSPVP_Msg_End2);
                        tStr = string.Format(tStr, 60 - GManData.mSeverTime.DotNETDateTime.Second);
                    }
                    else if (!GMark.Is(mDSPVPEndMsgMark, 5) && GManData.mSeverTime.DotNETDateTime.Second == 58)
                    {
                        GMark.Is(ref mDSPVPEndMsgMark, 5, true);

                        tStr = TUITextManager.Self.GetUIText((int)eUIText.Text_DSPVP_Msg_End2);
                        tStr = string.Format(tStr, 60 - GManData.mSeverTime.DotNETDateTime.Second);
                    }
                    else if (!GMark.Is(mDSPVPEndMsgMark, 6) && GManData.mSeverTime.DotNETDateTime.Second == 59)
                    {
                        GMark.Is(ref mDSPVPEndMsgMark, 6, true);

                        tStr = TUITextManager.Self.GetUIText((int)eUIText.Text_DSPVP_Msg_End2);
                        tStr = string.Format(tStr, 60 - GManData.mSeverTime.DotNETDateTime.Second);
                    }
                }
                break;
            default:
                break;
        }

        // tStr is set only when a branch built a message this frame. The message is then posted to
        // the System chat channel and the DSPVP state is requested again.
        if (tStr != string.Empty)
        {
            TChatData _mTChatData = new TChatData(eChatChannel.System, string.Empty, tStr, string.Empty, 0, (ushort)0, (byte)0, (ushort)0);
            GMsgChat.Add_TChatData(_mTChatData);

            GMsgCommon.Send_GetPlayerData_Msg((ushort)CDataEventId.DSPVPIsOpen);
        }
    }
    #endregion
}
