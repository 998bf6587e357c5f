// Stand-in game server's battle memory: the stage tables it reads from assets/ and each player's battle in progress.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace GameServer
{
	public partial class State
	{
		// A battle the server has let a player into: the stage, its rolled enemies and what it cost.
		public class Battle
		{
			public int mWarID;
			public ushort mEnergy;
			public GMsgWar.TWarData mData;
			public int mContinueCost;
		}

		// The battle each player (by ManID) is in, until its reward is taken.
		public readonly Dictionary<uint, Battle> mBattles = new Dictionary<uint, Battle>();
		public readonly Random mRandom = new Random();
		// Each player's Lubu fights, one count per Lubu stage in ID order.
		public readonly Dictionary<uint, byte[]> mLubuFights = new Dictionary<uint, byte[]>();

		static Dictionary<int, TFileWarDataC> sWarAy;
		static Dictionary<int, TFileYYWarDataC> sYYWarAy;
		static TFileMMonDataC[] sMMonAy;
		static TFileDMMonsterDataC[] sDMMonAy;
		static Dictionary<int, TFilePlayerStatusAddC> sLevelAy;

		// A table of the game's bundles (Pad_<bundle>.unity3d/<name>.xml) as the client reads it.
		static T[] LoadTable<T>(string iBundle, string iName)
		{
			string aPath = Path.Combine(Program.FindAssets(), "StreamingAssets", "Android", "Pad_" + iBundle + ".unity3d", iName + ".xml");
			if (!File.Exists(aPath)) return new T[0];
			using (StreamReader aReader = new StreamReader(aPath))
				return (T[])new XmlSerializer(typeof(T[])).Deserialize(aReader) ?? new T[0];
		}

		public static Dictionary<int, TFileWarDataC> WarAy
		{
			get { return sWarAy ??= LoadTable<TFileWarDataC>("SangoGemWar", "SangoGemWar").GroupBy(w => w.ID).ToDictionary(g => g.Key, g => g.First()); }
		}

		public static Dictionary<int, TFileYYWarDataC> YYWarAy
		{
			get { return sYYWarAy ??= LoadTable<TFileYYWarDataC>("SangoGemYYWar", "SangoGemYYWar").GroupBy(w => w.ID).ToDictionary(g => g.Key, g => g.First()); }
		}

		// The map monsters, the enemies of the stages.
		public static TFileMMonDataC[] MMonAy
		{
			get { return sMMonAy ??= LoadTable<TFileMMonDataC>("SangoGemMMon", "SangoGemMMon"); }
		}

		public static Dictionary<int, TFilePlayerStatusAddC> LevelAy
		{
			get { return sLevelAy ??= LoadTable<TFilePlayerStatusAddC>("SangoGemPlayerStatusAdd", "SangoGemPlayerStatusAdd").GroupBy(l => l.LV).ToDictionary(g => g.Key, g => g.First()); }
		}

		// The boss groups: a stage's last round is one of them, the boss in its middle.
		public static TFileDMMonsterDataC[] DMMonAy
		{
			get { return sDMMonAy ??= LoadTable<TFileDMMonsterDataC>("SangoGemDMMon", "SangoGemDMMon"); }
		}

		// The tutorial's stages (war kind 2, the kind the guide opens: MMainWarUI.MoveToSecondWar) are guided.
		public static bool IsGuided(int iWarID)
		{
			TFileWarDataC aWar;
			return WarAy.TryGetValue(iWarID, out aWar) && aWar.WKD == 2;
		}

		public static TFileMMonDataC FindMMon(int iID)
		{
			return MMonAy.FirstOrDefault(m => m.ID == iID);
		}

		// The enemies of a stage, per round: one to three map monsters in each of iRounds rounds, the last round
		// being the boss group whose middle soldier is the stage's boss (iBoss; else the monsters of that soldier);
		// each drops a treasure (mark bit 0) or is captured (bit 1) by chance. A guided stage (iGuided) is made for its
		// guide and leaves nothing to chance: its boss round is the boss's first group, each other round all the
		// map monsters of the boss in table order, and nothing drops.
		public GMsgWar.TWarData RollStage(int iRounds, int iBoss, bool iGuided = false)
		{
			TFileMMonDataC[] aBossAy = MMonAy.Where(m => iBoss != 0 && m.MID == iBoss).ToArray();
			TFileDMMonsterDataC[] aGroupAy = DMMonAy.Where(g => g.MDataAy != null && g.MDataAy.Length > 0 && g.MDataAy[(g.MDataAy.Length - 1) / 2].MID == iBoss).ToArray();
			GMsgWar.TWarData aData = new GMsgWar.TWarData { Bonus = 0, DataAy = new GMsgWar.TWarRound[Math.Max(1, iRounds)] };
			// an enemy's treasure (bit 0) and capture (bit 1)
			byte Mark() { return iGuided ? (byte)0 : (byte)((mRandom.Next(100) < 30 ? 1 : 0) | (mRandom.Next(100) < 20 ? 2 : 0)); }
			for (int r = 0; r < aData.DataAy.Length; r++)
			{
				if (r == aData.DataAy.Length - 1 && aGroupAy.Length > 0)
				{
					// one place per monster of the group, each naming the group, with its own drop
					TFileDMMonsterDataC aGroup = aGroupAy[iGuided ? 0 : mRandom.Next(aGroupAy.Length)];
					aData.DataAy[r] = new GMsgWar.TWarRound { DataAy = aGroup.MDataAy.Select(m => new GMsgWar.TWarMon { ID = (ushort)aGroup.ID,
						MK = Mark() }).ToArray() };
					continue;
				}
				TFileMMonDataC[] aMonAy = (r == aData.DataAy.Length - 1 || iGuided) && aBossAy.Length > 0 ? aBossAy : MMonAy;
				int aCount = aMonAy.Length == 0 ? 0 : iGuided ? aMonAy.Length : mRandom.Next(1, 4);
				aData.DataAy[r] = new GMsgWar.TWarRound { DataAy = new GMsgWar.TWarMon[aCount] };
				for (int i = 0; i < aCount; i++)
					aData.DataAy[r].DataAy[i] = new GMsgWar.TWarMon { ID = (ushort)aMonAy[iGuided ? i : mRandom.Next(aMonAy.Length)].ID, MK = Mark() };
			}
			return aData;
		}

		// Experience in, levels out: each level reached adds what its row of the level table gives.
		public static void AddExp(ref TBaseType ioBase, int iExp)
		{
			ioBase.EXP += (uint)Math.Max(0, iExp);
			TFilePlayerStatusAddC aRow;
			while (LevelAy.TryGetValue(ioBase.LV, out aRow) && aRow.EXP > 0 && ioBase.EXP >= aRow.EXP && LevelAy.ContainsKey(ioBase.LV + 1))
			{
				ioBase.EXP -= aRow.EXP;
				ioBase.LV++;
				TFilePlayerStatusAddC aNext = LevelAy[ioBase.LV];
				ioBase.MaxBoxNum += aNext.SLG;
				ioBase.MaxEnergy = (byte)Math.Min(255, ioBase.MaxEnergy + aNext.POG);
				ioBase.Energy += aNext.POG;
				ioBase.LeadPower += aNext.LPG;
				ioBase.MaxFNum = (byte)Math.Min(255, ioBase.MaxFNum + aNext.FRG);
				ioBase.MaxEBoxNum += aNext.EQG;
			}
		}

		// A won tool into the first free tool slot; false when there is none.
		public static bool AddTool(TBaseType iBase, ushort iID)
		{
			return GiveWeapon(iBase, iID).mKind == 2;
		}
	}
}
