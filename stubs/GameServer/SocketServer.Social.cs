// Stand-in game server: chat (7), friends (11), the phone shake (15), the friend list block (1/10 kind 104)
// and, beside the lobby handlers, the weather, waiting friend requests and other players' places.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class SocketServer
	{
		partial void RegisterSocial()
		{
			On(7, 1, Chat);
			On(7, 8, (s, p) => { });
			On(11, 1, AddFriend);
			On(11, 2, DelFriend);
			On(11, 5, SearchManData);
			On(11, 9, ReplyBeFriend);
			On(11, 13, SendRegard);
			On(11, 55, GetRankPlayers);
			On(11, 56, GetPlayerMonsterData);
			On(11, 57, EntertainCode);
			On(11, 58, CheckEntertainCode);
			On(15, 11, PhoneShake);

			// The lobby handlers stay; these add to them.
			Action<Session, Packet> aCanSend = mHandlers[2 * 256 + 15];
			On(2, 15, (s, p) => { aCanSend(s, p); EnterLobby(s); });
			Action<Session, Packet> aSetting = mHandlers[2 * 256 + 14];
			On(2, 14, (s, p) => { aSetting(s, p); ShowOthers(s); });
		}

		IEnumerable<Session> Online()
		{
			lock (mSessions) return mSessions.Where(s => s.mPlayer != null && s.mPlayer.mSession == s).ToList();
		}

		// In the lobby: the weather (1/13), the friend requests waiting (11/8) and where the others stand (2/3).
		void EnterLobby(Session iSession)
		{
			State.Player aPlayer = iSession.mPlayer;
			if (aPlayer == null) return;
			mState.mLastOnline[aPlayer.mBase.ManID] = mState.Now;
			iSession.Send(new Packet(1, 13).Put(mState.mWeatherOpen).Put((byte)(mState.mWeatherOpen ? mState.mWeather : eWeatherParticle.WP_Null)));
			foreach (uint aID in mState.Asks(aPlayer.mBase.ManID))
			{
				State.Player aAsker = mState.FindPlayer(aID);
				if (aAsker != null) iSession.Send(new Packet(11, 8).Put(aID).Put(aAsker.mName));
			}
			if (!iSession.mShowOthers) return;
			foreach (Session s in InLobby(iSession))
				iSession.Send(new Packet(2, 3).Put(s.mPlayer.mBase.ManID).Put(s.mPlayer.mX).Put(s.mPlayer.mY).Put(s.mPlayer.mZ).Put(s.mPlayer.mInGuild).Put(s.mPlayer.mFloor));
		}

		// 2/14: hiding the others takes them off the screen (2/10); showing brings them back where they stand (2/12).
		void ShowOthers(Session iSession)
		{
			if (iSession.mPlayer == null || !iSession.mInLobby) return;
			List<State.Player> aOthers = InLobby(iSession).Select(s => s.mPlayer).ToList();
			if (!iSession.mShowOthers)
			{
				Packet aLeave = new Packet(2, 10).Put((byte)aOthers.Count);
				foreach (State.Player p in aOthers) aLeave.Put(p.mBase.ManID);
				iSession.Send(aLeave);
				return;
			}
			Packet aIn = new Packet(2, 12).Put((byte)aOthers.Count);
			foreach (State.Player p in aOthers) aIn.PutPlayer(p).Put(p.mX).Put(p.mY).Put(p.mZ).Put(p.mFloor);
			iSession.Send(aIn);
		}

		// 7/1: wstr text; byte channel (1 world, 2 guild, 3 private); [3: wstr target name].
		// World goes to everyone online on its channel, guild to the guild's members; a private line goes to
		// its target, and the speaker gets 7/1 channel 8 (3, 1) to keep it, or 7/9 2 with the target away.
		void Chat(Session iSession, Packet iPacket)
		{
			State.Player aPlayer = iSession.mPlayer;
			string aText = iPacket.Str();
			byte aChannel = iPacket.Byte();
			if (aPlayer == null) return;
			mState.mLastOnline[aPlayer.mBase.ManID] = mState.Now;
			switch (aChannel)
			{
			case (byte)eChatChannel.World:
				Packet aLine = ChatLine(eChatChannel.World, aPlayer, aText);
				foreach (Session s in Online()) s.Send(aLine);
				break;
			case (byte)eChatChannel.Guild:
				ushort aGang = aPlayer.mBase.Gang.GangID;
				if (aGang == 0) break;
				Packet aGuildLine = ChatLine(eChatChannel.Guild, aPlayer, aText);
				foreach (Session s in Online().Where(s => s.mPlayer.mBase.Gang.GangID == aGang)) s.Send(aGuildLine);
				break;
			case (byte)eChatChannel.Private:
				State.Player aTarget = mState.FindPlayer(iPacket.Str());
				if (aTarget == null || aTarget.mSession == null)
				{
					iSession.Send(new Packet(7, 9).Put((byte)2));
					break;
				}
				if (State.LeaderItem(aTarget).ID == State.GMHeadPic)
				{
					iSession.Send(new Packet(7, 9).Put((byte)4));
					break;
				}
				aTarget.mSession.Send(ChatLine(eChatChannel.Private, aPlayer, aText));
				iSession.Send(new Packet(7, 1).Put((byte)eChatChannel.ShowInTopBoard).Put((byte)3).Put((byte)1));
				break;
			}
		}

		// A player's line: byte channel; dword id; wstr name; wstr text; word picture (their lead soldier).
		static Packet ChatLine(eChatChannel iChannel, State.Player iPlayer, string iText)
		{
			return new Packet(7, 1).Put((byte)iChannel).Put(iPlayer.mBase.ManID).Put(iPlayer.mName).Put(iText).Put(State.LeaderItem(iPlayer).ID);
		}

		// 1/10 kind 104: byte clear; byte n; n x (byte slot, json<TFMonsterInfoData>, json<TDateTime> last online).
		void SendFriends(Session iSession, byte iSub)
		{
			uint[] aSlots = mState.FriendSlots(iSession.mPlayer);
			Packet aPacket = Block(104, iSub).Put((byte)1).Put((byte)aSlots.Count(x => x != 0));
			for (int i = 0; i < aSlots.Length; i++)
			{
				State.Player aFriend = aSlots[i] == 0 ? null : mState.FindPlayer(aSlots[i]);
				if (aFriend == null) continue;
				aPacket.Put((byte)i).PutJson(State.FriendInfo(aFriend)).PutJson(new TDateTime(mState.LastOnline(aFriend, iSession.mClock)));
			}
			iSession.Send(aPacket);
		}

		// 11/1: dword id. 2 yourself, 3 already friends, 4 no such player, 6 your list full, 7 their list full,
		// 8 already asked, 9 they asked you already, 10 asked (they get 11/8: dword id, wstr name).
		void AddFriend(Session iSession, Packet iPacket)
		{
			uint aID = iPacket.DWord();
			State.Player aPlayer = iSession.mPlayer;
			if (aPlayer == null) return;
			State.Player aTarget = mState.FindPlayer(aID);
			byte aResult;
			if (aID == aPlayer.mBase.ManID) aResult = 2;
			else if (aTarget == null) aResult = 4;
			else if (mState.FriendSlot(aPlayer, aID) >= 0) aResult = 3;
			else if (mState.IsFull(aPlayer)) aResult = 6;
			else if (mState.IsFull(aTarget)) aResult = 7;
			else if (mState.Asks(aID).Contains(aPlayer.mBase.ManID)) aResult = 8;
			else if (mState.Asks(aPlayer.mBase.ManID).Contains(aID)) aResult = 9;
			else
			{
				mState.Asks(aID).Add(aPlayer.mBase.ManID);
				if (aTarget.mSession != null) aTarget.mSession.Send(new Packet(11, 8).Put(aPlayer.mBase.ManID).Put(aPlayer.mName));
				aResult = 10;
			}
			iSession.Send(new Packet(11, 1).Put(aResult));
		}

		// 11/2: dword id. 1 removed (the other side gets its list again), 2 not a friend.
		void DelFriend(Session iSession, Packet iPacket)
		{
			uint aID = iPacket.DWord();
			State.Player aPlayer = iSession.mPlayer;
			if (aPlayer == null) return;
			State.Player aFriend = mState.FindPlayer(aID);
			if (aFriend == null || mState.FriendSlot(aPlayer, aID) < 0)
			{
				iSession.Send(new Packet(11, 2).Put((byte)2));
				return;
			}
			mState.Unfriend(aPlayer, aFriend);
			iSession.Send(new Packet(11, 2).Put((byte)1));
			if (aFriend.mSession != null) SendFriendsChanged(aFriend.mSession);
		}

		// 11/5: byte kind (1 by id: dword; else by name: wstr). 1 found: dword id, word level, wstr name,
		// json<TFMonsterData> lead soldier; 2 not found; 3 already a friend.
		void SearchManData(Session iSession, Packet iPacket)
		{
			byte aKind = iPacket.Byte();
			State.Player aFound = aKind == 1 ? mState.FindPlayer(iPacket.DWord()) : mState.FindPlayer(iPacket.Str());
			if (iSession.mPlayer == null) return;
			if (aFound == null || aFound == iSession.mPlayer)
				iSession.Send(new Packet(11, 5).Put((byte)2));
			else if (mState.FriendSlot(iSession.mPlayer, aFound.mBase.ManID) >= 0)
				iSession.Send(new Packet(11, 5).Put((byte)3));
			else
				iSession.Send(new Packet(11, 5).Put((byte)1).Put(aFound.mBase.ManID).Put(aFound.mBase.LV).Put(aFound.mName)
					.PutJson(State.LeaderData(aFound)));
		}

		// 11/9: dword id; byte 1 accept / 2 refuse / 3 refuse all. 1 friends now (both get the list), 3 no such
		// request, 5 the player is gone, 6 refused, 7 your list full, 8 their list full, 11 all refused.
		void ReplyBeFriend(Session iSession, Packet iPacket)
		{
			uint aID = iPacket.DWord();
			byte aPromise = iPacket.Byte();
			State.Player aPlayer = iSession.mPlayer;
			if (aPlayer == null) return;
			List<uint> aAsks = mState.Asks(aPlayer.mBase.ManID);
			byte aResult;
			if (aPromise == 3)
			{
				aAsks.Clear();
				aResult = 11;
			}
			else if (!aAsks.Contains(aID)) aResult = 3;
			else
			{
				State.Player aAsker = mState.FindPlayer(aID);
				if (aAsker == null) { aAsks.Remove(aID); aResult = 5; }
				else if (aPromise != 1) { aAsks.Remove(aID); aResult = 6; }
				else if (mState.IsFull(aPlayer)) aResult = 7;
				else if (mState.IsFull(aAsker)) aResult = 8;
				else
				{
					mState.MakeFriends(aPlayer, aAsker);
					aResult = 1;
					SendFriendsChanged(iSession);
					if (aAsker.mSession != null) SendFriendsChanged(aAsker.mSession);
				}
			}
			iSession.Send(new Packet(11, 9).Put(aResult));
		}

		// 11/13: byte kind (1 greet, 3 accept the friend's greeting); dword friend id. Answer: byte result; dword id.
		// 1 greeted (the friend gets 2 with the greeter's id), 3 accepted (friendship points), 4 not a friend.
		void SendRegard(Session iSession, Packet iPacket)
		{
			byte aKind = iPacket.Byte();
			uint aID = iPacket.DWord();
			State.Player aPlayer = iSession.mPlayer;
			if (aPlayer == null) return;
			State.Player aFriend = mState.FindPlayer(aID);
			int aSlot = mState.FriendSlot(aPlayer, aID);
			int aBackSlot = aFriend == null ? -1 : mState.FriendSlot(aFriend, aPlayer.mBase.ManID);
			byte aResult = 4;
			if (aSlot >= 0 && aBackSlot >= 0 && aKind == 1 && !GMark.Is(aPlayer.mBase.GreetFlag, aSlot))
			{
				GMark.Is(ref aPlayer.mBase.GreetFlag, aSlot, true);
				GMark.Is(ref aFriend.mBase.GreetFlag, aBackSlot + 50, true);
				if (aFriend.mSession != null) aFriend.mSession.Send(new Packet(11, 13).Put((byte)2).Put(aPlayer.mBase.ManID));
				aResult = 1;
			}
			else if (aSlot >= 0 && aKind == 3 && GMark.Is(aPlayer.mBase.GreetFlag, aSlot + 50) && !GMark.Is(aPlayer.mBase.RegardFlag, aSlot))
			{
				GMark.Is(ref aPlayer.mBase.RegardFlag, aSlot, true);
				aPlayer.mBase.FShip += State.GreetFShip;
				aResult = 3;
			}
			iSession.Send(new Packet(11, 13).Put(aResult).Put(aID));
		}

		// 11/55: byte count. byte n; n x json<TFMonsterInfoData>: players not yet friends, highest level first.
		void GetRankPlayers(Session iSession, Packet iPacket)
		{
			byte aCount = iPacket.Byte();
			State.Player aPlayer = iSession.mPlayer;
			if (aPlayer == null) return;
			List<State.Player> aOthers = mState.mPlayers.Where(p => p != aPlayer && mState.FriendSlot(aPlayer, p.mBase.ManID) < 0)
				.OrderByDescending(p => p.mBase.LV).Take(aCount).ToList();
			// Alone on the server, the stage still needs a helper: a copy of one's own leader with no player
			// behind it (ManID 0 earns no friendship and offers no friend request on the reward screen).
			if (aOthers.Count == 0 && aCount > 0)
			{
				TFMonsterInfoData aOwn = State.FriendInfo(aPlayer);
				aOwn.Friend.ManID = 0;
				iSession.Send(new Packet(11, 55).Put((byte)1).PutJson(aOwn));
				return;
			}
			Packet aPacket = new Packet(11, 55).Put((byte)aOthers.Count);
			foreach (State.Player p in aOthers) aPacket.PutJson(State.FriendInfo(p));
			iSession.Send(aPacket);
		}

		// 11/56: dword id. byte 1 + json<TFMonsterData> (their lead soldier), 2 no such player.
		void GetPlayerMonsterData(Session iSession, Packet iPacket)
		{
			State.Player aFound = mState.FindPlayer(iPacket.DWord());
			if (aFound == null) iSession.Send(new Packet(11, 56).Put((byte)2));
			else iSession.Send(new Packet(11, 56).Put((byte)1).PutJson(State.LeaderData(aFound)));
		}

		// 11/57: int inviter id (the invite code). 1 counted for the inviter, 2 no such code (or one's own).
		void EntertainCode(Session iSession, Packet iPacket)
		{
			State.Player aInviter = mState.FindPlayer(iPacket.DWord());
			if (iSession.mPlayer == null || aInviter == null || aInviter == iSession.mPlayer)
			{
				iSession.Send(new Packet(11, 57).Put((byte)2));
				return;
			}
			aInviter.mBase.FCN++;
			iSession.Send(new Packet(11, 57).Put((byte)1));
		}

		// 11/58: int code. int code; byte 1 a player's code, 2 not.
		void CheckEntertainCode(Session iSession, Packet iPacket)
		{
			int aCode = iPacket.Int();
			iSession.Send(new Packet(11, 58).Put(aCode).Put((byte)(mState.FindPlayer(unchecked((uint)aCode)) != null ? 1 : 2)));
		}

		// 15/11: nothing. byte 1 a gift + byte effect (1 bullions, 2 red envelope), 2 no gift, 3 already today.
		void PhoneShake(Session iSession, Packet iPacket)
		{
			if (iSession.mPlayer == null) return;
			byte aLuck;
			byte aResult = mState.Shake(iSession.mPlayer, out aLuck);
			Packet aAnswer = new Packet(15, 11).Put(aResult);
			if (aResult == 1) aAnswer.Put(aLuck);
			iSession.Send(aAnswer);
			// The gift as the lobby shows it: the money and diamonds (block 101), then the end of a kind 15 request,
			// on which the client redraws the lobby.
			if (aResult != 1) return;
			SendBlock(iSession, 101, 0);
			iSession.Send(new Packet(1, 10).Put((byte)1).Put((ushort)15).Put((byte)0));
		}

		// A friend list that changed: the friends (block 104), then the end of a kind 22 request, on which the
		// client rebuilds its list screen.
		void SendFriendsChanged(Session iSession)
		{
			SendFriends(iSession, 0);
			iSession.Send(new Packet(1, 10).Put((byte)1).Put((ushort)22).Put((byte)0));
		}
	}
}
