// Stand-in game server: the draws of the draw room (6/2 CapsuleToy).
namespace GameServer
{
	public partial class SocketServer
	{
		partial void RegisterKacha()
		{
			On(6, 2, CapsuleToy);
		}

		// 6/2: byte draw kind. The player's data with the price paid (1/10 kind 101), then byte result
		// (State.DrawOk...); on 1: byte kind, json<TSaveItem> the soldier drawn.
		void CapsuleToy(Session iSession, Packet iPacket)
		{
			byte aKind = iPacket.Byte();
			Packet aAnswer = new Packet(6, 2);
			if (iSession.mPlayer == null)
			{
				iSession.Send(aAnswer.Put((byte)0));
				return;
			}
			TSaveItem aItem;
			byte aResult = mState.Draw(iSession.mPlayer, aKind, out aItem);
			if (aResult == State.DrawOk)
			{
				SendBlock(iSession, 101, 0);
				aAnswer.Put(aResult).Put(aKind).PutJson(aItem);
			}
			else
			{
				aAnswer.Put(aResult);
			}
			iSession.Send(aAnswer);
		}
	}
}
