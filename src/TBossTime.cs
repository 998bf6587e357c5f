/// <summary>
/// Works out the world-boss phase from server time on each Update and pushes countdown text to the
/// boss UI. Normally the open stage runs from 12:00 to 12:30 and 20:00 to 20:30, followed by a
/// fight stage to 13:00 or 21:00. In test mode every hour splits at minute 30 instead. While the
/// open stage runs, Chk_WBMsg posts one-time chat warnings for minutes 27 to 30, tracked through
/// mBossMsgMark. All state is static, so every instance shares it and the constructor resets most
/// of it.
/// </summary>
public class TBossTime
{
	public static float mBossCDSecond;
	public static bool mCDTimeIsZero;
	private System.DateTime aDateTime;
	public static float mServerHour;
	public static eBossMode mBossMode;
	public static byte mBossMsgMark;

	public TBossTime()
	{
		TBossTime.mBossCDSecond = 0f;
		TBossTime.mCDTimeIsZero = false;
		TBossTime.mServerHour = 0f;
		TBossTime.mBossMode = eBossMode.end;
	}

	public void Update()
	{
		// A year of 1, which a default DateTime holds, means no usable server time yet, so nothing
		// is updated.
		if (GManData.mSeverTime.DotNETDateTime.Year == 1)
		{
			return;
		}
		// Hour as a fraction: 12:15:36 gives 12 + 15/60 + 36/3600 ≈ 12.26, which falls in the
		// first open-stage window.
		TBossTime.mServerHour = (float)GManData.mSeverTime.DotNETDateTime.Hour + (float)GManData.mSeverTime.DotNETDateTime.Minute / 60f + (float)GManData.mSeverTime.DotNETDateTime.Second / 3600f;
		// In test mode, minutes 0 to 29 are the open stage and 30 to 59 the fight. Minute 30 still
		// calls Chk_WBMsg so its start message is posted, and later minutes clear the marks for
		// the next hour.
		if (DefineCenter.sWorldBossTest)
		{
			if (GManData.mSeverTime.DotNETDateTime.Minute < 30)
			{
				TBossTime.mBossMode = eBossMode.OpenStage;
				this.SetActFinishTime(GManData.mSeverTime.DotNETDateTime.Hour, 30);
				this.Chk_WBMsg();
			}
			else
			{
				if (GManData.mSeverTime.DotNETDateTime.Minute == 30)
				{
					this.Chk_WBMsg();
				}
				else
				{
					TBossTime.mBossMsgMark = 0;
				}
				TBossTime.mBossMode = eBossMode.StartFight;
				this.SetActFinishTime(GManData.mSeverTime.DotNETDateTime.Hour + 1, 0);
			}
		}
		else if (TBossTime.mServerHour >= 12f && TBossTime.mServerHour <= 12.5f)
		{
			// Bounds overlap at 12.5; because this branch is tested first, exactly 12:30:00 still
			// counts as the open stage.
			TBossTime.mBossMode = eBossMode.OpenStage;
			this.SetActFinishTime(12, 30);
			this.Chk_WBMsg();
		}
		else if (TBossTime.mServerHour > 12.5f && TBossTime.mServerHour <= 13f)
		{
			TBossTime.mBossMode = eBossMode.StartFight;
			this.SetActFinishTime(13, 0);
		}
		else if (TBossTime.mServerHour >= 20f && TBossTime.mServerHour <= 20.5f)
		{
			TBossTime.mBossMode = eBossMode.OpenStage;
			this.SetActFinishTime(20, 30);
			this.Chk_WBMsg();
		}
		else if (TBossTime.mServerHour > 20.5f && TBossTime.mServerHour <= 21f)
		{
			TBossTime.mBossMode = eBossMode.StartFight;
			this.SetActFinishTime(21, 0);
		}
		else
		{
			TBossTime.mBossMode = eBossMode.end;
			TBossTime.mBossMsgMark = 0;
		}
		// Once the cooldown drops below zero, only the flag is set and the countdown text stops
		// updating.
		if (TBossTime.mBossCDSecond < 0f)
		{
			TBossTime.mCDTimeIsZero = true;
			return;
		}
		TBossTime.mBossCDSecond -= UnityEngine.Time.deltaTime;
		// Adds the whole seconds left to today's midnight to format them: 3725.4 seconds becomes
		// 3725 and shows as 01:02:05.
		this.aDateTime = new System.DateTime(GManData.mSeverTime.DotNETDateTime.Year, GManData.mSeverTime.DotNETDateTime.Month, GManData.mSeverTime.DotNETDateTime.Day).AddSeconds((double)((int)TBossTime.mBossCDSecond));
		string text = this.aDateTime.ToString("HH:mm:ss");
		if (TBossManager.Self != null && TBossManager.Self.mUI != null)
		{
			TBossManager.Self.mUI.SetBossCDTime(text);
		}
	}

