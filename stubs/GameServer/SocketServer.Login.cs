// Stand-in game server: login, character creation, player data and the lobby (mains 1 and 2).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class SocketServer
	{
		// The data blocks (1/10 kinds 101-107) sent before the final message of each request kind.
		static readonly Dictionary<ushort, ushort[]> sBlocks = new Dictionary<ushort, ushort[]>
		{
			{ 1, new ushort[] { 105, 101, 102, 103, 104, 106 } },
			{ 4, new ushort[] { 105, 101, 102, 103 } },
			{ 8, new ushort[] { 105, 101, 102, 103, 104, 106, 107 } },
			{ 9, new ushort[] { 102, 103 } },
			{ 14, new ushort[] { 106 } },
			{ 15, new ushort[] { 101 } },
			{ 16, new ushort[] { 106 } },
			{ 21, new ushort[] { 101 } },
			{ 22, new ushort[] { 104 } },
			{ 23, new ushort[] { 104 } },
			{ 25, new ushort[] { 107 } },
			{ 26, new ushort[] { 107 } },
		};

		void Register()
		{
			On(1, 71, Login);
			On(1, 6, (s, p) => s.Send(new Packet(1, 6).Put(mState.CheckName(p.Str()))));
			On(1, 72, CreatePlayer);
			On(1, 74, (s, p) => s.Send(new Packet(1, 74).Put((byte)(s.mPlayer != null ? 1 : 0))));
			On(1, 75, NewPlayerTeachFin);
			On(1, 10, GetPlayerData);
			On(1, 14, (s, p) => { });
			On(2, 1, (s, p) => { s.Send(new Packet(2, 1).Put((byte)(s.mPlayer != null ? 1 : 0))); SendPlayers(s); });
			On(2, 2, (s, p) => { LeaveLobby(s); s.Send(new Packet(2, 2).Put((byte)1)); });
			On(2, 3, Move);
			On(2, 6, PlayerAction);
			On(2, 14, (s, p) => s.mShowOthers = p.Byte() == 2);
			On(2, 15, (s, p) => { s.mInLobby = true; SendPlayers(s); Others(s, new Packet(2, 7).PutPlayer(s.mPlayer)); });
		}

		// On a new link: the server time.
		void Greet(Session iSession)
		{
			iSession.Send(new Packet(1, 1).PutJson(new TDateTime(iSession.mClock = mState.Now)));
		}

		// 1/71: ver, account, password, md5, kind[, time, mixkey]. 1 known character, 3 new account or no character,
		// 7 wrong password, 13 another version (with the server's version).
		void Login(Session iSession, Packet iPacket)
		{
			string aVer = iPacket.Str();
			string aLogin = iPacket.Str();
			string aPassword = iPacket.Str();
			Packet aAnswer = new Packet(1, 71);
			if (aVer != DefineCenter.sBundleVer)
			{
				iSession.Send(aAnswer.Put((byte)13).Put(0u).Put(DefineCenter.sBundleVer));
				return;
			}
			State.Account aAccount = mState.GetAccount(aLogin, aPassword);
			if (aAccount.mPassword != aPassword)
			{
				iSession.Send(aAnswer.Put((byte)7).Put(0u));
				return;
			}
			iSession.mAccount = aAccount;
			if (aAccount.mPlayer == null)
			{
				iSession.Send(aAnswer.Put((byte)3).Put(0u));
				return;
			}
			if (aAccount.mPlayer.mSession != null && aAccount.mPlayer.mSession != iSession)
				aAccount.mPlayer.mSession.Send(new Packet(1, 2).Put((byte)1));
			iSession.mPlayer = aAccount.mPlayer;
			aAccount.mPlayer.mSession = iSession;
			iSession.Send(aAnswer.Put((byte)1).Put(aAccount.mPlayer.mBase.ManID));
		}

		// 1/72: json<TCreateRole>. 1 + the first soldier; 3 not logged in, 6 already has a character,
		// 4 name taken, 9 name too long or not allowed.
		void CreatePlayer(Session iSession, Packet iPacket)
		{
			TCreateRole aRole = iPacket.Json<TCreateRole>();
			Packet aAnswer = new Packet(1, 72);
			byte aName = mState.CheckName(aRole.Name);
			if (iSession.mAccount == null) aAnswer.Put((byte)3);
			else if (iSession.mAccount.mPlayer != null) aAnswer.Put((byte)6);
			else if (aName == 2) aAnswer.Put((byte)4);
			else if (aName == 3) aAnswer.Put((byte)9);
			else
			{
				State.Player aPlayer = mState.CreatePlayer(iSession.mAccount, aRole);
				aPlayer.mSession = iSession;
				iSession.mPlayer = aPlayer;
				aAnswer.Put((byte)1).Put(aPlayer.mBase.ItemAy[0].ID);
			}
			iSession.Send(aAnswer);
		}

		// 1/75: the tutorial is over (GameMark bit 1).
		void NewPlayerTeachFin(Session iSession, Packet iPacket)
		{
			if (iSession.mPlayer == null)
			{
				iSession.Send(new Packet(1, 75).Put((byte)0));
				return;
			}
			GMark.Is(ref iSession.mPlayer.mBase.GameMark, 1, true);
			iSession.Send(new Packet(1, 75).Put((byte)1));
		}

		// 1/10: word kind, byte sub. The blocks of that kind, then the final message.
		void GetPlayerData(Session iSession, Packet iPacket)
		{
			ushort aKind = iPacket.Word();
			byte aSub = iPacket.Byte();
			if (iSession.mPlayer == null)
			{
				iSession.Send(new Packet(1, 10).Put((byte)0).Put(aKind).Put(aSub));
				return;
			}
			// The login data (kind 1) comes with the server's notices for the welcome screen (7/3).
			if (aKind == 1)
			{
				Packet aBulletin = new Packet(7, 3).Put((byte)mState.mBulletinAy.Count);
				foreach (string aText in mState.mBulletinAy) aBulletin.Put(aText);
				iSession.Send(aBulletin);
			}
			// The gifts come when the player asks for them (the gift button and its panel's get button: kind 4 sub 0),
			// not with the other kind-4 refreshes (back in the lobby sub 3, the guild boss screen sub 1).
			if (aKind == 4 && aSub == 0) OnlineGift(iSession);
			ArenaData(iSession, aKind, aSub);
			ushort[] aBlocks;
			if (sBlocks.TryGetValue(aKind, out aBlocks))
				foreach (ushort aBlock in aBlocks) SendBlock(iSession, aBlock, aSub);
			Packet aFinal = new Packet(1, 10).Put((byte)1).Put(aKind).Put(aSub);
			if (aKind == 24) aFinal.Put(mState.mCrossServerPVPOpen);
			if (aKind == 35) aFinal.PutBytes(mState.GuildStoreBuys(iSession.mPlayer));
			iSession.Send(aFinal);
		}

		void SendBlock(Session iSession, ushort iKind, byte iSub)
		{
			TBaseType aBase = iSession.mPlayer.mBase;
			switch (iKind)
			{
			case 101:
				TBaseType aCopy = aBase;
				aCopy.ItemAy = null;
				aCopy.EItemAy = null;
				iSession.Send(Block(iKind, iSub).PutJson(aCopy));
				break;
			case 102:
				SendSlots(iSession, iKind, iSub, aBase.ItemAy.Length, aBase.ItemAy.Select((x, i) => x.ID != 0 ? i : -1).Where(i => i >= 0), i => aBase.ItemAy[i]);
				break;
			case 103:
				SendSlots(iSession, iKind, iSub, aBase.EItemAy.Length, aBase.EItemAy.Select((x, i) => x.ID != 0 ? i : -1).Where(i => i >= 0), i => aBase.EItemAy[i]);
				break;
			case 104: SendFriends(iSession, iSub); break;
			case 107:
				iSession.Send(Block(iKind, iSub).Put((byte)1).Put((byte)0));
				break;
			case 105:
				iSession.Send(Block(iKind, iSub).PutJson(new TDateTime(iSession.mClock = mState.Now)).Put((byte)1).Put(mState.StoredValue(4)).Put(mState.Online(iSession.mPlayer).mStep).Put(mState.OnlineSeconds(iSession.mPlayer))
					.Put((byte)0).Put((byte)5).Put(mState.mCrossServerPVPOpen).PutBytes(iSession.mPlayer.mHadCollect).PutBytes(iSession.mPlayer.mHadCollect).PutBytes(new byte[200])
					.PutBytes(new byte[0]).PutBytes(new byte[10]));
				break;
			case 106:
				iSession.Send(PutGifts(Block(iKind, iSub), iSession.mPlayer));
				break;
			}
		}

		static Packet Block(ushort iKind, byte iSub)
		{
			return new Packet(1, 10).Put((byte)1).Put(iKind).Put(iSub);
		}

		// Slots in chunks of at most 100, the first chunk clearing the client's slots.
		static void SendSlots(Session iSession, ushort iKind, byte iSub, int iLength, IEnumerable<int> iFilled, Func<int, object> iSlot)
		{
			List<int> aFilled = iFilled.ToList();
			int aStart = 0;
			do
			{
				List<int> aChunk = aFilled.Skip(aStart).Take(100).ToList();
				Packet aPacket = Block(iKind, iSub).Put((byte)(aStart == 0 ? 1 : 0)).Put((ushort)iLength).Put((byte)aChunk.Count);
				foreach (int i in aChunk) aPacket.Put((ushort)i).PutJson(iSlot(i));
				iSession.Send(aPacket);
				aStart += 100;
			} while (aStart < aFilled.Count);
		}

		// The other players in the lobby, to a player who just came in (2/9).
		void SendPlayers(Session iSession)
		{
			if (!iSession.mShowOthers) return;
			List<State.Player> aOthers = InLobby(iSession).Select(s => s.mPlayer).ToList();
			Packet aPacket = new Packet(2, 9).Put((byte)aOthers.Count);
			foreach (State.Player aPlayer in aOthers) aPacket.PutPlayer(aPlayer);
			iSession.Send(aPacket);
		}

		IEnumerable<Session> InLobby(Session iExcept)
		{
			lock (mSessions) return mSessions.Where(s => s != iExcept && s.mInLobby && s.mPlayer != null).ToList();
		}

		void Others(Session iFrom, Packet iPacket)
		{
			foreach (Session s in InLobby(iFrom)) if (s.mShowOthers) s.Send(iPacket);
		}

		void LeaveLobby(Session iSession)
		{
			if (!iSession.mInLobby) return;
			iSession.mInLobby = false;
			Others(iSession, new Packet(2, 8).Put(iSession.mPlayer.mBase.ManID));
		}

		// 2/3: float x, y, z; byte in guild; byte floor. Relayed with the player's id.
		void Move(Session iSession, Packet iPacket)
		{
			State.Player aPlayer = iSession.mPlayer;
			if (aPlayer == null) return;
			aPlayer.mX = BitConverter.Int32BitsToSingle(iPacket.Int());
			aPlayer.mY = BitConverter.Int32BitsToSingle(iPacket.Int());
			aPlayer.mZ = BitConverter.Int32BitsToSingle(iPacket.Int());
			aPlayer.mInGuild = iPacket.Byte();
			aPlayer.mFloor = iPacket.Byte();
			Others(iSession, new Packet(2, 3).Put(aPlayer.mBase.ManID).Put(aPlayer.mX).Put(aPlayer.mY).Put(aPlayer.mZ).Put(aPlayer.mInGuild).Put(aPlayer.mFloor));
		}

		// 2/6: byte status icon, relayed with the player's id.
		void PlayerAction(Session iSession, Packet iPacket)
		{
			if (iSession.mPlayer == null) return;
			iSession.mPlayer.mStatus = iPacket.Byte();
			Others(iSession, new Packet(2, 6).Put(iSession.mPlayer.mBase.ManID).Put(iSession.mPlayer.mStatus));
		}
	}

	public static class PacketGame
	{
		// A lobby player: dword id, wstr name, word soldier, word weapon, byte flash card, byte status.
		public static Packet PutPlayer(this Packet iPacket, State.Player iPlayer)
		{
			TSaveItem aLeader = iPlayer.mBase.ItemAy[Math.Max(0, iPlayer.mBase.TeamDataAy[iPlayer.mBase.FightTeamIDX].DataAy[0] - 1)];
			return iPacket.Put(iPlayer.mBase.ManID).Put(iPlayer.mName).Put(aLeader.ID).Put((ushort)0)
				.Put((byte)(GMark.Is(aLeader.Mark, 1) ? 1 : 0)).Put(iPlayer.mStatus);
		}

		public static Packet PutBytes(this Packet iPacket, byte[] iBytes)
		{
			iPacket.Put((ushort)iBytes.Length);
			foreach (byte b in iBytes) iPacket.Put(b);
			return iPacket;
		}
	}
}
