using System;
using UnityEngine;

/// <summary>
/// The energy clock: below full, one energy point comes back every cEnergySecond seconds.
/// mNowShowTime is the time left to the next point, shown on the lobby bar; the game system calls
/// Update every frame.
/// </summary>
public class TEngeryTime
{
	/// <summary>
	/// Seconds one energy point takes to come back.
	/// </summary>
	public const int cEnergySecond = 300;

	public TimeSpan mNowShowTime;

	double mSecond;
	int mLastShowSecond = -1;

	public TEngeryTime()
	{
		mSecond = cEnergySecond;
		mNowShowTime = TimeSpan.FromSeconds(mSecond);
	}

	public void Update()
	{
		// Only a logged-in player has energy.
		if (GManData.mPlayer.ManID == 0 || !GSocketMsg.sIsConnect)
		{
			return;
		}
		if (GManData.mPlayer.Energy >= GManData.mPlayer.MaxEnergy)
		{
			mSecond = cEnergySecond;
		}
		else
		{
			mSecond -= Time.deltaTime;
			if (mSecond <= 0)
			{
				GManData.mPlayer.Energy++;
				mSecond += cEnergySecond;
			}
		}
		mNowShowTime = TimeSpan.FromSeconds(Math.Ceiling(mSecond));
		// The lobby bar is redrawn once per shown second.
		if ((int)mNowShowTime.TotalSeconds != mLastShowSecond)
		{
			mLastShowSecond = (int)mNowShowTime.TotalSeconds;
			if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null && TMainUIManger.Self.mUI.gameObject.activeSelf)
			{
				TMainUIManger.Self.mUI.PlayerDataInit();
			}
		}
	}
}
