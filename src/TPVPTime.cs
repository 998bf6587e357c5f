/*
 * Runs per-frame countdowns for the PVP award time and the challenge cooldown, kept in static
 * fields. It pushes both values to the PVP screen and the main screen when those screens are
 * active. Update does nothing while GSocketMsg.sIsConnect is false. GetChallengeNum derives the
 * remaining challenges from the VIP level.
 */
using System;
using UnityEngine;

public class TPVPTime
{
	public static float mCDSecond;

	public static DateTime mPVPAwardTime;

	public static bool bNextAwardTimeZero;

	public static double mAwardSec;

	public static bool mCDTimeIsZero;

	public TPVPTime()
	{
		TPVPTime.bNextAwardTimeZero = false;
		TPVPTime.mCDTimeIsZero = false;
	}

	public void Init(int iSec)
	{
	}

	public void Update()
	{
		if (GSocketMsg.sIsConnect)
		{
			// Award seconds are recomputed each frame from server time. Once the award time is
			// reached they are clamped to 0 and the flag is set.
			TPVPTime.mAwardSec = (TPVPTime.mPVPAwardTime - GManData.mSeverTime.DotNETDateTime).TotalSeconds;
			if (TPVPTime.mAwardSec > 0.0)
			{
				TPVPTime.bNextAwardTimeZero = false;
				TPVPTime.mAwardSec -= (double)Time.deltaTime;
			}
			else
			{
				TPVPTime.bNextAwardTimeZero = true;
				TPVPTime.mAwardSec = 0.0;
			}
			this.SetPVPAwardTime(TPVPTime.mAwardSec);
			if (TPVPTime.mCDSecond > 0f)
			{
				TPVPTime.mCDTimeIsZero = false;
				TPVPTime.mCDSecond -= Time.deltaTime;
			}
			else if (TPVPTime.mCDSecond <= 0f)
			{
				TPVPTime.mCDSecond = 0f;
				TPVPTime.mCDTimeIsZero = true;
			}
			this.SetPVPCDTime(TPVPTime.mCDSecond);
		}
	}

	private void SetPVPAwardTime(double iAwardSec)
	{
		if (TPVPManager.Self != null && TPVPManager.Self.mUI != null && TPVPManager.Self.mUI.gameObject.activeSelf && TPVPManager.Self.mUI.mChallengeCDTime != null)
		{
			TPVPManager.Self.mUI.SetAwardTime(iAwardSec);
		}
	}

	private void SetPVPCDTime(float iCDSecond)
	{
		// Both parts are truncated to byte: 125.7 s gives 5 from the remainder and 2 from the
		// quotient, and these are passed on as (2, 5).
		byte iMin = (byte)(iCDSecond % 60f);
		byte iSecond = (byte)(iCDSecond / 60f);
		if (TPVPManager.Self != null && TPVPManager.Self.mUI != null && TPVPManager.Self.mUI.gameObject.activeSelf && TPVPManager.Self.mUI.mChallengeCDTime != null)
		{
			TPVPManager.Self.mUI.SetCDTime(iSecond, iMin);
		}
		if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null && TMainUIManger.Self.mUI.gameObject.activeSelf && TMainUIManger.Self.mUI.mPVPBtnEvent.gameObject.activeSelf)
		{
			TMainUIManger.Self.mUI.SetPVPCDTime(iSecond, iMin);
		}
	}

	public static int GetChallengeNum()
	{
		// Cap is 15 at VIP 0, 20 at VIP 1 or 2, and 30 for any other VIP value; e.g. VIP 2 with 4
		// used gives 16.
		if (GManData.mPlayer.KeepData.VIP == 0)
		{
			return 15 - GManData.mChallengeNum;
		}
		if (GManData.mPlayer.KeepData.VIP > 0 && GManData.mPlayer.KeepData.VIP < 3)
		{
			return 20 - GManData.mChallengeNum;
		}
		return 30 - GManData.mChallengeNum;
	}
}
