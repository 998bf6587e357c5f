// Stand-in game server's arenas: the server clock (the time windows the client reads from it), the PVP ladder of
// this server and the cross-server one, their challenge counts, cooldowns and records, the world boss, and the siege
// prize boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class State
	{
		// The server's clock: the time it sends the client; a test may move it to a time window.
		public TimeSpan mClockShift;
		public DateTime Now { get { return DateTime.Now + mClockShift; } }

		// Cross-server PVP is open on this server (the flag of the system block and of the open query, kind 24).
		public bool mCrossServerPVPOpen = true;

		// Level gates, as the client's CSystem has them.
		public const int PVPLevel = 15, CrossServerPVPLevel = 30, CastleLevel = 10;
		// The PVP cooldown after a challenge, in minutes; the cross-server daily challenges; the rivals listed.
		public const byte PVPCDMinutes = 3;
		public const int CrossServerChallenges = 5;
		public const int RivalCount = 5;

		public class PVPRecord
		{
			public string mName;
			public byte mResult;
			public DateTime mTime;
		}

		public class Arena
		{
			// The cooldown after a won and after a lost challenge.
			public TimeSpan mWinCD, mLossCD;
			// The ladder: the players' ManIDs, first is rank 1.
			public readonly List<uint> mRankAy = new List<uint>();
			public readonly Dictionary<uint, DateTime> mCDEnd = new Dictionary<uint, DateTime>();
			public readonly Dictionary<uint, List<PVPRecord>> mRecords = new Dictionary<uint, List<PVPRecord>>();
			// Each player's rivals as last listed (the client challenges by list index).
			public readonly Dictionary<uint, List<uint>> mRivals = new Dictionary<uint, List<uint>>();

			// The player's rank (1 first); a player new to the ladder joins at its end.
			public int Rank(uint iManID)
			{
				int aIdx = mRankAy.IndexOf(iManID);
				if (aIdx < 0)
				{
					mRankAy.Add(iManID);
					aIdx = mRankAy.Count - 1;
				}
				return aIdx + 1;
			}

			// The rivals of a player: the ones ranked just above, and below when too few are above.
			public List<uint> Rivals(uint iManID)
			{
				int aIdx = Rank(iManID) - 1;
				List<uint> aAy = mRankAy.Take(aIdx).Reverse().Take(RivalCount).Reverse().ToList();
				aAy.AddRange(mRankAy.Skip(aIdx + 1).Take(RivalCount - aAy.Count));
				mRivals[iManID] = aAy;
				return aAy;
			}

			// The rank rule: a challenger who beats a rival ranked above takes the rival's place, and the rival
			// moves one down with everyone between them; any other result leaves the ladder as it is.
			public void Result(uint iChallenger, uint iRival, bool iWin)
			{
				int aMine = Rank(iChallenger) - 1, aTheirs = Rank(iRival) - 1;
				if (!iWin || aTheirs > aMine) return;
				mRankAy.RemoveAt(aMine);
				mRankAy.Insert(aTheirs, iChallenger);
			}

			public List<PVPRecord> Records(uint iManID)
			{
				List<PVPRecord> aAy;
				if (!mRecords.TryGetValue(iManID, out aAy)) mRecords[iManID] = aAy = new List<PVPRecord>();
				return aAy;
			}
		}

		public readonly Arena mPVP = new Arena { mWinCD = TimeSpan.FromMinutes(PVPCDMinutes), mLossCD = TimeSpan.FromMinutes(PVPCDMinutes) };
		// Cross-server: a win clears the cooldown, a loss starts 20 seconds (as the client counts them).
		public readonly Arena mCrossPVP = new Arena { mLossCD = TimeSpan.FromSeconds(20) };
		// PVP challenges used today by ManID.
		public readonly Dictionary<uint, byte> mPVPChallenges = new Dictionary<uint, byte>();

		// The daily PVP challenges by VIP level, as the client counts them.
		public static int PVPChallengeLimit(byte iVIP)
		{
			return iVIP == 0 ? 15 : iVIP < 3 ? 20 : 30;
		}

		// The team a player fights PVP with (PvPTeamIDX 1, 2 pick the second and third team).
		public static ushort[] PVPTeam(TBaseType iBase)
		{
			return iBase.PvPTeamIDX == 1 ? iBase.PvPTeam2 : iBase.PvPTeamIDX == 2 ? iBase.PvPTeam3 : iBase.PvPTeam;
		}

		public static IEnumerable<TSaveItem> TeamItems(TBaseType iBase, ushort[] iTeam)
		{
			return (iTeam ?? new ushort[0]).Where(i => i > 0 && i <= iBase.ItemAy.Length && iBase.ItemAy[i - 1].ID != 0).Select(i => iBase.ItemAy[i - 1]);
		}

		// A team's strength: the levels and bonuses of its soldiers.
		public static int TeamPower(TBaseType iBase)
		{
			return TeamItems(iBase, PVPTeam(iBase)).Sum(x => x.Lv + x.HpBonus + x.AtkBonus + x.RhpBonus);
		}

		public static TFMonsterData PVPLeader(Player iPlayer)
		{
			TSaveItem aItem = TeamItems(iPlayer.mBase, PVPTeam(iPlayer.mBase)).FirstOrDefault();
			return new TFMonsterData(aItem.ID, aItem.Lv, aItem.Mark, aItem.HpBonus, aItem.AtkBonus, aItem.RhpBonus, aItem.EMK, aItem.FWP, aItem.Mark2);
		}

		// A PVP team as fought: one place for each of its five slots, an empty slot without a soldier.
		public static TPushFightHum[] FightTeam(TBaseType iBase)
		{
			ushort[] aTeam = PVPTeam(iBase) ?? new ushort[0];
			return Enumerable.Range(0, RivalCount).Select(i => TeamItems(iBase, i < aTeam.Length ? new[] { aTeam[i] } : null).Select(x => new TPushFightHum { ID = x.ID, Lv = x.Lv, Mark = x.Mark, Mark2 = x.Mark2, EMK = x.EMK, FWP = x.FWP,
				HpBonus = x.HpBonus, AtkBonus = x.AtkBonus, RhpBonus = x.RhpBonus, EquipAy = new TPushFightEquip[3] }).DefaultIfEmpty(new TPushFightHum { EquipAy = new TPushFightEquip[3] }).First()).ToArray();
		}

		// A challenge of the rival at list index iIdx (or of rank iRank when iIdx < 0): 1 won, 2 lost, 3 cooldown,
		// 4 level too low, 5 no such rival. The challenger wins with the stronger team (a tie holds the rank).
		public byte Challenge(Arena iArena, Player iPlayer, int iLevel, uint iRank, int iIdx, out Player oRival)
		{
			oRival = null;
			uint aID = iPlayer.mBase.ManID;
			if (iPlayer.mBase.LV < iLevel) return 4;
			if (iArena == mPVP) CountPVPAward();
			DateTime aEnd;
			if (iArena.mCDEnd.TryGetValue(aID, out aEnd) && aEnd > Now) return 3;
			List<uint> aRivals;
			if (!iArena.mRivals.TryGetValue(aID, out aRivals)) aRivals = iArena.Rivals(aID);
			uint aRivalID = iIdx >= 0 ? (iIdx < aRivals.Count ? aRivals[iIdx] : 0) : aRivals.FirstOrDefault(r => iArena.Rank(r) == iRank);
			oRival = FindPlayer(aRivalID);
			if (oRival == null) return 5;
			bool aWin = TeamPower(iPlayer.mBase) > TeamPower(oRival.mBase);
			iArena.Result(aID, aRivalID, aWin);
			iArena.mCDEnd[aID] = Now + (aWin ? iArena.mWinCD : iArena.mLossCD);
			iArena.Records(aID).Add(new PVPRecord { mName = oRival.mName, mResult = (byte)(aWin ? 1 : 2), mTime = Now });
			iArena.Records(aRivalID).Add(new PVPRecord { mName = iPlayer.mName, mResult = (byte)(aWin ? 3 : 4), mTime = Now });
			iArena.Rivals(aID);
			return (byte)(aWin ? 1 : 2);
		}

		// The PVP rank award: the ladder is counted daily at 21:00 server time (a count not yet made is made at the
		// first look after it); each player counted may take the award of his rank's row until the next count.
		public DateTime mPVPAwardCounted;
		public readonly Dictionary<uint, int> mPVPAwardRanks = new Dictionary<uint, int>();
		public readonly HashSet<uint> mPVPAwardTaken = new HashSet<uint>();
		static Dictionary<int, TPVPRankAwardData> sPVPRankAwardAy;

		public static Dictionary<int, TPVPRankAwardData> PVPRankAwardAy
		{
			get { return sPVPRankAwardAy ??= ReadTable<TPVPRankAwardData>("Pad_SangoGemPVPRankAward.unity3d", "SangoGemPVPRankAward.xml", x => x.Rank); }
		}

		// The time of the last count.
		public DateTime CountPVPAward()
		{
			DateTime aCount = Now.Date.AddHours(21);
			if (aCount > Now) aCount = aCount.AddDays(-1);
			if (mPVPAwardCounted == aCount) return aCount;
			mPVPAwardCounted = aCount;
			mPVPAwardRanks.Clear();
			mPVPAwardTaken.Clear();
			for (int i = 0; i < mPVP.mRankAy.Count; i++) mPVPAwardRanks[mPVP.mRankAy[i]] = i + 1;
			return aCount;
		}

		// The award waiting for a player: the row of his counted rank, not taken yet.
		public bool PVPAward(uint iManID, out int oRank, out TPVPRankAwardData oRow)
		{
			CountPVPAward();
			oRow = default(TPVPRankAwardData);
			return mPVPAwardRanks.TryGetValue(iManID, out oRank) && !mPVPAwardTaken.Contains(iManID) && PVPRankAwardAy.TryGetValue(oRank, out oRow);
		}

		// Taking the award: 1 given (money, reputation, silver; every 10 tokens an edict), 2 already taken, 3 none.
		public byte TakePVPAward(Player iPlayer, out TPVPRankAwardData oRow)
		{
			int aRank;
			uint aID = iPlayer.mBase.ManID;
			if (!PVPAward(aID, out aRank, out oRow)) return mPVPAwardTaken.Contains(aID) ? (byte)2 : (byte)3;
			mPVPAwardTaken.Add(aID);
			iPlayer.mBase.Money += oRow.Money;
			iPlayer.mBase.Reputation += (uint)oRow.Reputation;
			iPlayer.mBase.SMoney += oRow.SMoney;
			int aBrand = iPlayer.mBase.GBrand + oRow.GBrand;
			iPlayer.mBase.Edicts += (ushort)(aBrand / 10);
			iPlayer.mBase.GBrand = (byte)(aBrand % 10);
			return 1;
		}

		// The world boss: hit points now and at full, level, and each player's damage today.
		public const ushort BossID = 1;
		public const int BossMaxHp = 100000;
		public const byte BossLV = 10;
		public int mBossHp = BossMaxHp;
		// Its skill on the board (1 blocks the attacks of its element, 2 those of its camp) and its defence.
		public const byte BossSkill = 1;
		public const int BossDefense = 10;
		public readonly Dictionary<uint, int> mBossDamage = new Dictionary<uint, int>();
		public readonly Dictionary<uint, DateTime> mBossCDEnd = new Dictionary<uint, DateTime>();
		// The boss as the enemy team of a fight on the board: the boss alone, at its level.
		public static TPushFightHum[] BossTeam()
		{
			TPushFightHum[] aTeam = new TPushFightHum[RivalCount];
			for (int i = 0; i < aTeam.Length; i++) aTeam[i].EquipAy = new TPushFightEquip[3];
			aTeam[0].ID = BossID;
			aTeam[0].Lv = BossLV;
			return aTeam;
		}

		// The world boss fights in server time, after the half hour the client shows its opening: 12:30-13:00 and
		// 20:30-21:00.
		public bool BossFightTime()
		{
			double aHour = Now.TimeOfDay.TotalHours;
			return aHour > 12.5 && aHour <= 13 || aHour > 20.5 && aHour <= 21;
		}

		// The boss day marks (DayMark bits Boss and Boss2): the world boss comes in the midday window on even days
		// of the year and in the evening window on odd ones; the other window keeps its timed event.
		public void MarkBossDay(Player iPlayer)
		{
			bool aMidday = Now.DayOfYear % 2 == 0;
			GMark.Is(ref iPlayer.mBase.DayMark, (int)LimitActivityMark.Boss, aMidday);
			GMark.Is(ref iPlayer.mBase.DayMark, (int)LimitActivityMark.Boss2, !aMidday);
		}

		// The world boss ranks: players by damage today.
		public List<KeyValuePair<uint, int>> BossRanks()
		{
			return mBossDamage.OrderByDescending(x => x.Value).ToList();
		}

		// The evaluate gift: once (KeepData.EverMark bit 3), when the online gifts are done.
		public const int EvaluateMoney = 5000;

		public int TakeEvaluateGift(Player iPlayer)
		{
			if (iPlayer.mBase.KeepData.LoginGiftMark != 0 || GMark.Is(iPlayer.mBase.KeepData.EverMark, 3)) return 0;
			GMark.Is(ref iPlayer.mBase.KeepData.EverMark, 3, true);
			iPlayer.mBase.Money += EvaluateMoney;
			return EvaluateMoney;
		}

		// The siege prize boxes: box n (1-10) opens when its mark bit is set and the siege has reached it (CBox of
		// the player's siege stage row); it gives the treasure coins of the boss (soldier) of the first stage with it.
		static Dictionary<int, TFilePushMapWarC> sPushWarAy;

		public static Dictionary<int, TFilePushMapWarC> PushWarAy
		{
			get { return sPushWarAy ??= ReadTable<TFilePushMapWarC>("Pad_SangoGemPushWar.unity3d", "SangoGemPushWar.xml", x => x.ID); }
		}

		public byte OpenPrizeBox(Player iPlayer, byte iBox, out int oMoney)
		{
			oMoney = 0;
			TFilePushMapWarC aRow;
			if (iBox < 1 || iBox > 10 || !PushWarAy.TryGetValue(iPlayer.mBase.NPID2, out aRow) || iBox > aRow.CBox) return 2;
			if (!GMark.Is(iPlayer.mBase.PushMapTBoxMark, iBox - 1)) return 3;
			TFilePushMapWarC aBoxRow = PushWarAy.Values.Where(x => x.CBox >= iBox).OrderBy(x => x.ID).FirstOrDefault();
			TFileMMonDataC aBoss = MMonAy.FirstOrDefault(m => m.MID == aBoxRow.Boss);
			oMoney = Math.Max(aBoss.BMN, aBoss.MN);
			GMark.Is(ref iPlayer.mBase.PushMapTBoxMark, iBox - 1, false);
			iPlayer.mBase.Money += oMoney;
			return 1;
		}

		static Dictionary<int, TFileDPushMapMonsterC> sPushMonAy;

		// The siege monsters.
		public static Dictionary<int, TFileDPushMapMonsterC> PushMonAy
		{
			get { return sPushMonAy ??= ReadTable<TFileDPushMapMonsterC>("Pad_SangoGemPushMapMonster.unity3d", "SangoGemPushMapMonster.xml", x => x.ID); }
		}

		// A siege stage's enemies: rounds of one to three siege monsters, the last one the stage's boss (the siege
		// monsters of its Boss) when there is one.
		public GMsgWar.TWarData RollSiege(TFilePushMapWarC iRow, int iRounds)
		{
			TFileDPushMapMonsterC[] aAllAy = PushMonAy.Values.ToArray(), aBossAy = aAllAy.Where(m => m.MID == iRow.Boss).ToArray();
			GMsgWar.TWarData aData = new GMsgWar.TWarData { DataAy = new GMsgWar.TWarRound[iRounds] };
			for (int r = 0; r < iRounds; r++)
			{
				TFileDPushMapMonsterC[] aAy = r == iRounds - 1 && aBossAy.Length > 0 ? aBossAy : aAllAy;
				int aCount = aAy.Length == 0 ? 0 : r == iRounds - 1 ? 1 : mRandom.Next(1, 4);
				aData.DataAy[r] = new GMsgWar.TWarRound { DataAy = Enumerable.Range(0, aCount).Select(i => new GMsgWar.TWarMon { ID = (ushort)aAy[mRandom.Next(aAy.Length)].ID }).ToArray() };
			}
			return aData;
		}

		// A siege battle's reward: the silver (BMN) of each enemy.
		public static TPMissonResult PaySiege(ref TBaseType ioBase, Battle iBattle)
		{
			TPMissonResult aReward = new TPMissonResult { WID = (ushort)iBattle.mWarID, MaterialAy = new byte[5], ITAy = new TMissonResultItem[10] };
			TFileDPushMapMonsterC aMon;
			foreach (GMsgWar.TWarRound aRound in iBattle.mData.DataAy)
				foreach (GMsgWar.TWarMon m in aRound.DataAy)
					if (PushMonAy.TryGetValue(m.ID, out aMon)) aReward.SMN += aMon.BMN;
			ioBase.SMoney += aReward.SMN;
			return aReward;
		}

		// A siege stage won: its box (CBox) is earned, it is the furthest stage won (NPID2) if beyond, and the next
		// stage in the table (ID order) is the player's; after the last one the siege stays there.
		public static void WinSiegeStage(ref TBaseType ioBase, int iStage)
		{
			TFilePushMapWarC aRow = PushWarAy[iStage];
			if (aRow.CBox >= 1 && aRow.CBox <= 10) GMark.Is(ref ioBase.PushMapTBoxMark, aRow.CBox - 1, true);
			if (iStage > ioBase.NPID2) ioBase.NPID2 = (ushort)iStage;
			ioBase.NPID = (ushort)PushWarAy.Keys.Where(k => k > iStage).DefaultIfEmpty(iStage).Min();
		}

		// A reset of the prize boxes (store kind 7 the first five, 8 the second): allowed resets by VIP level and
		// the price by resets used today, as the client lists them; -1 when none is left.
		static readonly byte[] sResetAllowance = { 1, 1, 2, 2, 3, 3, 4, 5, 10, 10, 10 };
		static readonly ushort[] sResetCost = { 0, 50, 80, 120, 170, 230, 230, 230, 230, 230 };

		public static int PrizeBoxResetPrice(TBaseType iBase)
		{
			if (iBase.RFCTN >= sResetAllowance[Math.Min(iBase.KeepData.VIP, (byte)10)]) return -1;
			return sResetCost[Math.Min(iBase.RFCTN, (byte)9)];
		}

		public static void ResetPrizeBoxes(ref TBaseType ioBase, byte iKind)
		{
			for (int i = 0; i < 5; i++) GMark.Is(ref ioBase.PushMapTBoxMark, (iKind - 7) * 5 + i, true);
			ioBase.RFCTN++;
		}
	}
}
