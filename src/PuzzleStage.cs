using UnityEngine;
using System.Collections;

/// <summary>
/// The rounds of the battle being played and their enemies. A stage battle has one round per
/// entry of the war data the server sent (GMsgWar.mData; GMsgWar.mSiegeWarData for a castle
/// battle); each slot ID of a round is an enemy of the enemy table (TFileMMos), except in the last
/// round, whose ID may name a boss group (TFileDMMon). mRound counts the rounds played, LoadStage
/// puts the enemies of mRound on the field.
/// </summary>
public class PuzzleStage : MonoBehaviour
{
	/// <summary>
	/// One enemy slot of the local stage table: enemy ID, drop (0 none, 1 treasure box, 2 capture)
	/// and the treasure's money.
	/// </summary>
	public struct TStageMon
	{
		public int ID;
		public byte Drop;
		public int DID;
	}

	/// <summary>
	/// The stage as the client keeps it: DataAy[round][slot].
	/// </summary>
	public class TStageData
	{
		public TStageMon[][] DataAy = new TStageMon[0][];
	}

	public static PuzzleStage Self = null;

	/// <summary>
	/// Round being played, from 0.
	/// </summary>
	public int mRound;
	/// <summary>
	/// Number of rounds; the last one is the boss round.
	/// </summary>
	public int mStageLen;
	public TStageData mStage = new TStageData();
	/// <summary>
	/// Set when a big enemy stands in the round, which spreads the enemies wider.
	/// </summary>
	public bool mBigPosition;
	/// <summary>
	/// Formation of the PvP enemy leader and its level.
	/// </summary>
	public int mPvPFmt;
	public int mPvPFmtLv;

	void Awake()
	{
		Self = this;
	}

	void OnDestroy()
	{
		if (Self == this)
		{
			Self = null;
		}
	}

	#region stage
	/// <summary>
	/// Starts the battle at round 0 and takes the rounds from the war data.
	/// </summary>
	public void StageInit()
	{
		mRound = 0;
		mBigPosition = false;
		GMsgWar.TWarData aWar = MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE ? GMsgWar.mSiegeWarData : GMsgWar.mData;
		if (aWar == null || aWar.DataAy == null)
		{
			mStageLen = mStage.DataAy.Length;
			return;
		}

		// The local table mirrors the server's: mark bit 1 is a capture, bit 0 a treasure box.
		mStage = new TStageData();
		mStage.DataAy = new TStageMon[aWar.DataAy.Length][];
		for (int r = 0; r < aWar.DataAy.Length; r++)
		{
			GMsgWar.TWarMon[] aMonAy = aWar.DataAy[r].DataAy;
			mStage.DataAy[r] = new TStageMon[aMonAy.Length];
			for (int i = 0; i < aMonAy.Length; i++)
			{
				mStage.DataAy[r][i].ID = aMonAy[i].ID;
				mStage.DataAy[r][i].Drop = GMark.Is(aMonAy[i].MK, 1) ? (byte)2 : (GMark.Is(aMonAy[i].MK, 0) ? (byte)1 : (byte)0);
				if (TFileMMos.Self != null && TFileMMos.Self.mMMon.IsHave(aMonAy[i].ID))
				{
					mStage.DataAy[r][i].DID = TFileMMos.Self.mMMon.FindData(aMonAy[i].ID).BMN;
				}
			}
		}
		mStageLen = mStage.DataAy.Length;
	}

	/// <summary>
	/// True after the last round; otherwise the battle moves on to the next round.
	/// </summary>
	public bool IsFinish()
	{
		if (mRound + 1 >= mStageLen)
		{
			return true;
		}
		mRound++;
		return false;
	}

	bool IsBossRound(int iID)
	{
		return mRound == mStageLen - 1 && TFileDMMon.Self != null && TFileDMMon.Self.mDMMon.IsHave(iID);
	}

