// Stand-in game server: the collection menu's account reset (1/3) and the character made after it.
namespace GameServer
{
	public partial class SocketServer
	{
		partial void RegisterOther()
		{
			On(1, 3, ResetMaster);
			// A character made on a login that was reset gets the diamonds kept from the reset.
			On(1, 72, (s, p) =>
			{
				CreatePlayer(s, p);
				if (s.mAccount != null) mState.GiveResetRefund(s.mAccount);
			});
		}

		// 1/3: nothing (after 2/2 ExitLobby). byte 1 when the character is deleted, 0 with no character.
		void ResetMaster(Session iSession, Packet iPacket)
		{
			if (iSession.mPlayer == null || iSession.mAccount == null || iSession.mAccount.mPlayer != iSession.mPlayer)
			{
				iSession.Send(new Packet(1, 3).Put((byte)0));
				return;
			}
			LeaveLobby(iSession);
			mState.ResetPlayer(iSession.mAccount);
			iSession.mPlayer = null;
			iSession.Send(new Packet(1, 3).Put((byte)1));
		}
	}
}
