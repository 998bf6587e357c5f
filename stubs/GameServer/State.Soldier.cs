// Stand-in game server's soldier side: the monster and equipment tables its rules read, soldier serials,
// team membership and slot checks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace GameServer
{
	public partial class State
	{
		static Dictionary<int, TFileMonsterDataC> sMonsters;
		static Dictionary<int, TFileEquipDataC> sEquips;
		static Dictionary<int, TWeaponDecomposeGetData> sDecompose;
		static Dictionary<int, TWeaponRefineStatusAdd> sRefine;

		// A table of the game's assets (an XML array of T), read once.
		static Dictionary<int, T> ReadTable<T>(string iBundle, string iFile, Func<T, int> iID)
		{
			string aPath = Path.Combine(Program.FindAssets(), "StreamingAssets", "Android", iBundle, iFile);
			if (!File.Exists(aPath)) return new Dictionary<int, T>();
			using (FileStream aStream = File.OpenRead(aPath))
			{
				T[] aRows = (T[])new XmlSerializer(typeof(T[])).Deserialize(aStream);
				Dictionary<int, T> aTable = new Dictionary<int, T>();
				foreach (T aRow in aRows) aTable[iID(aRow)] = aRow;
				return aTable;
			}
		}

		public static TFileMonsterDataC? Monster(int iID)
		{
			if (sMonsters == null) sMonsters = ReadTable<TFileMonsterDataC>("Pad_SangoGemMonster.unity3d", "SangoGemMonster.xml", m => m.ID);
			TFileMonsterDataC aData;
			return sMonsters.TryGetValue(iID, out aData) ? aData : (TFileMonsterDataC?)null;
		}

		public static TFileEquipDataC? Equip(int iID)
		{
			if (sEquips == null) sEquips = ReadTable<TFileEquipDataC>("Pad_SangoGemEquip.unity3d", "SangoGemEquip.xml", e => e.ID);
			TFileEquipDataC aData;
			return sEquips.TryGetValue(iID, out aData) ? aData : (TFileEquipDataC?)null;
		}

		// The crystals breaking a tool down gives, by its star level.
		public static TWeaponDecomposeGetData? Decompose(int iStarLv)
		{
			if (sDecompose == null) sDecompose = ReadTable<TWeaponDecomposeGetData>("Pad_SangoGemWeaponRefine.unity3d", "SangoGemWeaponDecompose.xml", d => d.StarLv);
			TWeaponDecomposeGetData aData;
			return sDecompose.TryGetValue(iStarLv, out aData) ? aData : (TWeaponDecomposeGetData?)null;
		}

		public static TWeaponRefineStatusAdd? Refine(int iLv)
		{
			if (sRefine == null) sRefine = ReadTable<TWeaponRefineStatusAdd>("Pad_SangoGemWeaponRefine.unity3d", "SangoGemWeaponRefine.xml", r => r.Lv);
			TWeaponRefineStatusAdd aData;
			return sRefine.TryGetValue(iLv, out aData) ? aData : (TWeaponRefineStatusAdd?)null;
		}

		// The soldier at slot iIdx is the one the client names by its serial.
		public static bool HasSoldier(TBaseType iBase, int iIdx, uint iSerial)
		{
			return iIdx >= 0 && iIdx < iBase.ItemAy.Length && iBase.ItemAy[iIdx].ID != 0 && iBase.ItemAy[iIdx].NumStack == iSerial;
		}

		public static bool HasEItem(TBaseType iBase, int iIdx, uint iSerial)
		{
			return iIdx >= 0 && iIdx < iBase.EItemAy.Length && iBase.EItemAy[iIdx].ID != 0 && iBase.EItemAy[iIdx].No == iSerial;
		}

		// Teams hold 1-based soldier slots.
		public static bool InTeam(TBaseType iBase, int iIdx)
		{
			ushort aSlot = (ushort)(iIdx + 1);
			if (iBase.TeamDataAy.Any(t => t.DataAy != null && t.DataAy.Contains(aSlot))) return true;
			foreach (ushort[] aTeam in new[] { iBase.PvPTeam, iBase.PvPTeam2, iBase.PvPTeam3, iBase.DBattleTeam })
				if (aTeam != null && aTeam.Contains(aSlot)) return true;
			return false;
		}

		public static bool IsLocked(TSaveItem iItem)
		{
			return GMark.Is(iItem.Mark, 0);
		}

		// The weapon kind (AKind) the first soldiers wield of their own, as the guide marks a new one of them
		// (MNewUserGuide.LobbyStep_Run3_1; 10028 as GManData.SetBeginnerData marks it).
		static readonly Dictionary<ushort, int> sOwnKind = new Dictionary<ushort, int> { { 1, 1 }, { 5, 5 }, { 9, 8 }, { 10028, 8 } };

		// The EMK bit of a weapon's kind (AKind - 1, MToolList.SetSingleContent); none for a tool that is no weapon.
		public static byte KindBit(int iEquipID)
		{
			int aKind = Equip(iEquipID)?.AKind ?? 0;
			return aKind >= 1 && aKind <= 8 ? (byte)(1 << (aKind - 1)) : (byte)0;
		}

		// The weapon kinds (EMK bits) a soldier wields when it joins: a first soldier its own, any other the kind
		// of the weapon it carries (the monster's WID).
		public static byte WeaponKinds(ushort iID)
		{
			int aKind;
			if (sOwnKind.TryGetValue(iID, out aKind)) return (byte)(1 << (aKind - 1));
			return KindBit(Monster(iID)?.WID ?? 0);
		}

		// A new soldier in the first free slot, with the next serial and the weapon kinds it wields; -1 when
		// storage is full.
		public static int AddSoldier(TBaseType iBase, ushort iID, ushort iLv)
		{
			int aFree = Array.FindIndex(iBase.ItemAy, x => x.ID == 0);
			if (aFree < 0) return -1;
			TSaveItem aItem = new TSaveItem(true);
			aItem.ID = iID;
			aItem.Lv = iLv;
			aItem.EMK = WeaponKinds(iID);
			aItem.NumStack = iBase.ItemAy.Max(x => x.NumStack) + 1;
			aItem.No2 = aItem.NumStack;
			aItem.No3 = aItem.NumStack;
			iBase.ItemAy[aFree] = aItem;
			return aFree;
		}

		// A soldier leaves storage: its weapons are no longer worn.
		public static void RemoveSoldier(TBaseType iBase, int iIdx)
		{
			TSaveItem aItem = iBase.ItemAy[iIdx];
			foreach (ushort aEquip in (aItem.EquipAy ?? new ushort[0]).Concat(new[] { aItem.Equip2 }))
				if (aEquip != 0) GMark.Is(ref iBase.EItemAy[aEquip - 1].Mark, 0, false);
			iBase.ItemAy[iIdx] = new TSaveItem(true);
		}
	}
}
