using UnityEngine;

/// <summary>
/// The cross-server PVP cooldown: after a challenge the next one waits mCDSecond seconds, counted
/// down by frame time while connected and shown on the cross-server screen.
/// </summary>
public class TCrossServerPVPTime
{
	public static float mCDSecond;

	public static bool mCDTimeIsZero;

	/// <summary>
	/// Free cross-server challenges a day.
	/// </summary>
	public const int cDayChallengeNum = 5;

	public TCrossServerPVPTime()
	{
		mCDSecond = 0f;
		mCDTimeIsZero = false;
	}

	public void Update()
	{
		if (!GSocketMsg.sIsConnect)
		{
			return;
		}
		if (mCDSecond > 0f)
		{
			mCDTimeIsZero = false;
			mCDSecond -= Time.deltaTime;
		}
		else
		{
			mCDSecond = 0f;
			mCDTimeIsZero = true;
		}
		if (TCrossServerPVPManager.Self != null && TCrossServerPVPManager.Self.mUI != null && TCrossServerPVPManager.Self.mUI.gameObject.activeSelf)
		{
			TCrossServerPVPManager.Self.mUI.SetCDTime(Mathf.CeilToInt(mCDSecond));
		}
	}

	/// <summary>
	/// Challenges left today: the free ones plus the bought ones (DSPVP.BCHN), less the ones made
	/// (DSPVP.CHN).
	/// </summary>
	public static int GetChallengeNum()
	{
		return cDayChallengeNum + GManData.mPlayer.DSPVP.BCHN - GManData.mPlayer.DSPVP.CHN;
	}
}
