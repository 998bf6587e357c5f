// Stand-in game server: the store (main 6: diamond purchases, point cards) and the gifts and bonuses (main 8).
namespace GameServer
{
	public partial class SocketServer
	{
		partial void RegisterStore()
		{
			On(1, 11, (s, p) => { byte aKind = p.Byte(); s.Send(new Packet(1, 11).Put(aKind).Put(mState.StoredValue(aKind))); });
			On(6, 1, StoreBuy);
			On(6, 7, BuyPoint);
			On(8, 1, GetBouns);
			On(8, 2, GetGift);
		}

		// 6/1: byte kind; int cost. byte result; byte kind; [1: dword diamonds left; kind 3/4: word slots added].
		// A stamina refill is followed by the new stamina (3/8), a siege reset by the reset stage (5/4).
		void StoreBuy(Session iSession, Packet iPacket)
		{
			byte aKind = iPacket.Byte();
			int aCost = iPacket.Int();
			if (iSession.mPlayer == null)
			{
				iSession.Send(new Packet(6, 1).Put((byte)0).Put(aKind));
				return;
			}
			byte aResult = mState.StoreBuy(iSession.mPlayer, aKind, aCost);
			TBaseType aBase = iSession.mPlayer.mBase;
			Packet aAnswer = new Packet(6, 1).Put(aResult).Put(aKind);
			if (aResult == State.BuyOk)
			{
				aAnswer.Put(aBase.KeepData.Diamond);
				if (aKind == 3 || aKind == 4) aAnswer.Put(State.SlotsPerBuy);
			}
			iSession.Send(aAnswer);
			if (aResult != State.BuyOk) return;
			if (aKind == 1) iSession.Send(new Packet(3, 8).Put(aBase.Energy).Put(aBase.MaxEnergy));
			if (aKind == 6) iSession.Send(new Packet(5, 4).Put(aBase.NPID).Put(aBase.NPNum));
		}

		// 6/7: wstr card; wstr password; byte provider. byte result; [1: dword diamonds; dword diamonds bought].
		void BuyPoint(Session iSession, Packet iPacket)
		{
			string aCard = iPacket.Str();
			string aPassword = iPacket.Str();
			byte aProvider = iPacket.Byte();
			if (iSession.mPlayer == null)
			{
				iSession.Send(new Packet(6, 7).Put(State.CardUnpaid));
				return;
			}
			byte aResult = mState.BuyPoint(iSession.mPlayer, aCard, aPassword, aProvider);
			Packet aAnswer = new Packet(6, 7).Put(aResult);
			if (aResult == State.CardPaid) aAnswer.Put(iSession.mPlayer.mBase.KeepData.Diamond).Put(iSession.mPlayer.mBase.KeepData.AddDia);
			iSession.Send(aAnswer);
		}

		// 8/1: word tier mark; byte bonus id. byte result; [1: reward].
		void GetBouns(Session iSession, Packet iPacket)
		{
			ushort aMark = iPacket.Word();
			byte aBonus = iPacket.Byte();
			State.Reward aReward = null;
			byte aResult = iSession.mPlayer == null ? (byte)0 : mState.GetBonus(iSession.mPlayer, aMark, aBonus, out aReward);
			iSession.Send(PutReward(new Packet(8, 1).Put(aResult), aResult == 1 ? aReward : null));
		}

		// 8/2: byte gift index. byte result; [1: reward].
		void GetGift(Session iSession, Packet iPacket)
		{
			byte aIdx = iPacket.Byte();
			State.Reward aReward = null;
			byte aResult = iSession.mPlayer == null ? (byte)0 : mState.GetGift(iSession.mPlayer, aIdx, out aReward);
			iSession.Send(PutReward(new Packet(8, 2).Put(aResult), aResult == 1 ? aReward : null));
		}

		// The reward block: byte kind; 1 json<TSaveItem>, 2 json<TSaveEItem>, 0 nothing. None after a refusal.
		static Packet PutReward(Packet iPacket, State.Reward iReward)
		{
			if (iReward == null) return iPacket;
			iPacket.Put(iReward.mKind);
			if (iReward.mKind == 1) iPacket.PutJson(iReward.mItem);
			if (iReward.mKind == 2) iPacket.PutJson(iReward.mEItem);
			return iPacket;
		}

		// On a player data refresh of kind 4 sub 0 (the gift button and panel): the novice gift while it is offered
		// (8/4: byte 1; byte next step; dword seconds to it; reward kind 3 diamonds; byte 2 when it was taken before),
		// else the online gift when it is ready (8/4 as above with reward kind 4 gold), and the login gift mark when
		// it changes (6/4).
		void OnlineGift(Session iSession)
		{
			State.Player aPlayer = iSession.mPlayer;
			byte aNovice = mState.TakeNoviceGift(aPlayer);
			if (aNovice == 1) iSession.Send(new Packet(8, 4).Put(aNovice).Put(mState.Online(aPlayer).mStep).Put(mState.OnlineSeconds(aPlayer)).Put((byte)3).Put(State.NoviceDiamonds));
			if (aNovice == 2) iSession.Send(new Packet(8, 4).Put(aNovice));
			if (aNovice != 0) return;
			int aMoney = mState.TakeOnlineGift(aPlayer);
			if (aMoney == 0) return;
			iSession.Send(new Packet(8, 4).Put((byte)1).Put(mState.Online(aPlayer).mStep).Put(mState.OnlineSeconds(aPlayer)).Put((byte)4).Put(aMoney));
			if (aPlayer.mBase.KeepData.LoginGiftMark == 0) iSession.Send(new Packet(6, 4).Put((byte)0));
		}

		// The gifts block (1/10 kind 106): byte n; n x json<TGiftType>.
		Packet PutGifts(Packet iPacket, State.Player iPlayer)
		{
			System.Collections.Generic.List<TGiftType> aGifts = mState.Gifts(iPlayer);
			iPacket.Put((byte)aGifts.Count);
			foreach (TGiftType aGift in aGifts) iPacket.PutJson(aGift);
			return iPacket;
		}
	}
}
