// Stand-in game server's store and rewards: diamond prices, the gifts waiting for each player, the gift titles the
// web hands out, the bonus table (SangoGemBonus), the online and novice gifts, the point event and the point cards,
// which are never paid here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class State
	{
		// Store purchase results (6/1): 1 bought, 2 diamonds short, 3 limit reached.
		public const byte BuyOk = 1, BuyShort = 2, BuyLimit = 3;
		// Slots a slot purchase adds (the client's slot prices step every 5 slots).
		public const ushort SlotsPerBuy = 5;
		// Point card results (6/7): 1 paid; 2 the card was not paid (no card service here).
		public const byte CardPaid = 1, CardUnpaid = 2;
		// Diamonds a paid point card gives.
		public const uint CardDiamonds = 150;

		// The server's switches (1/11) by kind: 4 opens the top-up rows of the store (purchases still answer unpaid).
		public readonly Dictionary<byte, byte> mSwitchAy = new Dictionary<byte, byte> { { 4, 1 } };

		public byte StoredValue(byte iKind)
		{
			byte aOn;
			return mSwitchAy.TryGetValue(iKind, out aOn) ? aOn : (byte)0;
		}

		// Point cards are never paid: only a test's own call may set this, to see a paid card.
		public bool mTestCardsPaid;

		// The gift titles (id, title) the web gift call lists; a gift's TextID names one of them.
		public readonly List<KeyValuePair<int, string>> mGiftTitleAy = new List<KeyValuePair<int, string>>
		{
			new KeyValuePair<int, string>(1, "Welcome gift"),
			new KeyValuePair<int, string>(2, "Store opening gift"),
			new KeyValuePair<int, string>(3, "Recruit gift"),
		};

		// The gifts waiting for each player (by ManID); a player starts with the welcome gifts.
		readonly Dictionary<uint, List<TGiftType>> mGiftAy = new Dictionary<uint, List<TGiftType>>();

		static Dictionary<int, TFileBonusPrizeDataC> sBonusAy;

		public static Dictionary<int, TFileBonusPrizeDataC> BonusAy
		{
			get { return sBonusAy ?? (sBonusAy = ReadTable<TFileBonusPrizeDataC>("Pad_SangoGemBonus.unity3d", "SangoGemBonus.xml", x => x.ID)); }
		}

		public List<TGiftType> Gifts(Player iPlayer)
		{
			List<TGiftType> aGifts;
			if (!mGiftAy.TryGetValue(iPlayer.mBase.ManID, out aGifts))
			{
				aGifts = new List<TGiftType>
				{
					new TGiftType { Kind = 13, TextID = 1, Value1 = 50 },
					new TGiftType { Kind = 1, TextID = 2, Value1 = 5000 },
					new TGiftType { Kind = 5, TextID = 3, Value1 = 1 },
				};
				mGiftAy[iPlayer.mBase.ManID] = aGifts;
			}
			return aGifts;
		}

		// The online gift of each player (by ManID): the next gift step and when it is ready. It is given only while
		// a login gift is waiting (KeepData.LoginGiftMark not 0); a player starts with none, so the lobby's gift
		// button offers the timed events (TActivityGiftTime.GetAwardMode); after the last step the mark is cleared.
		public const byte OnlineSteps = 3;
		public const int OnlineWait = 600, OnlineMoney = 1000;

		public class OnlineGift
		{
			public byte mStep;
			public DateTime mReady;
		}

		readonly Dictionary<uint, OnlineGift> mOnlineAy = new Dictionary<uint, OnlineGift>();

		public OnlineGift Online(Player iPlayer)
		{
			OnlineGift aGift;
			if (!mOnlineAy.TryGetValue(iPlayer.mBase.ManID, out aGift))
			{
				aGift = new OnlineGift { mStep = 1, mReady = DateTime.Now };
				mOnlineAy[iPlayer.mBase.ManID] = aGift;
			}
			return aGift;
		}

		public uint OnlineSeconds(Player iPlayer)
		{
			return (uint)Math.Max(0, Math.Ceiling((Online(iPlayer).mReady - DateTime.Now).TotalSeconds));
		}

		// Gives the online gift when it is ready: step n gives n x OnlineMoney gold, and the next step is ready
		// n x OnlineWait seconds later. 0 when there is none to give now.
		public int TakeOnlineGift(Player iPlayer)
		{
			OnlineGift aGift = Online(iPlayer);
			if (iPlayer.mBase.KeepData.LoginGiftMark == 0 || aGift.mStep > OnlineSteps || DateTime.Now < aGift.mReady) return 0;
			int aMoney = aGift.mStep * OnlineMoney;
			iPlayer.mBase.Money += aMoney;
			aGift.mReady = DateTime.Now.AddSeconds(aGift.mStep * OnlineWait);
			aGift.mStep++;
			if (aGift.mStep > OnlineSteps) iPlayer.mBase.KeepData.LoginGiftMark = 0;
			return aMoney;
		}

		// The server's clock: the machine's, moved by mClockShift (a test may move it to a timed event).
		public TimeSpan mClockShift;

		public DateTime Now
		{
			get { return DateTime.Now + mClockShift; }
		}

		// The new-player welfare gift of the midday window, as the client offers it (TActivityGiftTime): no login
		// gift waiting, the evaluate gift behind (KeepData.EverMark bit 3), no world boss at midday (DayMark bit
		// LimitActivityMark.Boss), and from 12:00 to 13:00 server time. Each player gets it once.
		public const int NoviceDiamonds = 50;

		readonly HashSet<uint> mNoviceTakenAy = new HashSet<uint>();

		// 0 the gift is not offered now; 1 given (NoviceDiamonds added); 2 already taken.
		public byte TakeNoviceGift(Player iPlayer)
		{
			TBaseType aBase = iPlayer.mBase;
			if (aBase.KeepData.LoginGiftMark != 0 || !GMark.Is(aBase.KeepData.EverMark, 3) || GMark.Is(aBase.DayMark, (int)LimitActivityMark.Boss) || Now.Hour != 12) return 0;
			if (!mNoviceTakenAy.Add(aBase.ManID)) return 2;
			aBase.KeepData.Diamond += NoviceDiamonds;
			iPlayer.mBase = aBase;
			return 1;
		}

		// The point event (the point web page, web ID 11): each player's event points (a player starts with
		// EventPointStart, all of them earned) and how often each gift of the event's tables was taken.
		public const int EventPointStart = 300;

		public class EventPoints
		{
			public int mNow = EventPointStart, mTotal = EventPointStart;
			public readonly Dictionary<int, int> mTakenAy = new Dictionary<int, int>();
		}

		readonly Dictionary<uint, EventPoints> mEventPointAy = new Dictionary<uint, EventPoints>();

		static Dictionary<int, TSupplyGiftData> sSupplyGiftAy;
		static Dictionary<int, TPointActSpecialGiftData> sSpecialGiftAy;

		// The exchange gifts and the special gifts, by row in file order.
		public static Dictionary<int, TSupplyGiftData> SupplyGiftAy
		{
			get { int i = 0; return sSupplyGiftAy ?? (sSupplyGiftAy = ReadTable<TSupplyGiftData>("Pad_SangoGemSupplyGift.unity3d", "SangoGemSupplyGift.xml", x => i++)); }
		}

		public static Dictionary<int, TPointActSpecialGiftData> SpecialGiftAy
		{
			get { int i = 0; return sSpecialGiftAy ?? (sSpecialGiftAy = ReadTable<TPointActSpecialGiftData>("Pad_SangoGemPointActSpecialGift.unity3d", "SangoGemPointActSpecialGift.xml", x => i++)); }
		}

		public EventPoints Points(Player iPlayer)
		{
			EventPoints aPoints;
			if (!mEventPointAy.TryGetValue(iPlayer.mBase.ManID, out aPoints))
			{
				aPoints = new EventPoints();
				mEventPointAy[iPlayer.mBase.ManID] = aPoints;
			}
			return aPoints;
		}

		// The points line of the page: points now | points earned | times each exchange gift was taken (commas).
		public string PointLine(Player iPlayer)
		{
			EventPoints aPoints = Points(iPlayer);
			return aPoints.mNow + "|" + aPoints.mTotal + "|" + string.Join(",", SupplyGiftAy.Keys.OrderBy(k => k).Select(k => aPoints.mTakenAy.TryGetValue(3000 + k, out int n) ? n : 0));
		}

		// An exchange of the point web: iOrder 2 a special gift, 3 an exchange gift, row iItem. 0 done (its points
		// taken and its soldier given); else the reason the page shows: 1 too few points, 2 its limit reached,
		// 3 no such gift.
		public int ExchangePoints(Player iPlayer, int iOrder, int iItem)
		{
			TPointGiftData aGift;
			int aPrice;
			if (iOrder == 2 && SpecialGiftAy.ContainsKey(iItem))
			{
				aGift = SpecialGiftAy[iItem].DataAy[0];
				aPrice = SpecialGiftAy[iItem].Point;
			}
			else if (iOrder == 3 && SupplyGiftAy.ContainsKey(iItem))
			{
				aGift = SupplyGiftAy[iItem].DataAy[0];
				aPrice = aGift.Point;
			}
			else return 3;
			EventPoints aPoints = Points(iPlayer);
			int aTaken;
			aPoints.mTakenAy.TryGetValue(iOrder * 1000 + iItem, out aTaken);
			if (aGift.BuyCountLimit != 0 && aTaken >= aGift.BuyCountLimit) return 2;
			if (aPoints.mNow < aPrice) return 1;
			aPoints.mNow -= aPrice;
			aPoints.mTakenAy[iOrder * 1000 + iItem] = aTaken + 1;
			if (aGift.Kind == 1) AddSoldier(iPlayer.mBase, (ushort)aGift.ValueAy[0], 1);
			return 0;
		}

		// The daily stamina refills by VIP level, and the price of the next one by refills bought today.
		public static int EnergyLimit(byte iVIP)
		{
			if (iVIP == 0) return 1;
			if (iVIP < 4) return 4;
			if (iVIP < 6) return 10;
			if (iVIP < 8) return 20;
			return 40;
		}

		public static int EnergyPrice(byte iBought)
		{
			if (iBought < 4) return 40;
			if (iBought < 10) return 80;
			if (iBought < 20) return 120;
			if (iBought < 30) return 160;
			return 200;
		}

		public static int SoldierSlotPrice(ushort iBought) { return Math.Min((iBought / 5 / 4 + 1) * 30, 300); }
		public static int WeaponSlotPrice(ushort iBought) { return (iBought / 5 / 6 + 1) * 20; }

		// A store purchase of kind iKind: the price is the server's own for stamina and slots, else the price
		// the client names. On BuyOk the diamonds are taken and the purchase is made.
		public byte StoreBuy(Player iPlayer, byte iKind, int iCost)
		{
			TBaseType aBase = iPlayer.mBase;
			int aPrice = iCost;
			switch (iKind)
			{
			case 1:
				if (aBase.Energy >= aBase.MaxEnergy || aBase.BEC >= EnergyLimit(aBase.KeepData.VIP)) return BuyLimit;
				aPrice = EnergyPrice(aBase.BEC);
				break;
			case 3: aPrice = SoldierSlotPrice(aBase.KeepData.BuyBoxNum); break;
			case 4: aPrice = WeaponSlotPrice(aBase.KeepData.BuyEBoxNum); break;
			}
			if (aPrice < 0) return BuyLimit;
			if (aBase.KeepData.Diamond < aPrice) return BuyShort;
			aBase.KeepData.Diamond -= (uint)aPrice;
			switch (iKind)
			{
			case 1:
				aBase.Energy = aBase.MaxEnergy;
				aBase.BEC++;
				break;
			case 3: aBase.KeepData.BuyBoxNum += SlotsPerBuy; break;
			case 4: aBase.KeepData.BuyEBoxNum += SlotsPerBuy; break;
			case 6: aBase.NPNum = 0; break;
			case 10: aBase.BPVPCHNum++; break;
			}
			iPlayer.mBase = aBase;
			return BuyOk;
		}

		// The VIP level of the diamonds bought in all (as the client's VIP table).
		public static byte VIP(uint iAddDia)
		{
			uint[] aSteps = { 60, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 500000 };
			return (byte)aSteps.Count(x => iAddDia >= x);
		}

		// A point card: unpaid, unless a test has set the cards paid; a paid card adds its diamonds.
		public byte BuyPoint(Player iPlayer, string iCard, string iPassword, byte iProvider)
		{
			if (!mTestCardsPaid || iCard == "" || iPassword == "" || iProvider < 1 || iProvider > 3) return CardUnpaid;
			iPlayer.mBase.KeepData.Diamond += CardDiamonds;
			iPlayer.mBase.KeepData.AddDia += CardDiamonds;
			iPlayer.mBase.KeepData.VIP = VIP(iPlayer.mBase.KeepData.AddDia);
			return CardPaid;
		}

		// The player's value a bonus condition (eBonusCond) compares, and whether tier iTier is reached.
		static bool BonusReached(TBaseType iBase, TFileBonusPrizeDataC iBonus, int iTier)
		{
			int aNeed = iBonus.ItemAy[iTier].RValue;
			switch ((eBonusCond)iBonus.RKind)
			{
			case eBonusCond.ADay: return iBase.ADay >= aNeed;
			case eBonusCond.CDay: return iBase.CDay >= aNeed;
			case eBonusCond.UserLv: return iBase.LV >= aNeed;
			case eBonusCond.UserGems: return iBase.KeepData.AddDia >= aNeed;
			case eBonusCond.UnlockNF: return iBase.NFID > aNeed;
			case eBonusCond.VIPLevel: return iBase.KeepData.VIP >= aNeed;
			case eBonusCond.UnlockPetNum:
			case eBonusCond.HasPetNum: return iBase.NowFNum >= aNeed;
			case eBonusCond.UserReputation: return iBase.Reputation >= aNeed;
			case eBonusCond.LoginDay: return iBase.NPID > aNeed;
			case eBonusCond.AwakeningEgg: return iBase.SPID > aNeed;
			case eBonusCond.PetAdventureMap: return iBase.HPID > aNeed;
			}
			return false;
		}

		// Bonus iBonusID's tier recorded by BPMAy bit iMarkID: 1 given (oReward the soldier or weapon it gives,
		// kind 0 for the rest, which the client adds itself), 2 no such tier, 3 already taken, 4 not reached.
		public byte GetBonus(Player iPlayer, ushort iMarkID, byte iBonusID, out Reward oReward)
		{
			oReward = new Reward();
			TFileBonusPrizeDataC aBonus;
			if (!BonusAy.TryGetValue(iBonusID, out aBonus) || aBonus.ItemAy == null) return 2;
			int aTier = Array.FindIndex(aBonus.ItemAy, x => x.MarkID == iMarkID);
			if (iMarkID == 0 || aTier < 0) return 2;
			TBaseType aBase = iPlayer.mBase;
			// Condition kind 2 (days in a row) keeps its tier bits the other way round: set = still to take.
			bool aTaken = GMark.Is(aBase.BPMAy, iMarkID - 1) != (aBonus.RKind == 2);
			if (aTaken) return 3;
			if (!BonusReached(aBase, aBonus, aTier)) return 4;
			GMark.Is(ref aBase.BPMAy, iMarkID - 1, aBonus.RKind != 2);
			TFileBonusData aTierData = aBonus.ItemAy[aTier];
			int v = aTierData.IValue;
			switch (aTierData.IKind)
			{
			case 1: aBase.KeepData.Diamond += (uint)v; break;
			case 2: aBase.Money += v; break;
			case 3: aBase.SMoney += v; break;
			case 4: aBase.GBrand += (byte)v; break;
			case 5: aBase.Edicts += (ushort)v; break;
			case 6: oReward = GiveSoldier(aBase, (ushort)v); break;
			case 7: oReward = GiveWeapon(aBase, (ushort)v); break;
			case 8: aBase.Reputation += (uint)v; break;
			case 9: aBase.MaxEnergy += (byte)v; break;
			case 10: aBase.FShip += (uint)v; break;
			case 11: aBase.LeadPower += (ushort)v; break;
			case 12: aBase.MaxFNum += (byte)v; break;
			case 13:
			case 14:
			case 15: aBase.UGEAy[aTierData.IKind - 13] += (byte)v; break;
			}
			iPlayer.mBase = aBase;
			return 1;
		}

		// Gift iIdx of the player's waiting gifts: 1 given (oReward the soldier or weapon, kind 0 for the rest,
		// which the client adds itself) and taken off the list; 2 no such gift.
		public byte GetGift(Player iPlayer, byte iIdx, out Reward oReward)
		{
			oReward = new Reward();
			List<TGiftType> aGifts = Gifts(iPlayer);
			if (iIdx >= aGifts.Count) return 2;
			TGiftType aGift = aGifts[iIdx];
			aGifts.RemoveAt(iIdx);
			TBaseType aBase = iPlayer.mBase;
			int v = aGift.Value1;
			switch (aGift.Kind)
			{
			case 1: aBase.Money += v; break;
			case 2: aBase.SMoney += v; break;
			case 3: aBase.GBrand += (byte)v; break;
			case 4: aBase.Edicts += (ushort)v; break;
			case 5: oReward = GiveSoldier(aBase, (ushort)v); break;
			case 6: oReward = GiveWeapon(aBase, (ushort)v); break;
			case 7:
			case 8:
			case 9:
			case 10:
			case 11: aBase.MtarialAy[aGift.Kind - 7] += (byte)v; break;
			case 13: aBase.KeepData.Diamond += (uint)v; break;
			case 14:
			case 15:
			case 16: aBase.UGEAy[aGift.Kind - 14] += (byte)v; break;
			case 17: aBase.Reputation += (uint)v; break;
			case 18: aBase.LeadPower += (ushort)v; break;
			case 19: aBase.MaxEnergy += (byte)v; break;
			case 20: aBase.FShip += (uint)v; break;
			case 23: aBase.MKey += (ushort)v; break;
			case 24: aBase.Badge += (ushort)v; break;
			}
			iPlayer.mBase = aBase;
			return 1;
		}

		// A reward block (GMsgGiftBouns.GetReward): kind 0 nothing, 1 a soldier, 2 a weapon.
		public class Reward
		{
			public byte mKind;
			public TSaveItem mItem;
			public TSaveEItem mEItem;
		}

		static Reward GiveSoldier(TBaseType iBase, ushort iID)
		{
			int aSlot = AddSoldier(iBase, iID, 1);
			return aSlot < 0 ? new Reward() : new Reward { mKind = 1, mItem = iBase.ItemAy[aSlot] };
		}

		static Reward GiveWeapon(TBaseType iBase, ushort iID)
		{
			int aFree = iBase.EItemAy == null ? -1 : Array.FindIndex(iBase.EItemAy, x => x.ID == 0);
			if (aFree < 0) return new Reward();
			TSaveEItem aItem = new TSaveEItem();
			aItem.ID = iID;
			aItem.No = iBase.EItemAy.Max(x => x.No) + 1;
			iBase.EItemAy[aFree] = aItem;
			return new Reward { mKind = 2, mEItem = aItem };
		}
	}
}