	/// <summary>
	/// Puts the enemies of the round on the field, then lets the round start. iOnFinish, when
	/// given, runs once they stand.
	/// </summary>
	public IEnumerator LoadStage(TOnEvent iOnFinish = null)
	{
		Puzzle aPuzzle = Puzzle.Self;
		if (mRound >= mStage.DataAy.Length)
		{
			yield break;
		}
		TStageMon[] aSlotAy = mStage.DataAy[mRound];
		aPuzzle.mEnemyNum = 0;
		mBigPosition = false;

		if (aSlotAy.Length > 0 && aSlotAy[0].ID != 0 && IsBossRound(aSlotAy[0].ID))
		{
			// A boss group: its monsters take the slots in order.
			TFileDMMonsterDataC aGroup = TFileDMMon.Self.mDMMon.FindData(aSlotAy[0].ID);
			for (int i = 0; i < aGroup.MDataAy.Length && i < aPuzzle.mEnemy.Length; i++)
			{
				if (aGroup.MDataAy[i].MID == 0)
				{
					continue;
				}
				CheckBig(aGroup.MDataAy[i].MID);
				aPuzzle.mEnemyNum++;
				yield return StartCoroutine(aPuzzle.mEnemy[i].SetNPCID(aGroup.MDataAy[i]));
			}
		}
		else
		{
			for (int i = 0; i < aSlotAy.Length && i < aPuzzle.mEnemy.Length; i++)
			{
				if (aSlotAy[i].ID == 0 || !TFileMMos.Self.mMMon.IsHave(aSlotAy[i].ID))
				{
					continue;
				}
				TFileMMonDataC aData = TFileMMos.Self.mMMon.FindData(aSlotAy[i].ID);
				CheckBig(aData.MID);
				aPuzzle.mEnemyNum++;
				// Stage enemies fight at their table strength (100%).
				yield return StartCoroutine(aPuzzle.mEnemy[i].SetNPCID(aData, 100));
			}
		}

		for (int i = 0; i < aPuzzle.mEnemy.Length; i++)
		{
			aPuzzle.mEnemy[i].UpdatePos();
		}

		if (iOnFinish != null)
		{
			iOnFinish();
		}
		aPuzzle.mState = Puzzle.eState.RoundInit;
	}

	/// <summary>
	/// Large bodies ("L..") need the wide layout.
	/// </summary>
	void CheckBig(int iMonsterID)
	{
		string aBody = TFileMonster.Self.mMonster.FindData(iMonsterID).BDT;
		if (!string.IsNullOrEmpty(aBody) && aBody.StartsWith("L"))
		{
			mBigPosition = true;
		}
	}

	/// <summary>
	/// Loads the avatars and weapons of every round ahead, so rounds start without waiting.
	/// </summary>
	public IEnumerator PreLoadStageWhenConnect()
	{
		GMsgWar.TWarData aWar = GMsgWar.mData;
		if (aWar == null || aWar.DataAy == null)
		{
			yield break;
		}
		for (int r = 0; r < aWar.DataAy.Length; r++)
		{
			GMsgWar.TWarMon[] aMonAy = aWar.DataAy[r].DataAy;
			for (int i = 0; i < aMonAy.Length; i++)
			{
				if (aMonAy[i].ID == 0)
				{
					continue;
				}
				if (TFileMMos.Self.mMMon.IsHave(aMonAy[i].ID))
				{
					TFileMMonDataC aData = TFileMMos.Self.mMMon.FindData(aMonAy[i].ID);
					yield return StartCoroutine(SangoAvatar.PreLoadNpcID(aData.MID));
					yield return StartCoroutine(SangoAvatar.PreLoadWeapon(aData.WID));
				}
				else if (TFileDMMon.Self.mDMMon.IsHave(aMonAy[i].ID))
				{
					TFileDMMonsterDataC aGroup = TFileDMMon.Self.mDMMon.FindData(aMonAy[i].ID);
					for (int k = 0; k < aGroup.MDataAy.Length; k++)
					{
						yield return StartCoroutine(SangoAvatar.PreLoadNpcID(aGroup.MDataAy[k].MID));
						yield return StartCoroutine(SangoAvatar.PreLoadWeapon(aGroup.MDataAy[k].WID));
					}
				}
			}
		}
	}

