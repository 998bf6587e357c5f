// Stand-in game server: soldiers and their tools (main 3): selling, teams, equipping, fusion, evolution,
// awakening, locking and breaking tools down.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class SocketServer
	{
		// Prices of the paid fusions (3/13 kinds 1 and 2) in diamonds, and the awakening by diamonds.
		static readonly uint[] sMixCharge = { 0, 5, 10 };
		const int SoulDiamondCost = 100;

		partial void RegisterSoldier()
		{
			On(3, 1, SellSoldier);
			On(3, 2, TeamBuild);
			On(3, 3, ChangeTeam);
			On(3, 4, ChangePVPTeam);
			On(3, 5, ItemEquip);
			On(3, 7, PowerMixPro);
			On(3, 11, ToolDecompose);
			On(3, 12, ToolMassDecompose);
			On(3, 13, AskPowerMixCharge);
			On(3, 14, PowerMix);
			On(3, 15, LockSoldier);
			On(3, 16, ToolUpgrade);
			On(3, 18, SoulMix);
		}

		// The player's money and diamonds as they are now (1/10 block 101), for answers that change them
		// but don't carry them.
		void SendMoney(Session iSession)
		{
			SendBlock(iSession, 101, 0);
		}

		// 3/1: json<TSellDataType>. 1 sold; 2 + reason: 1 not that soldier, 2 in a team, 3 locked.
		void SellSoldier(Session iSession, Packet iPacket)
		{
			TSellDataType aSell = iPacket.Json<TSellDataType>();
			State.Player aPlayer = iSession.mPlayer;
			Packet aAnswer = new Packet(3, 1);
			byte aErr = 0;
			for (int i = 0; i < aSell.Num && aErr == 0; i++)
			{
				int aIdx = aSell.IDXAy[i];
				if (!State.HasSoldier(aPlayer.mBase, aIdx, aSell.NoAy[i])) aErr = 1;
				else if (State.InTeam(aPlayer.mBase, aIdx)) aErr = 2;
				else if (State.IsLocked(aPlayer.mBase.ItemAy[aIdx])) aErr = 3;
			}
			if (aErr != 0)
			{
				iSession.Send(aAnswer.Put((byte)2).Put(aErr));
				return;
			}
			for (int i = 0; i < aSell.Num; i++)
			{
				TSaveItem aItem = aPlayer.mBase.ItemAy[aSell.IDXAy[i]];
				aPlayer.mBase.Money += (State.Monster(aItem.ID)?.SEC ?? 0) * aItem.Lv;
				State.RemoveSoldier(aPlayer.mBase, aSell.IDXAy[i]);
			}
			SendMoney(iSession);
			iSession.Send(aAnswer.Put((byte)1));
		}

		// 3/2: byte kind (0-4 adventure team, 5/7/8 PVP teams 1-3, 6 defence deck); byte n; n x word soldier
		// slot (1-based, filled slots only). 1 + kind (the deck answers as 0); 0 + error: 1 a slot holds no
		// soldier, 2 one soldier twice, 3 an empty deck, 4 no leader.
		void TeamBuild(Session iSession, Packet iPacket)
		{
			byte aKind = iPacket.Byte();
			int aNum = iPacket.Byte();
			ushort[] aSlots = new ushort[aNum];
			for (int i = 0; i < aNum; i++) aSlots[i] = iPacket.Word();
			TBaseType aBase = iSession.mPlayer.mBase;
			ushort[] aTeam = aKind <= 4 ? aBase.TeamDataAy[aKind].DataAy
				: aKind == 5 ? aBase.PvPTeam : aKind == 7 ? aBase.PvPTeam2 : aKind == 8 ? aBase.PvPTeam3 : aKind == 6 ? aBase.DBattleTeam : null;
			byte aErr = 0;
			if (aTeam == null || aNum > aTeam.Length || aSlots.Any(s => s == 0 || s > aBase.ItemAy.Length || aBase.ItemAy[s - 1].ID == 0)) aErr = 1;
			else if (aSlots.Distinct().Count() != aNum) aErr = 2;
			else if (aNum == 0) aErr = aKind == 6 ? (byte)3 : (byte)4;
			if (aErr != 0)
			{
				iSession.Send(new Packet(3, 2).Put((byte)0).Put(aErr));
				return;
			}
			for (int i = 0; i < aTeam.Length; i++) aTeam[i] = i < aNum ? aSlots[i] : (ushort)0;
			iSession.Send(new Packet(3, 2).Put((byte)1).Put(aKind == 6 ? (byte)0 : aKind));
		}

		// 3/3: byte team 0-4. 1; 0 + error 1 (no such team or it has no leader).
		void ChangeTeam(Session iSession, Packet iPacket)
		{
			byte aIdx = iPacket.Byte();
			TBaseType aBase = iSession.mPlayer.mBase;
			if (aIdx >= aBase.TeamDataAy.Length || aBase.TeamDataAy[aIdx].DataAy[0] == 0)
			{
				iSession.Send(new Packet(3, 3).Put((byte)0).Put((byte)1));
				return;
			}
			iSession.mPlayer.mBase.FightTeamIDX = aIdx;
			iSession.Send(new Packet(3, 3).Put((byte)1));
		}

		// 3/4: byte PVP team 0-2. 1; 2 + error 1 (no such team or it has no leader).
		void ChangePVPTeam(Session iSession, Packet iPacket)
		{
			byte aIdx = iPacket.Byte();
			TBaseType aBase = iSession.mPlayer.mBase;
			ushort[] aTeam = aIdx == 0 ? aBase.PvPTeam : aIdx == 1 ? aBase.PvPTeam2 : aIdx == 2 ? aBase.PvPTeam3 : null;
			if (aTeam == null || aTeam[0] == 0)
			{
				iSession.Send(new Packet(3, 4).Put((byte)2).Put((byte)1));
				return;
			}
			iSession.mPlayer.mBase.PvPTeamIDX = aIdx;
			iSession.Send(new Packet(3, 4).Put((byte)1));
		}

		// 3/5: word soldier slot; byte kind (1 equip, 2 take off, 3 equip sub weapon, 4 take off sub weapon);
		// word weapon slot (1, 3) or equipment place 0-2 (2). 1; 0 + error 1.
		void ItemEquip(Session iSession, Packet iPacket)
		{
			ushort aIdx = iPacket.Word();
			byte aKind = iPacket.Byte();
			ushort aArg = iPacket.Word();
			TBaseType aBase = iSession.mPlayer.mBase;
			bool aOk = aIdx < aBase.ItemAy.Length && aBase.ItemAy[aIdx].ID != 0;
			if (aOk)
			{
				TSaveItem aItem = aBase.ItemAy[aIdx];
				if (aItem.EquipAy == null) aItem.EquipAy = new ushort[3];
				if (aKind == 1 || aKind == 3)
				{
					TFileEquipDataC? aFound = aArg < aBase.EItemAy.Length && aBase.EItemAy[aArg].ID != 0 ? State.Equip(aBase.EItemAy[aArg].ID) : null;
					TFileEquipDataC aData = aFound.GetValueOrDefault();
					aOk = aFound != null && !GMark.Is(aBase.EItemAy[aArg].Mark, 0) && (aKind == 3 || (aData.Kind >= 1 && aData.Kind <= 3));
					if (aOk)
					{
						int aOld = aKind == 3 ? aItem.Equip2 : aItem.EquipAy[aData.Kind - 1];
						if (aOld != 0) GMark.Is(ref aBase.EItemAy[aOld - 1].Mark, 0, false);
						if (aKind == 3) aItem.Equip2 = (ushort)(aArg + 1);
						else aItem.EquipAy[aData.Kind - 1] = (ushort)(aArg + 1);
						GMark.Is(ref aBase.EItemAy[aArg].Mark, 0, true);
					}
				}
				else if (aKind == 2 || aKind == 4)
				{
					int aOld = aKind == 4 ? aItem.Equip2 : aArg < 3 ? aItem.EquipAy[aArg] : 0;
					aOk = aOld != 0;
					if (aOk)
					{
						GMark.Is(ref aBase.EItemAy[aOld - 1].Mark, 0, false);
						if (aKind == 4) aItem.Equip2 = 0;
						else aItem.EquipAy[aArg] = 0;
					}
				}
				else aOk = false;
				aBase.ItemAy[aIdx] = aItem;
			}
			iSession.Send(aOk ? new Packet(3, 5).Put((byte)1) : new Packet(3, 5).Put((byte)0).Put((byte)1));
		}

		// The soldiers a fusion names: word main slot, dword serial, byte n, n x (word slot, dword serial).
		// Error 1 when one is not the player's, 2 when a material is the main soldier or named twice,
		// 3 when a material is in a team, 4 when it is locked.
		static byte ReadMix(Packet iPacket, TBaseType iBase, out int oMain, out List<int> oSubs)
		{
			oMain = iPacket.Word();
			uint aSerial = iPacket.DWord();
			int aNum = iPacket.Byte();
			oSubs = new List<int>();
			byte aErr = State.HasSoldier(iBase, oMain, aSerial) ? (byte)0 : (byte)1;
			for (int i = 0; i < aNum; i++)
			{
				int aSub = iPacket.Word();
				uint aSubSerial = iPacket.DWord();
				if (aErr != 0) continue;
				if (!State.HasSoldier(iBase, aSub, aSubSerial)) aErr = 1;
				else if (aSub == oMain || oSubs.Contains(aSub)) aErr = 2;
				else if (State.InTeam(iBase, aSub)) aErr = 3;
				else if (State.IsLocked(iBase.ItemAy[aSub])) aErr = 4;
				oSubs.Add(aSub);
			}
			return aErr;
		}

		// 3/13: byte kind (1, 2). 1 + kind + dword diamonds the paid fusion costs; 255 + 1.
		void AskPowerMixCharge(Session iSession, Packet iPacket)
		{
			byte aKind = iPacket.Byte();
			if (aKind < 1 || aKind >= sMixCharge.Length)
			{
				iSession.Send(new Packet(3, 13).Put((byte)255).Put((byte)1));
				return;
			}
			iSession.Send(new Packet(3, 13).Put((byte)1).Put(aKind).Put(sMixCharge[aKind]));
		}

		// 3/14: byte kind (0 plain, 1/2 paid); the soldiers (ReadMix). The materials are eaten: experience
		// by the game's own formulas, money by the fodder cost, bonuses and weapon marks from materials of
		// the same line. Answer (3/14): tier (1 plain, 3/4 paid) + dword diamonds paid + json<TSaveItem> +
		// word hp, atk, heal bonus gained; 255 + error (ReadMix, 5 no materials, 6 money short, 7 diamonds
		// short).
		void PowerMix(Session iSession, Packet iPacket)
		{
			byte aKind = iPacket.Byte();
			State.Player aPlayer = iSession.mPlayer;
			int aMain;
			List<int> aSubs;
			byte aErr = ReadMix(iPacket, aPlayer.mBase, out aMain, out aSubs);
			TSaveItem aItem = aErr == 0 ? aPlayer.mBase.ItemAy[aMain] : default(TSaveItem);
			TFileMonsterDataC? aFound = aErr == 0 ? State.Monster(aItem.ID) : null;
			TFileMonsterDataC aData = aFound.GetValueOrDefault();
			if (aErr == 0 && (aFound == null || aSubs.Any(s => State.Monster(aPlayer.mBase.ItemAy[s].ID) == null))) aErr = 1;
			if (aErr == 0 && aSubs.Count == 0) aErr = 5;
			uint aCharge = aKind < sMixCharge.Length ? sMixCharge[aKind] : 0;
			int aExp = 0, aCost = 0, aHp = 0, aAtk = 0, aRhp = 0;
			byte aEmk = 0;
			if (aErr == 0)
			{
				int aLevel = aKind == 0 ? 0 : 2;
				foreach (int s in aSubs)
				{
					TSaveItem aSub = aPlayer.mBase.ItemAy[s];
					TFileMonsterDataC aSubData = State.Monster(aSub.ID).Value;
					aExp += Puzzle.CalcEatExperience(aSub.Lv, aSubData.BEE, aData.EME == aSubData.EME, aLevel);
					if (aSubData.GRP != 8) aCost += Puzzle.CalcEatCost(aItem.Lv, aData.STAR, 0);
					bool aSameLine = aSubData.SEM == aData.SEM && aData.SEM != 0;
					if (aSameLine || (aSubData.GRP == 8 && aSubData.EME == aData.EME))
					{
						aCost += (aSub.HpBonus + aSub.AtkBonus + aSub.RhpBonus) * 1000;
						aHp += aSub.HpBonus;
						aAtk += aSub.AtkBonus;
						aRhp += aSub.RhpBonus;
					}
					if (aSameLine)
					{
						aExp += aSubData.EEE;
						aEmk |= aSub.EMK;
					}
				}
				if (aPlayer.mBase.Money < aCost) aErr = 6;
				else if (aPlayer.mBase.KeepData.Diamond < aCharge) aErr = 7;
			}
			if (aErr != 0)
			{
				iSession.Send(new Packet(3, 14).Put((byte)255).Put(aErr));
				return;
			}
			int aLimit = Math.Min(aData.NLLV + GManData.GetStrengthLv((byte)(aItem.EMK | aEmk)) * aData.LLVR, aData.MLLV);
			aItem.EMK |= aEmk;
			aItem.Experience += (uint)aExp;
			aItem.Lv = (ushort)Math.Max(aItem.Lv, Math.Min(aLimit, Puzzle.CalcCurrentLv((int)aItem.Experience, aData.EXP)));
			aHp = Math.Min(aHp, Math.Max(0, aLimit - aItem.HpBonus));
			aAtk = Math.Min(aAtk, Math.Max(0, aLimit - aItem.AtkBonus));
			aRhp = Math.Min(aRhp, Math.Max(0, aLimit - aItem.RhpBonus));
			aItem.HpBonus += (byte)aHp;
			aItem.AtkBonus += (byte)aAtk;
			aItem.RhpBonus += (byte)aRhp;
			aPlayer.mBase.ItemAy[aMain] = aItem;
			foreach (int s in aSubs) State.RemoveSoldier(aPlayer.mBase, s);
			aPlayer.mBase.Money -= aCost;
			aPlayer.mBase.KeepData.Diamond -= aCharge;
			SendMoney(iSession);
			iSession.Send(new Packet(3, 14).Put((byte)(aKind == 0 ? 1 : aKind + 2)).Put(aCharge).PutJson(aItem)
				.Put((ushort)aHp).Put((ushort)aAtk).Put((ushort)aRhp));
		}

		// 3/7: the soldiers (ReadMix). Evolution into the next form the client shows (PID) eating the
		// materials that form names (UIDAy, the ID in the last five digits), for STAR x 100 x MLLV money.
		// 1 + json<TSaveItem>; 255 + error (ReadMix, 5 no next form, 6 money short, 8 materials not the
		// ones asked for).
		void PowerMixPro(Session iSession, Packet iPacket)
		{
			State.Player aPlayer = iSession.mPlayer;
			int aMain;
			List<int> aSubs;
			byte aErr = ReadMix(iPacket, aPlayer.mBase, out aMain, out aSubs);
			TSaveItem aItem = aErr == 0 ? aPlayer.mBase.ItemAy[aMain] : default(TSaveItem);
			TFileMonsterDataC? aFound = aErr == 0 ? State.Monster(aItem.ID) : null;
			TFileMonsterDataC aData = aFound.GetValueOrDefault();
			int aCost = aData.STAR * 100 * aData.MLLV;
			if (aErr == 0 && (aFound == null || aData.PID <= 0 || State.Monster(aData.PID) == null)) aErr = 5;
			else if (aErr == 0 && aPlayer.mBase.Money < aCost) aErr = 6;
			else if (aErr == 0)
			{
				List<int> aNeed = (State.Monster(aData.PID)?.UIDAy ?? new int[0]).Select(u => u % 100000).Where(u => u > 0).OrderBy(u => u).ToList();
				List<int> aHave = aSubs.Select(s => (int)aPlayer.mBase.ItemAy[s].ID).OrderBy(u => u).ToList();
				if (!aNeed.SequenceEqual(aHave)) aErr = 8;
			}
			if (aErr != 0)
			{
				iSession.Send(new Packet(3, 7).Put((byte)255).Put(aErr));
				return;
			}
			aItem.ID = (ushort)aData.PID;
			aItem.Lv = 1;
			aItem.Experience = 0;
			aPlayer.mBase.ItemAy[aMain] = aItem;
			foreach (int s in aSubs) State.RemoveSoldier(aPlayer.mBase, s);
			aPlayer.mBase.Money -= aCost;
			SendMoney(iSession);
			iSession.Send(new Packet(3, 7).Put((byte)1).PutJson(aItem));
		}

		// 3/15: byte 1 lock / 2 unlock; word soldier slot. No answer.
		void LockSoldier(Session iSession, Packet iPacket)
		{
			byte aKind = iPacket.Byte();
			ushort aIdx = iPacket.Word();
			TBaseType aBase = iSession.mPlayer.mBase;
			if (aIdx < aBase.ItemAy.Length && aBase.ItemAy[aIdx].ID != 0)
				GMark.Is(ref aBase.ItemAy[aIdx].Mark, 0, aKind == 1);
		}

		// The crystals breaking tool iIdx down gives: the game's decompose table by star level (flash
		// tools their own column) and the refine level's bonus.
		static int[] DecomposeGet(TSaveEItem iItem)
		{
			int[] aGet = new int[5];
			TFileEquipDataC? aEquip = State.Equip(iItem.ID);
			TWeaponDecomposeGetData? aRow = aEquip == null ? null : State.Decompose(aEquip.Value.StarLv);
			int[] aStar = aRow == null ? null : GMark.Is(iItem.Mark, (int)EItemMark.eFlashString) ? aRow.Value.FlashGetAy : aRow.Value.GetAy;
			int[] aBonus = State.Refine(iItem.AddLv)?.DecomposeBonus;
			for (int i = 0; i < 5; i++)
				aGet[i] = (aStar != null && i < aStar.Length ? aStar[i] : 0) + (aBonus != null && i < aBonus.Length ? aBonus[i] : 0);
			return aGet;
		}

		// The tools at the slots are broken down into crystals (kept at 255 at most). 0 or an error: 1 not
		// the player's, 2 still worn.
		static byte Decompose(TBaseType iBase, ushort[] iIdx, uint[] iNo)
		{
			for (int i = 0; i < iIdx.Length; i++)
			{
				if (!State.HasEItem(iBase, iIdx[i], iNo[i])) return 1;
				if (GMark.Is(iBase.EItemAy[iIdx[i]].Mark, 0)) return 2;
			}
			foreach (ushort aIdx in iIdx)
			{
				int[] aGet = DecomposeGet(iBase.EItemAy[aIdx]);
				for (int i = 0; i < 5; i++) iBase.MtarialAy[i] = (byte)Math.Min(255, iBase.MtarialAy[i] + aGet[i]);
				iBase.EItemAy[aIdx] = default(TSaveEItem);
			}
			return 0;
		}

		// 3/11: word tool slot; dword tool serial. 1; 255 + error (Decompose).
		void ToolDecompose(Session iSession, Packet iPacket)
		{
			ushort aIdx = iPacket.Word();
			uint aNo = iPacket.DWord();
			byte aErr = Decompose(iSession.mPlayer.mBase, new[] { aIdx }, new[] { aNo });
			iSession.Send(aErr != 0 ? new Packet(3, 11).Put((byte)255).Put(aErr) : new Packet(3, 11).Put((byte)1));
		}

		// 3/12: json<TDecomposeDataType>. 1; 255 + error (Decompose).
		void ToolMassDecompose(Session iSession, Packet iPacket)
		{
			TDecomposeDataType aData = iPacket.Json<TDecomposeDataType>();
			byte aErr = Decompose(iSession.mPlayer.mBase, aData.IDXAy.Take(aData.Num).ToArray(), aData.NoAy.Take(aData.Num).ToArray());
			iSession.Send(aErr != 0 ? new Packet(3, 12).Put((byte)255).Put(aErr) : new Packet(3, 12).Put((byte)1));
		}

		// The game's own upgrade table (by the tool's star level).
		static readonly MToolUpgradeUI.UpgradeInfo[] sToolUpgrade = new MToolUpgradeUI().mUpgradeInfo;

		// 3/16: word tool slot; dword tool serial; word soldier slot; dword soldier serial. The tool is
		// upgraded (Mark bit 1) as the upgrade table asks for its star level: the soldier named there is
		// eaten, with the crystals and the money. 1 + json<TSaveEItem>; 255 + error 2 not the player's or
		// not the soldier asked for, 3 the soldier is in a team, 4 it is locked, 5 already upgraded,
		// 9 crystals short, 10 money short.
		void ToolUpgrade(Session iSession, Packet iPacket)
		{
			int aTool = iPacket.Word();
			uint aToolSerial = iPacket.DWord();
			int aSoldier = iPacket.Word();
			uint aSerial = iPacket.DWord();
			TBaseType aBase = iSession.mPlayer.mBase;
			TFileEquipDataC? aEquip = State.HasEItem(aBase, aTool, aToolSerial) ? State.Equip(aBase.EItemAy[aTool].ID) : null;
			bool aListed = aEquip != null && aEquip.Value.StarLv >= 1 && aEquip.Value.StarLv <= sToolUpgrade.Length;
			MToolUpgradeUI.UpgradeInfo aInfo = aListed ? sToolUpgrade[aEquip.Value.StarLv - 1] : default(MToolUpgradeUI.UpgradeInfo);
			byte aErr = 0;
			if (!aListed || !State.HasSoldier(aBase, aSoldier, aSerial) || aBase.ItemAy[aSoldier].ID != aInfo.MatSoldierID) aErr = 2;
			else if (State.InTeam(aBase, aSoldier)) aErr = 3;
			else if (State.IsLocked(aBase.ItemAy[aSoldier])) aErr = 4;
			else if (GMark.Is(aBase.EItemAy[aTool].Mark, 1)) aErr = 5;
			else if (Enumerable.Range(0, 5).Any(i => aInfo.MatCrystalCnt[i] < 0 || aBase.MtarialAy[i] < aInfo.MatCrystalCnt[i])) aErr = 9;
			else if (iSession.mPlayer.mBase.Money < aInfo.MatGold) aErr = 10;
			if (aErr != 0)
			{
				iSession.Send(new Packet(3, 16).Put((byte)255).Put(aErr));
				return;
			}
			GMark.Is(ref aBase.EItemAy[aTool].Mark, 1, true);
			for (int i = 0; i < 5; i++) aBase.MtarialAy[i] -= (byte)aInfo.MatCrystalCnt[i];
			iSession.mPlayer.mBase.Money -= aInfo.MatGold;
			State.RemoveSoldier(aBase, aSoldier);
			SendMoney(iSession);
			iSession.Send(new Packet(3, 16).Put((byte)1).PutJson(aBase.EItemAy[aTool]));
		}

		// 3/18: byte kind (1 money, 2 money and 100 diamonds); the soldier to awaken and the soul soldiers
		// it eats (ReadMix). The next awakening skill (Mark2 bit) is opened: answer byte 1, byte 1 (opened) /
		// 2 (failed), byte 1, byte skill 1-8, int money, int diamonds; error: byte 2, byte code (1 not the
		// player's, 2 material twice, 3 in a team, 4 locked, 5 nothing eaten, 6 money short, 7 diamonds short,
		// 8 every skill open).
		void SoulMix(Session iSession, Packet iPacket)
		{
			byte aKind = iPacket.Byte();
			State.Player aPlayer = iSession.mPlayer;
			int aMain;
			List<int> aSubs;
			byte aErr = ReadMix(iPacket, aPlayer.mBase, out aMain, out aSubs);
			int aCost = 0;
			int aSkill = -1;
			if (aErr == 0 && aSubs.Count == 0) aErr = 5;
			if (aErr == 0)
			{
				TSaveItem aItem = aPlayer.mBase.ItemAy[aMain];
				TFileMonsterDataC? aData = State.Monster(aItem.ID);
				foreach (int s in aSubs)
					if (aData != null && (State.Monster(aPlayer.mBase.ItemAy[s].ID)?.GRP ?? 8) != 8)
						aCost += Puzzle.CalcEatCost(aItem.Lv, aData.Value.STAR, 0);
				for (int b = 0; b < 8 && aSkill < 0; b++) if (!GMark.Is(aItem.Mark2, b)) aSkill = b;
				if (aPlayer.mBase.Money < aCost) aErr = 6;
				else if (aKind == 2 && aPlayer.mBase.KeepData.Diamond < SoulDiamondCost) aErr = 7;
				else if (aSkill < 0) aErr = 8;
			}
			if (aErr != 0)
			{
				iSession.Send(new Packet(3, 18).Put((byte)2).Put(aErr));
				return;
			}
			GMark.Is(ref aPlayer.mBase.ItemAy[aMain].Mark2, aSkill, true);
			foreach (int s in aSubs) State.RemoveSoldier(aPlayer.mBase, s);
			aPlayer.mBase.Money -= aCost;
			if (aKind == 2) aPlayer.mBase.KeepData.Diamond -= SoulDiamondCost;
			iSession.Send(new Packet(3, 18).Put((byte)1).Put((byte)1).Put((byte)1).Put((byte)(aSkill + 1))
				.Put(aPlayer.mBase.Money).Put((int)aPlayer.mBase.KeepData.Diamond));
		}
	}
}
