// Stand-in game server's memory: accounts, web accounts, players and their soldiers. Nothing is kept on disk.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class State
	{
		public class Sever
		{
			public string Num, Name;
			public byte State;
		}

		// A game-server login (the device login or the login a web account hands out).
		public class Account
		{
			public string mLogin, mPassword;
			public Player mPlayer;
		}

		// A web account (registered ID, Facebook id or store id) and the game login it is bound to.
		public class WebAccount
		{
			public string mID, mPassword, mKind;
			public Account mLogin;
		}

		public class Player
		{
			public TBaseType mBase;
			public string mName;
			public Session mSession;
			public float mX, mY, mZ;
			public byte mFloor, mInGuild, mStatus;
			// The soldier book's marks: bit MCN-1 of each soldier the player has had.
			public byte[] mHadCollect = new byte[305];
		}

		// The first soldier of each player kind (the role picked at creation, 1-4: the login map's
		// heroes in their order, whose NPC is the soldier).
		public static readonly ushort[] sFirstSoldier = { 1, 9, 5, 10028 };
		// The GameMark bit of each player kind: the lobby shows the portrait of the role marked.
		public static readonly int[] sRoleMark = { 4, 2, 3, 12 };
		// The weapon of the tutorial's first prize pack, per first soldier (MNewUserGuide.CreatePrize); the pack
		// is paid on the client only, so the server gives its weapon with the soldier of the same pack.
		public static readonly ushort[] sFirstWeapon = { 2215, 2419, 2416, 2052 };
		// The first soldier's companions (GManData.SetBeginnerData), per player kind: four in the first team beside
		// it, each wearing the weapon of the same place, then a spare.
		public static readonly ushort[][] sFirstMates = { new ushort[] { 238, 238, 238, 238, 239 }, new ushort[] { 232, 232, 232, 232, 233 },
			new ushort[] { 235, 235, 235, 235, 236 }, new ushort[] { 244, 244, 244, 244, 246 } };
		public static readonly ushort[][] sMateWeapons = { new ushort[] { 2402, 3001, 2602, 3402 }, new ushort[] { 2201, 2002, 2602, 3402 },
			new ushort[] { 3203, 2801, 2602, 3402 }, new ushort[] { 2201, 2002, 2602, 3402 } };
		public const int MaxNameLength = 6;

		public readonly List<Sever> mSeverAy = new List<Sever> { new Sever { Num = "1", Name = "Local", State = 1 } };
		// The server's notices, shown on the welcome screen after each login.
		public readonly List<string> mBulletinAy = new List<string> { "Welcome to the Local server!" };
		public readonly Dictionary<string, Account> mAccounts = new Dictionary<string, Account>();
		public readonly Dictionary<string, WebAccount> mWebAccounts = new Dictionary<string, WebAccount>();
		public readonly List<Player> mPlayers = new List<Player>();
		uint mNextManID = 1001;

		public Account GetAccount(string iLogin, string iPassword)
		{
			Account aAccount;
			if (!mAccounts.TryGetValue(iLogin, out aAccount))
			{
				aAccount = new Account { mLogin = iLogin, mPassword = iPassword };
				mAccounts[iLogin] = aAccount;
			}
			return aAccount;
		}

		// 1 ok, 2 taken, 3 not allowed (empty, too long or not letters and digits).
		public byte CheckName(string iName)
		{
			if (string.IsNullOrEmpty(iName) || iName.Length > MaxNameLength || !iName.All(char.IsLetterOrDigit)) return 3;
			if (mPlayers.Any(p => p.mName == iName)) return 2;
			return 1;
		}

		// A new character with its first soldier, as a beginner starts.
		public Player CreatePlayer(Account iAccount, TCreateRole iRole)
		{
			TBaseType aBase = new TBaseType();
			aBase.ManID = mNextManID++;
			aBase.Name = new WideChar16(iRole.Name);
			aBase.LV = 1;
			aBase.LeadPower = 21;
			aBase.Energy = 120;
			aBase.MaxEnergy = 120;
			aBase.MaxBoxNum = 20;
			aBase.MaxEBoxNum = 20;
			aBase.MaxFNum = 20;
			aBase.NFID = 101;
			aBase.NPID = 40001;
			aBase.Money = 1000;
			aBase.Edicts = 1;
			aBase.KeepData.Diamond = 10;
			aBase.GameMark = new byte[8];
			aBase.DayMark = new byte[8];
			aBase.MtarialAy = new byte[5];
			aBase.UGEAy = new byte[5];
			aBase.GreetFlag = new byte[100];
			aBase.RegardFlag = new byte[100];
			aBase.PushMapTBoxMark = new byte[10];
			aBase.BPMAy = new byte[10];
			aBase.BPSAy = new TBonusPlayType[0];
			aBase.FriendAy = new TFriendUpTimeType[0];
			aBase.TeamDataAy = new TTeamDataType2[5];
			for (int i = 0; i < aBase.TeamDataAy.Length; i++) aBase.TeamDataAy[i] = new TTeamDataType2(new ushort[] { 1, 0, 0, 0, 0 });
			aBase.PvPTeam = new ushort[] { 1, 0, 0, 0, 0 };
			aBase.PvPTeam2 = new ushort[] { 1, 0, 0, 0, 0 };
			aBase.PvPTeam3 = new ushort[] { 1, 0, 0, 0, 0 };
			aBase.DBattleTeam = new ushort[10];
			aBase.DSPVP.Combo = new ushort[3];
			aBase.DBattleTeam[0] = 1;
			aBase.ItemAy = new TSaveItem[211];
			for (int i = 0; i < aBase.ItemAy.Length; i++) aBase.ItemAy[i] = new TSaveItem(true);
			aBase.EItemAy = new TSaveEItem[311];
			GMark.Is(ref aBase.GameMark, sRoleMark[RoleIndex(iRole.PlayerKind)], true);
			aBase.ItemAy[0].ID = FirstSoldier(iRole.PlayerKind);
			aBase.ItemAy[0].Lv = 1;
			aBase.ItemAy[0].NumStack = 1;
			// the leader wields its own weapon kind and its prize weapon's (GManData.SetBeginnerData)
			aBase.ItemAy[0].EMK = (byte)(WeaponKinds(aBase.ItemAy[0].ID) | KindBit(sFirstWeapon[RoleIndex(iRole.PlayerKind)]));
			GiveWeapon(aBase, sFirstWeapon[RoleIndex(iRole.PlayerKind)]);
			GiveMates(aBase, iRole.PlayerKind);
			Player aPlayer = new Player { mBase = aBase, mName = iRole.Name };
			mPlayers.Add(aPlayer);
			iAccount.mPlayer = aPlayer;
			return aPlayer;
		}

		// The companions of the first soldier: each worn weapon's kind is one the companion may wield (EMK, FWP).
		static void GiveMates(TBaseType iBase, byte iPlayerKind)
		{
			ushort[] aMates = sFirstMates[RoleIndex(iPlayerKind)], aWeapons = sMateWeapons[RoleIndex(iPlayerKind)];
			for (int i = 0; i < aMates.Length; i++)
			{
				int aIdx = AddSoldier(iBase, aMates[i], 1);
				if (i >= aWeapons.Length) continue;
				uint aNo = GiveWeapon(iBase, aWeapons[i]).mEItem.No;
				int aSlot = Array.FindIndex(iBase.EItemAy, x => x.ID != 0 && x.No == aNo);
				GMark.Is(ref iBase.EItemAy[aSlot].Mark, 0, true);
				iBase.ItemAy[aIdx].EquipAy[0] = (ushort)(aSlot + 1);
				iBase.ItemAy[aIdx].EMK |= KindBit(aWeapons[i]);
				iBase.ItemAy[aIdx].FWP |= KindBit(aWeapons[i]);
			}
			iBase.TeamDataAy[0].DataAy = new ushort[] { 1, 2, 3, 4, 5 };
		}

		public static ushort FirstSoldier(byte iPlayerKind)
		{
			return sFirstSoldier[RoleIndex(iPlayerKind)];
		}

		static int RoleIndex(byte iPlayerKind)
		{
			return Math.Clamp(iPlayerKind, (byte)1, (byte)sFirstSoldier.Length) - 1;
		}
	}
}