	/// <summary>
	/// How far an enemy steps towards the player before it attacks (less for the wide layout).
	/// </summary>
	public float GetWalkForward()
	{
		return mBigPosition ? -0.2f : -0.4f;
	}
	#endregion

	#region castle battle
	/// <summary>
	/// Puts the castle enemies of the round on the field (castle monster table), and picks their
	/// leader: the middle of the filled slots.
	/// </summary>
	public void LoadPvPStage()
	{
		GMsgWar.TWarData aWar = GMsgWar.mSiegeWarData;
		if (aWar == null || aWar.DataAy == null)
		{
			return;
		}
		mStageLen = aWar.DataAy.Length;
		if (mRound >= mStageLen)
		{
			return;
		}
		Puzzle aPuzzle = Puzzle.Self;
		GMsgWar.TWarMon[] aMonAy = aWar.DataAy[mRound].DataAy;
		aPuzzle.mEnemyNum = 0;
		for (int i = 0; i < aPuzzle.mEnemy.Length; i++)
		{
			if (i >= aMonAy.Length || aMonAy[i].ID == 0 || !TPushMapMonster.Self.mData.IsHave(aMonAy[i].ID))
			{
				aPuzzle.mEnemy[i].gameObject.SetActive(false);
				continue;
			}
			aPuzzle.mEnemyNum++;
			StartCoroutine(aPuzzle.mEnemy[i].SetNPCID(TPushMapMonster.Self.mData.FindData(aMonAy[i].ID)));
		}
		aPuzzle.mPvPEnemyLeaderIdx = GetLeaderIdx(aPuzzle.mEnemyNum);
	}

	/// <summary>
	/// The room of a castle round comes from its leader's formation (monster FMTConst + FMT),
	/// as for PvP rooms.
	/// </summary>
	public string GetSiegePvERoom()
	{
		GMsgWar.TWarData aWar = GMsgWar.mSiegeWarData;
		if (aWar == null || aWar.DataAy == null || mRound >= aWar.DataAy.Length)
		{
			return PuzzleConst.DefRoomName;
		}
		GMsgWar.TWarMon[] aMonAy = aWar.DataAy[mRound].DataAy;
		int aCount = 0;
		for (int i = 0; i < aMonAy.Length; i++)
		{
			if (aMonAy[i].ID != 0)
			{
				aCount++;
			}
		}
		int aLeader = GetLeaderIdx(aCount);
		if (aLeader >= aMonAy.Length || !TPushMapMonster.Self.mData.IsHave(aMonAy[aLeader].ID))
		{
			return PuzzleConst.DefRoomName;
		}
		TFileMonsterDataC aLeaderData = TFileMonster.Self.mMonster.FindData(TPushMapMonster.Self.mData.FindData(aMonAy[aLeader].ID).MID);
		mPvPFmt = aLeaderData.FMT;
		TFileMonsterDataC aRoomData = TFileMonster.Self.mMonster.FindData(PuzzleConst.FMTConst + aLeaderData.FMT);
		return string.IsNullOrEmpty(aRoomData.BDT) ? PuzzleConst.DefRoomName : aRoomData.BDT;
	}

	/// <summary>
	/// The middle slot, rounding up: 5 enemies give slot 2, 4 give slot 1.
	/// </summary>
	static int GetLeaderIdx(int iCount)
	{
		if (iCount == 0)
		{
			return 0;
		}
		int aIdx = Mathf.FloorToInt(iCount / 2f + 0.5f);
		return aIdx > 0 ? aIdx - 1 : 0;
	}
	#endregion
}
