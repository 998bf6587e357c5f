// Stand-in game server's memory of guilds: the guilds, their members and applicants, resources and buildings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace GameServer
{
	public partial class State
	{
		public class GuildMember
		{
			public Player mPlayer;
			public byte mPost;              // 1 leader, 2 assistant, 0 member
			public int mAllGranary, mContribution, mMonContribution, mDayContribution, mDayGranary, mDayStuff, mExchange;
		}

		public class Guild
		{
			public ushort mID;
			public string mName, mManifesto = "", mBillboard = "";
			public byte mLV = 1, mDismissDay, mLowMemDay;
			public int mGranary, mContribution, mGlory, mRes;
			public readonly GuildMember[] mMembers = new GuildMember[GuildMemberSlots];
			public readonly Player[] mApplicants = new Player[GuildApplySlots];
			// The guild boss: keys that open a stage, how often glory and resources opened one today, the stage open
			// (null none), its health, when it opened, the members in the fight and the damage each did.
			public ushort mKeys;
			public byte mGloSpend, mResSpend;
			public BossStage mBoss;
			public uint mBossHP;
			public DateTime mBossOpen;
			public readonly HashSet<Player> mInBoss = new HashSet<Player>();
			public readonly Dictionary<Player, uint> mInjure = new Dictionary<Player, uint>();
			// The last beaten boss's last hit and the first three by damage.
			public Player mLastHit;
			public List<Player> mBossRank = new List<Player>();

			public IEnumerable<GuildMember> Members { get { return mMembers.Where(m => m != null); } }
			public GuildMember Leader { get { return Members.FirstOrDefault(m => m.mPost == 1); } }
			public int Place(Player iPlayer) { return Array.FindIndex(mMembers, m => m != null && m.mPlayer == iPlayer); }
			public GuildMember Member(Player iPlayer) { int i = Place(iPlayer); return i < 0 ? null : mMembers[i]; }
		}

		// A player's investments in the guild buildings (experience and today's count per building kind).
		public class Building
		{
			public readonly int[] mExp = new int[5];
			public readonly byte[] mCount = new byte[5];
		}

		// A stage of the guild boss fight list: id (its last digit the level), name, the boss (a soldier id), what
		// opening it costs in glory or in the guild's resources (each so many times a day) and the boss's health.
		public class BossStage
		{
			public int mID, mBoss, mGloCost, mResCost;
			public byte mGloTime, mResTime;
			public string mName;
			public uint mHP;
		}

		public static readonly BossStage[] sBossStages =
		{
			new BossStage { mID = 11, mName = "Bandit camp", mBoss = 1, mGloCost = 100, mGloTime = 1, mResCost = 100, mResTime = 1, mHP = 3000 },
			new BossStage { mID = 12, mName = "Rebel fort", mBoss = 5, mGloCost = 300, mGloTime = 1, mResCost = 300, mResTime = 1, mHP = 9000 },
		};

		public const int GuildMemberSlots = 50, GuildApplySlots = 20, MaxAssistants = 2;
		// What founding a guild takes, and the level a player needs to apply to one.
		public const int GuildCreateLevel = 50, GuildCreateDiamond = 1500, GuildCreateMoney = 500000, GuildApplyLevel = 15;
		public const int GuildNameLength = 16, GuildManifestoLength = 100, GuildBillboardLength = 200, GuildDismissDays = 3;

		public readonly List<Guild> mGuildAy = new List<Guild>();
		public readonly Dictionary<uint, Building> mBuildingAy = new Dictionary<uint, Building>();
		ushort mNextGuildID = 1;

		public Guild GetGuild(ushort iID) { return mGuildAy.FirstOrDefault(g => g.mID == iID); }
		public Guild GuildOf(Player iPlayer) { return iPlayer.mBase.Gang.GangID == 0 ? null : GetGuild(iPlayer.mBase.Gang.GangID); }

		public Building BuildingOf(Player iPlayer)
		{
			Building aBuilding;
			if (!mBuildingAy.TryGetValue(iPlayer.mBase.ManID, out aBuilding)) mBuildingAy[iPlayer.mBase.ManID] = aBuilding = new Building();
			return aBuilding;
		}

		// What the player bought in the guild store today, by the store's count slot (0-9).
		public readonly Dictionary<uint, byte[]> mGuildStoreBuyAy = new Dictionary<uint, byte[]>();
		public byte[] GuildStoreBuys(Player iPlayer)
		{
			byte[] aBuys;
			if (!mGuildStoreBuyAy.TryGetValue(iPlayer.mBase.ManID, out aBuys)) mGuildStoreBuyAy[iPlayer.mBase.ManID] = aBuys = new byte[10];
			return aBuys;
		}

		public Guild CreateGuild(Player iLeader, string iName, string iManifesto)
		{
			Guild aGuild = new Guild { mID = mNextGuildID++, mName = iName, mManifesto = iManifesto };
			aGuild.mMembers[0] = new GuildMember { mPlayer = iLeader, mPost = 1 };
			mGuildAy.Add(aGuild);
			return aGuild;
		}

		// Members a guild of this level holds (the guild upgrade table).
		public static int MaxMembers(byte iLV)
		{
			TGuildUpgradeData[] aTable = Table<TGuildUpgradeData>("SangoGemGuildUpgrade");
			foreach (TGuildUpgradeData aRow in aTable) if (aRow.LV == iLV) return Math.Min((int)aRow.MaxPeopleNumber, GuildMemberSlots);
			return GuildMemberSlots;
		}

		// A guild rises a level once its contribution (its activity) and granary reach what its level's row asks
		// (the guild info shows them as the needs), while the table has a next level.
		public static bool CanRise(Guild iGuild)
		{
			TGuildUpgradeData[] aTable = Table<TGuildUpgradeData>("SangoGemGuildUpgrade");
			int aRow = Array.FindIndex(aTable, r => r.LV == iGuild.mLV);
			return aRow >= 0 && aTable.Any(r => r.LV == iGuild.mLV + 1) && iGuild.mContribution >= aTable[aRow].Active && iGuild.mGranary >= aTable[aRow].Granary;
		}

		// The guild as the client keeps it (GManData.GuildData).
		public TGangDataType GangData(Guild iGuild, DateTime iClock)
		{
			TGangDataType aData = new TGangDataType();
			aData.ID = iGuild.mID;
			aData.Name = iGuild.mName;
			aData.LV = iGuild.mLV;
			aData.Granary = iGuild.mGranary;
			aData.Contribution = iGuild.mContribution;
			aData.ChairManID = iGuild.Leader == null ? 0 : (int)iGuild.Leader.mPlayer.mBase.ManID;
			aData.DismissDay = iGuild.mDismissDay;
			aData.LowMemDay = iGuild.mLowMemDay;
			aData.Manifesto = (WideChar100)iGuild.mManifesto;
			aData.Billboard = (WideChar200)iGuild.mBillboard;
			aData.Member = iGuild.mMembers.Select(m => MemberType(m, iClock)).ToArray();
			aData.ApplyManID = iGuild.mApplicants.Select(p => p == null ? 0 : (int)p.mBase.ManID).ToArray();
			return aData;
		}

		public TMemberType MemberType(GuildMember iMember, DateTime iClock)
		{
			TMemberType aType = new TMemberType();
			if (iMember == null) return aType;
			aType.mManID = (int)iMember.mPlayer.mBase.ManID;
			aType.mName = iMember.mPlayer.mName;
			aType.mLevel = iMember.mPlayer.mBase.LV;
			aType.mPost = iMember.mPost;
			aType.mAllGranary = iMember.mAllGranary;
			aType.mContribution = iMember.mContribution;
			aType.mMonContribution = iMember.mMonContribution;
			aType.mDayContribution = iMember.mDayContribution;
			aType.mDayGranary = iMember.mDayGranary;
			aType.mDayStuff = iMember.mDayStuff;
			aType.mExchange = iMember.mExchange;
			aType.mOnline = (byte)(iMember.mPlayer.mSession != null ? 1 : 0);
			aType.mMData = Leader(iMember.mPlayer);
			aType.mDateTime = new TDateTime(LastOnline(iMember.mPlayer, iClock));
			return aType;
		}

		// The leading soldier of the player's fighting team.
		public static TFMonsterData Leader(Player iPlayer)
		{
			TBaseType aBase = iPlayer.mBase;
			return (TFMonsterData)aBase.ItemAy[Math.Max(0, aBase.TeamDataAy[aBase.FightTeamIDX].DataAy[0] - 1)];
		}

		// A data table of assets/ (StreamingAssets/Android/Pad_<name>.unity3d/<name>.xml), as the client reads it.
		static readonly Dictionary<string, object> sTables = new Dictionary<string, object>();
		public static T[] Table<T>(string iName)
		{
			lock (sTables)
			{
				object aTable;
				if (sTables.TryGetValue(iName, out aTable)) return (T[])aTable;
				string aPath = Path.Combine(Program.FindAssets(), "StreamingAssets", "Android", "Pad_" + iName + ".unity3d", iName + ".xml");
				T[] aRows = new T[0];
				if (File.Exists(aPath))
					using (FileStream aFile = File.OpenRead(aPath)) aRows = (T[])new XmlSerializer(typeof(T[])).Deserialize(aFile);
				sTables[iName] = aRows;
				return aRows;
			}
		}
	}
}