	/// <summary>
	/// Builds today's midnight plus the given hour and minute, subtracts the current server time,
	/// and rebuilds a DateTime from the span's parts so it prints as HH:mm:ss. At 12:15:36 with a
	/// target of 12:30, the text is 00:14:24.
	/// </summary>
	private void SetActFinishTime(int iHour, int iMinute)
	{
		this.aDateTime = new System.DateTime(GManData.mSeverTime.DotNETDateTime.Year, GManData.mSeverTime.DotNETDateTime.Month, GManData.mSeverTime.DotNETDateTime.Day).AddHours((double)iHour).AddMinutes((double)iMinute);
		System.TimeSpan span = this.aDateTime.Subtract(GManData.mSeverTime.DotNETDateTime);
		this.aDateTime = new System.DateTime(this.aDateTime.Year, this.aDateTime.Month, this.aDateTime.Day, span.Hours, span.Minutes, span.Seconds);
		string text = this.aDateTime.ToString("HH:mm:ss");
		if (TBossManager.Self != null && TBossManager.Self.mUI != null)
		{
			TBossManager.Self.mUI.SetActivityTime(text);
		}
	}

	private void Chk_WBMsg()
	{
		string msg = string.Empty;
		switch (GManData.mSeverTime.DotNETDateTime.Minute)
		{
		// Minutes 27 and 28 send one player-data request (argument 4), guarded by mark 1.
		case 27:
		case 28:
			if (!GMark.Is((int)TBossTime.mBossMsgMark, 1))
			{
				GMark.Is(ref TBossTime.mBossMsgMark, 1, true);
				GMsgCommon.Send_GetPlayerData_Msg(4);
			}
			break;
		case 29:
			if (!GMark.Is((int)TBossTime.mBossMsgMark, 2))
			{
				GMark.Is(ref TBossTime.mBossMsgMark, 2, true);
				msg = TUITextManager.Self.GetUIText(220107);
				msg = string.Format(msg, 1);
			}
			// Second 40 and second 50 each fit two ranges; the else-if chain lets only one mark
			// fire per call. If minute 29 is first seen at second 35, marks 2 and 3 are set
			// together, but only the countdown text (60 - 35 = 25) is posted.
			if (!GMark.Is((int)TBossTime.mBossMsgMark, 3) && GManData.mSeverTime.DotNETDateTime.Second >= 30 && GManData.mSeverTime.DotNETDateTime.Second <= 40)
			{
				GMark.Is(ref TBossTime.mBossMsgMark, 3, true);
				msg = TUITextManager.Self.GetUIText(220108);
				msg = string.Format(msg, 60 - GManData.mSeverTime.DotNETDateTime.Second);
			}
			else if (!GMark.Is((int)TBossTime.mBossMsgMark, 4) && GManData.mSeverTime.DotNETDateTime.Second >= 40 && GManData.mSeverTime.DotNETDateTime.Second <= 50)
			{
				GMark.Is(ref TBossTime.mBossMsgMark, 4, true);
				msg = TUITextManager.Self.GetUIText(220108);
				msg = string.Format(msg, 60 - GManData.mSeverTime.DotNETDateTime.Second);
			}
			else if (!GMark.Is((int)TBossTime.mBossMsgMark, 5) && GManData.mSeverTime.DotNETDateTime.Second >= 50 && GManData.mSeverTime.DotNETDateTime.Second <= 59)
			{
				GMark.Is(ref TBossTime.mBossMsgMark, 5, true);
				msg = TUITextManager.Self.GetUIText(220108);
				msg = string.Format(msg, 60 - GManData.mSeverTime.DotNETDateTime.Second);
			}
			if (msg != string.Empty)
			{
				TChatData chatData = new TChatData(eChatChannel.System, string.Empty, msg, string.Empty, 0u, 0, 0, 0);
				GMsgChat.Add_TChatData(chatData);
				GMsgCommon.Send_GetPlayerData_Msg(4);
			}
			break;
		// Posts the start message three times, once per window, under mark 6.
		case 30:
			if (!GMark.Is((int)TBossTime.mBossMsgMark, 6))
			{
				GMark.Is(ref TBossTime.mBossMsgMark, 6, true);
				msg = TUITextManager.Self.GetUIText(220109);
				TChatData chatData2 = new TChatData(eChatChannel.System, string.Empty, msg, string.Empty, 0u, 0, 0, 0);
				for (int i = 0; i < 3; i++)
				{
					GMsgChat.Add_TChatData(chatData2);
				}
			}
			break;
		}
	}
}
