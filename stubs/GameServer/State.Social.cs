// Stand-in game server's memory of the social side: friend lists, friend requests, last-online times,
// the lobby weather and who shook the phone today.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class State
	{
		// Friend slots per player (ManID): the slot is the friend's index, the bit of GreetFlag/RegardFlag.
		public readonly Dictionary<uint, uint[]> mFriendSlots = new Dictionary<uint, uint[]>();
		// Friend requests waiting per player (ManID of the asked player → ManIDs of who asked).
		public readonly Dictionary<uint, List<uint>> mFriendAsks = new Dictionary<uint, List<uint>>();
		public readonly Dictionary<uint, DateTime> mLastOnline = new Dictionary<uint, DateTime>();
		// The lobby weather (shaking the phone works only while it is on) and the gift a shake gives:
		// 1 bullions (money), 2 a red envelope (a diamond), 0 none.
		public bool mWeatherOpen = true;
		public eWeatherParticle mWeather = eWeatherParticle.WP_Sakura;
		public byte mShakeGift = 1;
		// The day each player last shook the phone.
		public readonly Dictionary<uint, DateTime> mShakeDay = new Dictionary<uint, DateTime>();
		// Friendship points for accepting a friend's greeting.
		public const int GreetFShip = 10;
		// The speaker picture of a game master's chat line; such players can't be whispered.
		public const ushort GMHeadPic = 10023;

		public Player FindPlayer(uint iManID)
		{
			return mPlayers.FirstOrDefault(p => p.mBase.ManID == iManID);
		}

		public Player FindPlayer(string iName)
		{
			return mPlayers.FirstOrDefault(p => p.mName == iName);
		}

		public uint[] FriendSlots(Player iPlayer)
		{
			uint[] aSlots;
			if (!mFriendSlots.TryGetValue(iPlayer.mBase.ManID, out aSlots))
			{
				aSlots = new uint[Math.Max((int)iPlayer.mBase.MaxFNum, 1)];
				mFriendSlots[iPlayer.mBase.ManID] = aSlots;
			}
			return aSlots;
		}

		// The friend's slot in the player's list, -1 if not a friend.
		public int FriendSlot(Player iPlayer, uint iFriendID)
		{
			return iFriendID == 0 ? -1 : Array.IndexOf(FriendSlots(iPlayer), iFriendID);
		}

		public bool IsFull(Player iPlayer)
		{
			return !FriendSlots(iPlayer).Contains(0u);
		}

		public List<uint> Asks(uint iManID)
		{
			List<uint> aList;
			if (!mFriendAsks.TryGetValue(iManID, out aList))
			{
				aList = new List<uint>();
				mFriendAsks[iManID] = aList;
			}
			return aList;
		}

		// Makes the two players friends, each in the first free slot of the other's list.
		public void MakeFriends(Player iA, Player iB)
		{
			Link(iA, iB);
			Link(iB, iA);
			Asks(iA.mBase.ManID).Remove(iB.mBase.ManID);
			Asks(iB.mBase.ManID).Remove(iA.mBase.ManID);
		}

		void Link(Player iPlayer, Player iFriend)
		{
			uint[] aSlots = FriendSlots(iPlayer);
			int aFree = Array.IndexOf(aSlots, 0u);
			aSlots[aFree] = iFriend.mBase.ManID;
			// A new friend in the slot starts with no greetings either way.
			GMark.Is(ref iPlayer.mBase.GreetFlag, aFree, false);
			GMark.Is(ref iPlayer.mBase.GreetFlag, aFree + 50, false);
			GMark.Is(ref iPlayer.mBase.RegardFlag, aFree, false);
			iPlayer.mBase.NowFNum = (byte)aSlots.Count(x => x != 0);
		}

		// Ends the friendship on both sides.
		public void Unfriend(Player iA, Player iB)
		{
			Unlink(iA, iB.mBase.ManID);
			Unlink(iB, iA.mBase.ManID);
		}

		void Unlink(Player iPlayer, uint iFriendID)
		{
			uint[] aSlots = FriendSlots(iPlayer);
			int aSlot = Array.IndexOf(aSlots, iFriendID);
			if (aSlot < 0) return;
			aSlots[aSlot] = 0;
			iPlayer.mBase.NowFNum = (byte)aSlots.Count(x => x != 0);
		}

		// When the player was last seen, as a client whose clock reads iClock (the server time it was last told):
		// a player online now is seen at that time, and none later.
		public DateTime LastOnline(Player iPlayer, DateTime iClock)
		{
			DateTime aTime;
			if (iPlayer.mSession != null || !mLastOnline.TryGetValue(iPlayer.mBase.ManID, out aTime) || aTime > iClock) return iClock;
			return aTime;
		}

		// The player as another player's list shows them: id, name, level and their lead soldier.
		public static TFMonsterInfoData FriendInfo(Player iPlayer)
		{
			TFMonsterInfoData aData = new TFMonsterInfoData();
			aData.Friend.ManID = iPlayer.mBase.ManID;
			aData.Friend.Name = new WideChar16(iPlayer.mName);
			aData.Friend.LV = iPlayer.mBase.LV;
			aData.FMonster = LeaderData(iPlayer);
			return aData;
		}

		public static TSaveItem LeaderItem(Player iPlayer)
		{
			TBaseType aBase = iPlayer.mBase;
			return aBase.ItemAy[Math.Max(0, aBase.TeamDataAy[aBase.FightTeamIDX].DataAy[0] - 1)];
		}

		public static TFMonsterData LeaderData(Player iPlayer)
		{
			TSaveItem aItem = LeaderItem(iPlayer);
			return new TFMonsterData(aItem.ID, aItem.Lv, aItem.Mark, aItem.HpBonus, aItem.AtkBonus, aItem.RhpBonus, aItem.EMK, aItem.FWP, aItem.Mark2);
		}

		// 1 a gift (with its effect: 1 bullions, 2 red envelope), 2 no gift, 3 already shaken today. The day is
		// kept here; a gift marks it in the player's record (GameMark bit 8), as the client does.
		public byte Shake(Player iPlayer, out byte oLuck)
		{
			oLuck = 0;
			DateTime aDay;
			if (mShakeDay.TryGetValue(iPlayer.mBase.ManID, out aDay) && aDay == DateTime.Today) return 3;
			if (!mWeatherOpen || mShakeGift == 0) return 2;
			mShakeDay[iPlayer.mBase.ManID] = DateTime.Today;
			GMark.Is(ref iPlayer.mBase.GameMark, 8, true);
			oLuck = mShakeGift;
			if (oLuck == 1) iPlayer.mBase.Money += 1000;
			else iPlayer.mBase.KeepData.Diamond += 1;
			return 1;
		}
	}
}
