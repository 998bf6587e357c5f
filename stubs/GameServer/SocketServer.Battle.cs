// Stand-in game server: battles (main 5 War and 13 PVP). The server lets a player into a stage (energy, unlock and
// storage checks), rolls its enemies, and pays the reward of the stage the client reports won from the table rows.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class SocketServer
	{
		partial void RegisterBattle()
		{
			On(5, 1, (s, p) => IntoWar(s, p, 1, p.Int(), p.Byte()));
			On(5, 5, (s, p) => IntoWar(s, p, 5, p.Int(), p.Byte()));
			On(5, 9, (s, p) => IntoWar(s, p, 9, p.Int(), 0));
			On(5, 10, IntoWarAuto);
			On(5, 2, GetWarBonus);
			On(5, 8, ContinueStage);
		}

		// The energy and round count of a stage (war table, or the YY table for 30000-39999); false if unknown.
		static bool FindStage(int iWarID, out ushort oEnergy, out int oRounds, out int oBoss)
		{
			oEnergy = 0;
			oRounds = 0;
			oBoss = 0;
			string aRounds;
			if (iWarID >= 30000 && iWarID < 40000)
			{
				TFileYYWarDataC aYY;
				if (!State.YYWarAy.TryGetValue(iWarID, out aYY)) return false;
				oEnergy = aYY.ENG;
				aRounds = aYY.WAN;
				// The fifth of the stage's listed generals is its boss.
				oBoss = aYY.HMT != null && aYY.HMT.Length > 4 ? aYY.HMT[4].MID : 0;
			}
			else
			{
				TFileWarDataC aWar;
				if (!State.WarAy.TryGetValue(iWarID, out aWar)) return false;
				oEnergy = aWar.ENG;
				aRounds = aWar.WAN;
				oBoss = aWar.Boss;
			}
			int.TryParse(aRounds, out oRounds);
			oRounds = Math.Max(1, oRounds);
			return true;
		}

		// Why a player may not enter a stage: 3 unknown or locked, 2 energy short, 4 storage full; 1 may enter.
		public static byte CanEnter(TBaseType iBase, int iWarID, int iTimes)
		{
			ushort aEnergy;
			int aRounds, aBoss;
			if (!FindStage(iWarID, out aEnergy, out aRounds, out aBoss)) return 3;
			if (iWarID >= 30000 && iWarID < 40000)
			{
				TFileYYWarDataC aYY = State.YYWarAy[iWarID];
				if (iBase.LV < aYY.RLM || iBase.Reputation < aYY.RLMS || iBase.KeepData.VIP < aYY.VLM) return 3;
			}
			else if (iWarID < 20000 && State.WarAy[iWarID].WKD == 1 && GMark.Is(iBase.GameMark, 1) && iWarID > iBase.NFID) return 3;
			if (aEnergy * iTimes > iBase.Energy) return 2;
			if (iBase.ItemAy.Count(x => x.ID != 0) > iBase.MaxBoxNum) return 4;
			return 1;
		}

		// 5/1 normal, 5/5 YY, 5/9 Lubu: int war id[, byte bought clear]. The enemies are rolled and the energy
		// spent; a bought clear skips the battle and is paid at once (5/2).
		void IntoWar(Session iSession, Packet iPacket, byte iSub, int iWarID, byte iBuyClear)
		{
			State.Player aPlayer = iSession.mPlayer;
			Packet aAnswer = new Packet(5, iSub);
			byte aResult = aPlayer == null ? (byte)3 : CanEnter(aPlayer.mBase, iWarID, 1);
			if (aResult != 1)
			{
				iSession.Send(aAnswer.Put(aResult));
				return;
			}
			ushort aEnergy;
			int aRounds, aBoss;
			FindStage(iWarID, out aEnergy, out aRounds, out aBoss);
			aPlayer.mBase.Energy -= aEnergy;
			State.Battle aBattle = new State.Battle { mWarID = iWarID, mEnergy = aEnergy, mData = mState.RollStage(aRounds, aBoss, State.IsGuided(iWarID)) };
			if (iBuyClear == 1)
			{
				iSession.Send(QuickClear(aPlayer, new[] { aBattle }));
				return;
			}
			mState.mBattles[aPlayer.mBase.ManID] = aBattle;
			aAnswer.Put((byte)1).Put(aPlayer.mBase.Energy).PutJson(aBattle.mData);
			if (iSub == 9) aAnswer.PutBytes(LubuFights(aPlayer, iWarID));
			iSession.Send(aAnswer);
		}

		// 5/10: int war id; byte rounds. The stage cleared that many times without a battle, paid at once (5/2 kind 2).
		void IntoWarAuto(Session iSession, Packet iPacket)
		{
			int aWarID = iPacket.Int();
			byte aTimes = Math.Max((byte)1, iPacket.Byte());
			State.Player aPlayer = iSession.mPlayer;
			byte aResult = aPlayer == null ? (byte)3 : CanEnter(aPlayer.mBase, aWarID, aTimes);
			if (aResult != 1)
			{
				iSession.Send(new Packet(5, 2).Put(aResult));
				return;
			}
			ushort aEnergy;
			int aRounds, aBoss;
			FindStage(aWarID, out aEnergy, out aRounds, out aBoss);
			List<State.Battle> aBattleAy = new List<State.Battle>();
			for (int i = 0; i < aTimes; i++)
			{
				aPlayer.mBase.Energy -= aEnergy;
				aBattleAy.Add(new State.Battle { mWarID = aWarID, mEnergy = aEnergy, mData = mState.RollStage(aRounds, aBoss) });
			}
			iSession.Send(QuickClear(aPlayer, aBattleAy));
		}

		// The reward of cleared battles as a clear without a battle (5/2 kind 2): coins, experience (in the
		// reputation field the quick screen shows), the soldiers captured.
		Packet QuickClear(State.Player iPlayer, IEnumerable<State.Battle> iBattleAy)
		{
			TPMissonResult aSum = new TPMissonResult { MaterialAy = new byte[5], ITAy = new TMissonResultItem[10] };
			foreach (State.Battle aBattle in iBattleAy)
			{
				TMissonResultSave aOne = PayBattle(iPlayer, aBattle);
				aSum.WID = aOne.WID;
				aSum.SMN += aOne.MN;
				aSum.Reputation += aOne.EXP;
			}
			return new Packet(5, 2).Put((byte)1).Put((byte)2).PutJson(aSum);
		}

		// 5/2: int war id. The battle the player is in was won: its reward (kind 1), paid now.
		void GetWarBonus(Session iSession, Packet iPacket)
		{
			int aWarID = iPacket.Int();
			State.Player aPlayer = iSession.mPlayer;
			State.Battle aBattle;
			if (aPlayer == null || !mState.mBattles.TryGetValue(aPlayer.mBase.ManID, out aBattle) || aBattle.mWarID != aWarID)
			{
				iSession.Send(new Packet(5, 2).Put((byte)0));
				return;
			}
			mState.mBattles.Remove(aPlayer.mBase.ManID);
			if (State.PushWarAy.ContainsKey(aWarID))
			{
				iSession.Send(SiegeWon(aPlayer, aBattle));
				return;
			}
			iSession.Send(new Packet(5, 2).Put((byte)1).Put((byte)1).PutJson(PayBattle(aPlayer, aBattle)));
		}

		// The reward of a won stage from its rolled enemies' rows: each enemy's coins (MN), treasure coins (BMN)
		// when it dropped a treasure (twice with the stage bonus) and the tool its row names (IID) then, the
		// soldier (MID) of each captured one;
		// experience ten per energy spent; the next stage opens when the newest one is cleared.
		public static TMissonResultSave PayBattle(State.Player iPlayer, State.Battle iBattle)
		{
			TMissonResultSave aReward = new TMissonResultSave { WID = (ushort)iBattle.mWarID, ITAy = new TMissonResultItem[10] };
			int aFactor = iBattle.mData.Bonus == 1 ? 2 : 1;
			int aItem = 0;
			foreach (GMsgWar.TWarRound aRound in iBattle.mData.DataAy)
				for (int i = 0; i < aRound.DataAy.Length; i++)
				{
					// in a boss group's round the i-th place is the group's i-th monster
					GMsgWar.TWarMon aMon = aRound.DataAy[i];
					TFileDMMonsterDataC aGroup = State.DMMonAy.FirstOrDefault(g => g.ID == aMon.ID);
					TFileMMonDataC aRow = aGroup.MDataAy == null || i >= aGroup.MDataAy.Length ? State.FindMMon(aMon.ID)
						: new TFileMMonDataC { MID = aGroup.MDataAy[i].MID, MN = aGroup.MDataAy[i].MN, BMN = aGroup.MDataAy[i].BMN, IID = aGroup.MDataAy[i].IID };
					aReward.MN += aRow.MN * aFactor;
					if (GMark.Is(aMon.MK, 0)) aReward.MN += aRow.BMN * aFactor;
					if (GMark.Is(aMon.MK, 0) && aRow.IID != 0) State.AddTool(iPlayer.mBase, aRow.IID);
					if (GMark.Is(aMon.MK, 1) && aRow.MID != 0 && aItem < aReward.ITAy.Length && iPlayer.mBase.ItemAy.Count(x => x.ID != 0) < iPlayer.mBase.MaxBoxNum
						&& State.AddSoldier(iPlayer.mBase, aRow.MID, 1) >= 0)
						aReward.ITAy[aItem++] = new TMissonResultItem { ID = aRow.MID, LV = 1 };
				}
			aReward.EXP = iBattle.mEnergy * 10;
			iPlayer.mBase.Money += aReward.MN;
			State.AddExp(ref iPlayer.mBase, aReward.EXP);
			TFileWarDataC aWar;
			if (State.WarAy.TryGetValue(iBattle.mWarID, out aWar))
			{
				if (aWar.WKD == 1 && iBattle.mWarID == iPlayer.mBase.NFID)
					iPlayer.mBase.NFID = (ushort)(aWar.NextWarID != 0 ? aWar.NextWarID : aWar.ID + 1);
				// the Lubu route's progress is the furthest of its stages won (MLubuWarUI opens the cities after it)
				if (aWar.WKD == 8 && iBattle.mWarID > iPlayer.mBase.RubuMID)
					iPlayer.mBase.RubuMID = iBattle.mWarID;
			}
			return aReward;
		}

		// 5/8: int diamonds paid for the continues of the battle just won. 1 + diamonds left, or 2 when short.
		void ContinueStage(Session iSession, Packet iPacket)
		{
			int aCost = iPacket.Int();
			State.Player aPlayer = iSession.mPlayer;
			if (aPlayer == null || aCost < 0 || aCost > aPlayer.mBase.KeepData.Diamond)
			{
				iSession.Send(new Packet(5, 8).Put((byte)2));
				return;
			}
			aPlayer.mBase.KeepData.Diamond -= (uint)aCost;
			iSession.Send(new Packet(5, 8).Put((byte)1).Put(aPlayer.mBase.KeepData.Diamond));
		}

		// The Lubu fights of the player today, one count per Lubu stage (50000-59999) in ID order, counting this one.
		byte[] LubuFights(State.Player iPlayer, int iWarID)
		{
			int[] aStageAy = State.WarAy.Keys.Where(i => i >= 50000 && i < 60000).OrderBy(i => i).ToArray();
			byte[] aCountAy;
			if (!mState.mLubuFights.TryGetValue(iPlayer.mBase.ManID, out aCountAy) || aCountAy.Length != aStageAy.Length)
				mState.mLubuFights[iPlayer.mBase.ManID] = aCountAy = new byte[aStageAy.Length];
			int aIdx = Array.IndexOf(aStageAy, iWarID);
			if (aIdx >= 0 && aCountAy[aIdx] < byte.MaxValue) aCountAy[aIdx]++;
			return aCountAy;
		}
	}
}
