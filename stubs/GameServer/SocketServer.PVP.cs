// Stand-in game server: the arenas (main 13: PVP 13/1, world boss 13/4, cross-server PVP 13/5), the practice
// battle with another player (11/12), the siege entry (5/3) and win, the siege prize boxes (6/5), the PVP rank award
// (8/3) and the evaluate gift (8/5).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class SocketServer
	{
		partial void RegisterPVP()
		{
			On(13, 1, PVP);
			On(11, 12, SimulatePVP);
			On(13, 5, CrossServerPVP);
			On(13, 4, WorldBoss);
			On(5, 3, IntoSiegeWar);
			On(6, 5, GetPrizeBox);
			On(8, 3, PVPBonus);
		}

		// The teams of a PVP battle (5/6): byte outcome (1 win, 2 loss); json own team; json enemy team.
		static Packet FightTeams(State.Player iPlayer, State.Player iRival, byte iResult)
		{
			return new Packet(5, 6).Put(iResult).PutJson(State.FightTeam(iPlayer.mBase)).PutJson(State.FightTeam(iRival.mBase));
		}

		// 13/1: byte kind. 1 challenge (dword rank), 2 own data (byte open UI; with it the records and rivals),
		// 3 own data, 4 replay a record (byte index from the newest, 1 the newest), 5 the rivals (dword rank).
		void PVP(Session iSession, Packet iPacket)
		{
			State.Player aPlayer = iSession.mPlayer;
			if (aPlayer == null) return;
			uint aID = aPlayer.mBase.ManID;
			byte aKind = iPacket.Byte();
			switch (aKind)
			{
			case 1:
				uint aRank = iPacket.DWord();
				byte aUsed;
				mState.mPVPChallenges.TryGetValue(aID, out aUsed);
				// Without challenges left (the client counts them too) it is refused as without a rival.
				State.Player aRival = null;
				byte aResult = aUsed >= State.PVPChallengeLimit(aPlayer.mBase.KeepData.VIP) + aPlayer.mBase.BPVPCHNum ? (byte)5
					: mState.Challenge(mState.mPVP, aPlayer, State.PVPLevel, aRank, -1, out aRival);
				if (aResult <= 2)
				{
					mState.mPVPChallenges[aID] = (byte)(aUsed + 1);
					if (aResult == 1)
					{
						aPlayer.mBase.Reputation += 10;
						aPlayer.mBase.SMoney += 10;
					}
					iSession.Send(FightTeams(aPlayer, aRival, aResult));
				}
				iSession.Send(new Packet(13, 1).Put((byte)1).Put(aResult).Put(aResult <= 2 ? State.PVPCDMinutes : (byte)0));
				break;
			case 2:
			case 3:
				bool aOpen = aKind == 2 && iPacket.Byte() == 1;
				SendPVPData(iSession, aPlayer);
				if (!aOpen) break;
				foreach (State.PVPRecord aRec in mState.mPVP.Records(aID))
					iSession.Send(new Packet(13, 1).Put((byte)3).Put(aRec.mName).Put(aRec.mResult).PutJson(new TDateTime(aRec.mTime)));
				SendPVPRivals(iSession, aPlayer);
				break;
			case 4:
				// The record's outcome for this player: 1 won, 2 lost, 3 the challenger won, 4 the challenger lost.
				byte aIdx = iPacket.Byte();
				List<State.PVPRecord> aRecords = mState.mPVP.Records(aID);
				State.PVPRecord aRecord = aIdx >= 1 && aIdx <= aRecords.Count ? aRecords[aRecords.Count - aIdx] : null;
				State.Player aOther = aRecord == null ? null : mState.mPlayers.FirstOrDefault(p => p.mName == aRecord.mName);
				if (aOther == null)
				{
					iSession.Send(new Packet(13, 1).Put((byte)1).Put((byte)5).Put((byte)0));
					break;
				}
				iSession.Send(FightTeams(aPlayer, aOther, (byte)(aRecord.mResult == 1 || aRecord.mResult == 4 ? 1 : 2)));
				break;
			case 5:
				iPacket.DWord();
				SendPVPRivals(iSession, aPlayer);
				break;
			}
		}

		// 13/1 kind 2: byte challenges used; byte cooldown minutes; dword award time; dword award deadline; byte award
		// rank; byte active rank; int award hours. The award is counted at 21:00 server time; one waiting may be taken
		// until the next count (the deadline), else the deadline is 0.
		void SendPVPData(Session iSession, State.Player iPlayer)
		{
			uint aID = iPlayer.mBase.ManID;
			byte aUsed;
			mState.mPVPChallenges.TryGetValue(aID, out aUsed);
			DateTime aEnd;
			int aCD = mState.mPVP.mCDEnd.TryGetValue(aID, out aEnd) ? (int)Math.Ceiling(Math.Max(0, (aEnd - mState.Now).TotalMinutes)) : 0;
			DateTime aAward = mState.Now.Date.AddHours(21);
			if (aAward <= mState.Now) aAward = aAward.AddDays(1);
			int aAwardRank;
			TPVPRankAwardData aRow;
			uint aDeadline = mState.PVPAward(aID, out aAwardRank, out aRow) ? (uint)new DateTimeOffset(aAward).ToUnixTimeSeconds() : 0u;
			int aRank = mState.mPVP.Rank(aID);
			iSession.Send(new Packet(13, 1).Put((byte)2).Put(aUsed).Put((byte)aCD).Put((uint)new DateTimeOffset(aAward).ToUnixTimeSeconds()).Put(aDeadline)
				.Put((byte)Math.Min(aRank, 255)).Put((byte)Math.Min(aRank, 255)).Put(0));
		}

		// 13/1 kind 4: dword own rank; 5 x (dword rank; word level; str name; json leader); int active rank; 5 x dword
		// ManID. Empty rows have no name.
		void SendPVPRivals(Session iSession, State.Player iPlayer)
		{
			uint aID = iPlayer.mBase.ManID;
			int aRank = mState.mPVP.Rank(aID);
			List<State.Player> aRivals = mState.mPVP.Rivals(aID).Select(mState.FindPlayer).ToList();
			Packet aAnswer = new Packet(13, 1).Put((byte)4).Put((uint)aRank);
			for (int i = 0; i < State.RivalCount; i++)
			{
				State.Player p = i < aRivals.Count ? aRivals[i] : null;
				if (p == null) aAnswer.Put(0u).Put((ushort)0).Put("").PutJson(new TFMonsterData(0, 0));
				else aAnswer.Put((uint)mState.mPVP.Rank(p.mBase.ManID)).Put(p.mBase.LV).Put(p.mName).PutJson(State.PVPLeader(p));
			}
			aAnswer.Put(aRank);
			for (int i = 0; i < State.RivalCount; i++) aAnswer.Put(i < aRivals.Count ? aRivals[i].mBase.ManID : 0u);
			iSession.Send(aAnswer);
		}

		// 11/12: dword ManID. A practice battle with another player: the teams (5/6), outcome by team strength;
		// the ladder does not change. Without that player, the PVP result "no rival" (13/1 kind 1, 5).
		void SimulatePVP(Session iSession, Packet iPacket)
		{
			State.Player aPlayer = iSession.mPlayer;
			State.Player aRival = mState.FindPlayer(iPacket.DWord());
			if (aPlayer == null) return;
			if (aRival == null || aRival == aPlayer)
			{
				iSession.Send(new Packet(13, 1).Put((byte)1).Put((byte)5).Put((byte)0));
				return;
			}
			iSession.Send(FightTeams(aPlayer, aRival, (byte)(State.TeamPower(aPlayer.mBase) > State.TeamPower(aRival.mBase) ? 1 : 2)));
		}

		// 8/3: the PVP rank award of the last count. byte result (1 given, 2 already taken, 3 none); [1: int money;
		// int reputation; int tokens; int silver].
		void PVPBonus(Session iSession, Packet iPacket)
		{
			if (iSession.mPlayer == null) return;
			TPVPRankAwardData aRow;
			byte aResult = mState.TakePVPAward(iSession.mPlayer, out aRow);
			Packet aAnswer = new Packet(8, 3).Put(aResult);
			if (aResult == 1) aAnswer.Put(aRow.Money).Put(aRow.Reputation).Put(aRow.GBrand).Put(aRow.SMoney);
			iSession.Send(aAnswer);
		}

		// The cross-server PVP window in server time: 21:20 to 21:34 the fights, from 21:05 the ranks.
		bool CrossServerWindow(int iFromMinute)
		{
			DateTime aNow = mState.Now;
			return aNow.Hour == 21 && aNow.Minute >= iFromMinute && aNow.Minute < 35;
		}

		// The day's cross-server rule (101-109).
		byte CrossServerRule()
		{
			return (byte)(101 + mState.Now.DayOfYear % 9);
		}

		// 13/5: byte kind. 2 own data (byte open UI; with it the records and rivals), 3 own data, 5 own rank and
		// rule, 6 challenge rival (byte 1-5), 7 the screen closed. Refusals (kind 1): 6 outside the window,
		// 8 level too low, 9 no PVP team, 11 closed, 3 cooldown, 5 no rival, 10 no challenges left today.
		void CrossServerPVP(Session iSession, Packet iPacket)
		{
			State.Player aPlayer = iSession.mPlayer;
			if (aPlayer == null) return;
			TBaseType aBase = aPlayer.mBase;
			uint aID = aBase.ManID;
			byte aKind = iPacket.Byte();
			byte aRefusal = !mState.mCrossServerPVPOpen ? (byte)11 : aBase.LV < State.CrossServerPVPLevel ? (byte)8
				: aBase.PvPTeamIDX == 0 ? (byte)9 : !CrossServerWindow(5) ? (byte)6 : (byte)0;
			if (aKind == 7) return;
			if (aRefusal != 0)
			{
				iSession.Send(new Packet(13, 5).Put((byte)1).Put(aRefusal));
				return;
			}
			switch (aKind)
			{
			case 2:
			case 3:
				bool aOpen = aKind == 2 && iPacket.Byte() == 1;
				iSession.Send(new Packet(13, 5).Put((byte)2).Put(aBase.DSPVP.CHN));
				if (!aOpen) break;
				foreach (State.PVPRecord aRec in mState.mCrossPVP.Records(aID))
					iSession.Send(new Packet(13, 5).Put((byte)3).Put(aRec.mName).Put(aRec.mResult).PutJson(new TDateTime(aRec.mTime)));
				SendCrossRivals(iSession, aPlayer);
				break;
			case 5:
				aPlayer.mBase.DSPVP.PVPOrder = (uint)mState.mCrossPVP.Rank(aID);
				iSession.Send(new Packet(13, 5).Put((byte)5).Put(aPlayer.mBase.DSPVP.PVPOrder).Put(CrossServerRule()).Put(0));
				break;
			case 6:
				byte aIdx = iPacket.Byte();
				State.Player aRival = null;
				byte aResult = !CrossServerWindow(20) ? (byte)6 : aBase.DSPVP.CHN >= State.CrossServerChallenges + aBase.DSPVP.BCHN ? (byte)10 : mState.Challenge(mState.mCrossPVP, aPlayer, State.CrossServerPVPLevel, 0, aIdx - 1, out aRival);
				if (aResult <= 2)
				{
					aPlayer.mBase.DSPVP.CHN++;
					aPlayer.mBase.DSPVP.PVPOrder = (uint)mState.mCrossPVP.Rank(aID);
					aRival.mBase.DSPVP.PVPOrder = (uint)mState.mCrossPVP.Rank(aRival.mBase.ManID);
					iSession.Send(FightTeams(aPlayer, aRival, aResult));
				}
				iSession.Send(new Packet(13, 5).Put((byte)1).Put(aResult));
				break;
			}
		}

		// 13/5 kind 4: dword own rank; byte rule; 5 x (dword rank; word level; byte server; word x3 combos; str name;
		// json leader).
		void SendCrossRivals(Session iSession, State.Player iPlayer)
		{
			uint aID = iPlayer.mBase.ManID;
			List<State.Player> aRivals = mState.mCrossPVP.Rivals(aID).Select(mState.FindPlayer).ToList();
			Packet aAnswer = new Packet(13, 5).Put((byte)4).Put((uint)mState.mCrossPVP.Rank(aID)).Put(CrossServerRule());
			for (int i = 0; i < State.RivalCount; i++)
			{
				State.Player p = i < aRivals.Count ? aRivals[i] : null;
				ushort[] aCombo = p?.mBase.DSPVP.Combo ?? new ushort[3];
				if (aCombo.Length < 3) aCombo = new ushort[3];
				aAnswer.Put(p == null ? 0u : (uint)mState.mCrossPVP.Rank(p.mBase.ManID)).Put(p == null ? (ushort)0 : p.mBase.LV).Put((byte)1)
					.Put(aCombo[0]).Put(aCombo[1]).Put(aCombo[2]).Put(p == null ? "" : p.mName).PutJson(p == null ? new TFMonsterData(0, 0) : State.PVPLeader(p));
			}
			iSession.Send(aAnswer);
		}

		// 13/4: byte kind. 1 attack, 2 enter, 3 leave, 4 replay. Outside the fight time the attack is refused
		// (kind 1, 6); a running cooldown refuses it (kind 1, 3); a dead boss (kind 1, 2); a replay without a hit
		// (kind 1, 5).
		void WorldBoss(Session iSession, Packet iPacket)
		{
			State.Player aPlayer = iSession.mPlayer;
			if (aPlayer == null) return;
			uint aID = aPlayer.mBase.ManID;
			byte aKind = iPacket.Byte();
			bool aOpen = mState.BossFightTime();
			switch (aKind)
			{
			case 1:
				DateTime aEnd;
				byte aResult = !aOpen ? (byte)6 : mState.mBossHp <= 0 ? (byte)2 : mState.mBossCDEnd.TryGetValue(aID, out aEnd) && aEnd > mState.Now ? (byte)3 : (byte)1;
				iSession.Send(new Packet(13, 4).Put((byte)1).Put(aResult));
				if (aResult != 1) break;
				int aDamage = Math.Min(mState.mBossHp, Math.Max(1, State.TeamPower(aPlayer.mBase)) * 100);
				mState.mBossHp -= aDamage;
				int aTotal;
				mState.mBossDamage.TryGetValue(aID, out aTotal);
				mState.mBossDamage[aID] = aTotal + aDamage;
				mState.mBossCDEnd[aID] = mState.Now.AddSeconds(60);
				iSession.Send(new Packet(13, 4).Put((byte)4).Put((uint)aDamage).Put((uint)mState.mBossHp));
				SendBossRanks(iSession, aPlayer);
				break;
			case 4:
				// The player's fight with the boss played on the board: the teams (5/6; won once the boss is down),
				// then the boss (5/7: byte skill; int hit points now, at full; int defence). Only after a hit today.
				if (!mState.mBossDamage.ContainsKey(aID))
				{
					iSession.Send(new Packet(13, 4).Put((byte)1).Put((byte)5));
					break;
				}
				iSession.Send(new Packet(5, 6).Put((byte)(mState.mBossHp <= 0 ? 1 : 2)).PutJson(State.FightTeam(aPlayer.mBase)).PutJson(State.BossTeam()));
				iSession.Send(new Packet(5, 7).Put(State.BossSkill).Put(mState.mBossHp).Put(State.BossMaxHp).Put(State.BossDefense));
				break;
			case 2:
				iSession.Send(new Packet(13, 4).Put((byte)3).Put(State.BossID).Put((uint)mState.mBossHp).Put((uint)State.BossMaxHp).Put(State.BossLV).Put((ushort)0));
				SendBossRanks(iSession, aPlayer);
				break;
			}
		}

		// 13/4 kind 2: byte rank now; dword damage; byte best rank; dword best damage; then the top players (name,
		// damage) as many as the client lists.
		void SendBossRanks(Session iSession, State.Player iPlayer)
		{
			List<KeyValuePair<uint, int>> aRanks = mState.BossRanks();
			int aIdx = aRanks.FindIndex(x => x.Key == iPlayer.mBase.ManID);
			uint aDamage = aIdx < 0 ? 0u : (uint)aRanks[aIdx].Value;
			Packet aAnswer = new Packet(13, 4).Put((byte)2).Put((byte)(aIdx + 1)).Put(aDamage).Put((byte)(aIdx + 1)).Put(aDamage);
			for (int i = 0; i < BossListed; i++)
			{
				State.Player p = i < aRanks.Count ? mState.FindPlayer(aRanks[i].Key) : null;
				aAnswer.Put(p == null ? "" : p.mName).Put(p == null ? 0u : (uint)aRanks[i].Value);
			}
			iSession.Send(aAnswer);
		}

		// The rows of the boss damage list the client reads (MBossUI.SetInjureObjCount).
		const int BossListed = 5;

		// 5/3: int siege stage; int friend ManID. byte result (1 go, 3 locked: below the castle level or not the
		// player's siege stage); [1: word energy; json stage].
		void IntoSiegeWar(Session iSession, Packet iPacket)
		{
			int aStage = iPacket.Int();
			iPacket.Int();
			State.Player aPlayer = iSession.mPlayer;
			TFilePushMapWarC aRow;
			if (aPlayer == null || aPlayer.mBase.LV < State.CastleLevel || aStage != aPlayer.mBase.NPID || !State.PushWarAy.TryGetValue(aStage, out aRow))
			{
				iSession.Send(new Packet(5, 3).Put((byte)3));
				return;
			}
			GMsgWar.TWarData aData = mState.RollSiege(aRow, 3);
			mState.mBattles[aPlayer.mBase.ManID] = new State.Battle { mWarID = aStage, mData = aData };
			iSession.Send(new Packet(5, 3).Put((byte)1).Put(aPlayer.mBase.Energy).PutJson(aData));
		}

		// 5/2 for a siege battle won: kind 2, its enemies' silver; the siege moves on.
		Packet SiegeWon(State.Player iPlayer, State.Battle iBattle)
		{
			TPMissonResult aReward = State.PaySiege(ref iPlayer.mBase, iBattle);
			State.WinSiegeStage(ref iPlayer.mBase, iBattle.mWarID);
			return new Packet(5, 2).Put((byte)1).Put((byte)2).PutJson(aReward);
		}

		// 6/5: byte box (1-10). byte result (1 opened, 2 not reached, 3 already opened); byte box; [1: reward kind 4 money].
		void GetPrizeBox(Session iSession, Packet iPacket)
		{
			byte aBox = iPacket.Byte();
			if (iSession.mPlayer == null) return;
			int aMoney;
			byte aResult = mState.OpenPrizeBox(iSession.mPlayer, aBox, out aMoney);
			Packet aAnswer = new Packet(6, 5).Put(aResult).Put(aBox);
			if (aResult == 1) aAnswer.Put((byte)4).Put(aMoney);
			iSession.Send(aAnswer);
		}

		// On each player data refresh, before its blocks: the boss day marks; on kind 4 sub 0 (the activity gift button
		// and panel) the evaluate gift once the online gifts are done (8/5: byte 1; reward kind 4 money), which sets
		// EverMark bit 3.
		void ArenaData(Session iSession, ushort iKind, byte iSub)
		{
			mState.MarkBossDay(iSession.mPlayer);
			if (iKind != 4 || iSub != 0) return;
			int aMoney = mState.TakeEvaluateGift(iSession.mPlayer);
			if (aMoney != 0) iSession.Send(new Packet(8, 5).Put((byte)1).Put((byte)4).Put(aMoney));
		}
	}
}
