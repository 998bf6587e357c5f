// Stand-in game server's memory for the collection menu: the soldier book's marks, the account reset.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class State
	{
		// Marks every soldier the player holds now as had (and so seen) in the soldier book.
		public static void Collect(Player iPlayer)
		{
			foreach (TSaveItem aItem in iPlayer.mBase.ItemAy)
			{
				TFileMonsterDataC? aData = aItem.ID != 0 ? Monster(aItem.ID) : null;
				if (aData != null) GMark.Is(ref iPlayer.mHadCollect, aData.Value.MCN - 1, true);
			}
		}

		// Diamonds a game login gets back on its next character, kept from the characters it reset.
		public readonly Dictionary<string, uint> mResetRefund = new Dictionary<string, uint>();

		// Deletes the login's character. The bought diamonds still held (at most the diamonds bought) are kept
		// for the next character, as the reset screen tells the player.
		public void ResetPlayer(Account iAccount)
		{
			Player aPlayer = iAccount.mPlayer;
			uint aRefund = Math.Min(aPlayer.mBase.KeepData.Diamond, aPlayer.mBase.KeepData.AddDia);
			uint aKept;
			mResetRefund.TryGetValue(iAccount.mLogin, out aKept);
			mResetRefund[iAccount.mLogin] = aKept + aRefund;
			mPlayers.Remove(aPlayer);
			iAccount.mPlayer = null;
			aPlayer.mSession = null;
		}

		// Hands the kept diamonds to the login's new character.
		public void GiveResetRefund(Account iAccount)
		{
			uint aRefund;
			if (iAccount.mPlayer == null || !mResetRefund.TryGetValue(iAccount.mLogin, out aRefund)) return;
			mResetRefund.Remove(iAccount.mLogin);
			iAccount.mPlayer.mBase.KeepData.Diamond += aRefund;
			iAccount.mPlayer.mBase.KeepData.AddDia += aRefund;
		}
	}
}
