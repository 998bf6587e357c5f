using System;
using UnityEngine;

//06-商店 =========================================
/// <summary>
/// Messages of main kind 6 (store): diamond purchases of the game, the gacha draw, prize chests,
/// revives and point cards; and the stamina push of main kind 3. Field notation and the reward
/// block as in GMsgCommon and GMsgGiftBouns.
/// </summary>
public class GMsgStore
{
	/// <summary>
	/// Soldier drawn by the last gacha draw (06_002).
	/// </summary>
	public static TSaveItem mCapsuleToyItem;

	/// <summary>
	/// Called after a gacha draw result has been stored in mCapsuleToyItem, so the draw room can
	/// show it.
	/// </summary>
	public static TOnEvent sOnCapsuleToy;

	/// <summary>
	/// The draw kind last sent (06_002), for the text of a refusal.
	/// </summary>
	static byte sCapsuleToyKind;

	#region 商店購買 StoreBuy

	/// <summary>
	/// 06_001 C->S: byte kind; int diamonds the client expects to pay. Kinds: 1 stamina refill,
	/// 3 soldier slots, 4 weapon slots, 5 PVP cooldown, 6 siege reset, 7 / 8 prize chest group
	/// 1 / 2 reset, 9 world boss cooldown (the attack then goes ahead), 10 PVP challenge,
	/// 12 cross-server PVP cooldown, 13 cross-server PVP challenge.
	/// </summary>
	public static void Send_StoreBuy_Msg(int iKind, double iCost)
	{
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		TPacket.PushByte((byte)iKind);
		TPacket.PushInt((int)iCost);
		GSocket.SendMsg((byte)eServerMain.Store, (byte)eMsg_Store.StoreBuy);
		Console.Print("Send006_001@" + iKind + "_" + iCost);
	}

	/// <summary>
	/// 06_001 S->C: byte result (1 = bought, 2 = diamonds short, 3 = limit reached); byte kind;
	/// [1: dword diamonds left; kind 3 / 4: word slots added]. After kind 6 the server sends
	/// 05_004 ResetWar, after kind 9 the world boss hit (13_004 kind 4), after kind 1 the new
	/// stamina (03_008 AddSTA).
	/// </summary>
	public static void Rec_StoreBuy_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		byte aResult = iMsg.GetMsgToByte();
		byte aKind = iMsg.GetMsgToByte();
		Console.Print("Rec006_001@" + aResult + "_" + aKind);

		if (aResult != 1)
		{
			if (aResult == 2)
			{
				MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200044), TUITextManager.Self.GetUIText(100009), null);
			}
			else
			{
				MInfoBox.Self.ShowMessage("錯誤訊息:" + aResult, string.Empty, null);
			}
			return;
		}

		GManData.mPlayer.KeepData.Diamond = iMsg.GetMsgToDWord();
		switch (aKind)
		{
			case 1:
				GManData.AddBuyEnergerCount(1);
				break;
			case 3:
				GManData.AddKeepDataBox(iMsg.GetMsgToWord());
				break;
			case 4:
				GManData.AddKeepDataEBox(iMsg.GetMsgToWord());
				break;
			case 5:
				TPVPTime.mCDSecond = 0f;
				if (TPVPManager.Self != null && TPVPManager.Self.mUI != null)
				{
					TPVPManager.Self.mUI.SetChallengeNum();
				}
				break;
			case 7:
			case 8:
				GManData.mPlayer.RFCTN++;
				if (TWarPrizeDetailManager.Self != null && TWarPrizeDetailManager.Self.mUI != null)
				{
					TWarPrizeDetailManager.Self.mUI.Rcv_ResetBox(aKind);
				}
				break;
			case 9:
				TBossTime.mBossCDSecond = 0f;
				TBossTime.mCDTimeIsZero = true;
				break;
			case 10:
				GManData.mPlayer.BPVPCHNum++;
				if (GManData.mChallengeNum > 0)
				{
					GManData.mChallengeNum--;
				}
				if (TPVPManager.Self != null && TPVPManager.Self.mUI != null)
				{
					TPVPManager.Self.mUI.SetChallengeNum();
				}
				break;
			case 12:
				TCrossServerPVPTime.mCDSecond = 0f;
				if (TCrossServerPVPManager.Self != null && TCrossServerPVPManager.Self.mUI != null)
				{
					TCrossServerPVPManager.Self.mUI.SetChallengeNum();
				}
				break;
			case 13:
				GManData.mPlayer.DSPVP.BCHN++;
				if (TCrossServerPVPManager.Self != null && TCrossServerPVPManager.Self.mUI != null)
				{
					TCrossServerPVPManager.Self.mUI.SetChallengeNum();
				}
				break;
		}

		if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
		{
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}

	#endregion

	#region 轉蛋 CapsuleToy

	/// <summary>
	/// 06_002 C->S: byte draw kind (MKachaUI.mKind).
	/// </summary>
	public static void Send_CapsuleToy_Msg(byte iKind)
	{
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		TPacket.PushByte(iKind);
		sCapsuleToyKind = iKind;
		GSocket.SendMsg((byte)eServerMain.Store, (byte)eMsg_Store.CapsuleToy);
		Console.Print("Send006_002@" + iKind);
	}

	/// <summary>
	/// 06_002 S->C: byte result (1 = drawn, 2 = not enough to pay, 3 = soldier storage full);
	/// [1: byte draw kind; json&lt;TSaveItem&gt; soldier drawn]. The price paid arrives before this
	/// as player data (01_010 kind 101).
	/// </summary>
	public static void Rec_CapsuleToy_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec006_002@" + aResult);
		// Short of the price: silver for draw kind 3, diamonds for the banner and pack draws (kind 4 up).
		if (aResult == 2 && sCapsuleToyKind >= 3)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(sCapsuleToyKind == 3 ? 200055 : 200044), TUITextManager.Self.GetUIText(100009), null);
			return;
		}
		if (aResult != 1)
		{
			MInfoBox.Self.ShowMessage("錯誤訊息:" + aResult, string.Empty, null);
			return;
		}

		byte aKind = iMsg.GetMsgToByte();
		mCapsuleToyItem = iMsg.GetMsgToJsonType<TSaveItem>(false);
		GManData.AddItem(mCapsuleToyItem);
		if (sOnCapsuleToy != null)
		{
			sOnCapsuleToy();
		}
	}

	#endregion

	/// <summary>
	/// 06_003 S->C, a purchase made outside the game arrived: dword diamonds now; dword diamonds
	/// bought in all (KeepData.AddDia, which sets the VIP level).
	/// </summary>
	public static void Rec_BuyJewel_Msg(ref TNetMsg iMsg)
	{
		GManData.mPlayer.KeepData.Diamond = iMsg.GetMsgToDWord();
		GManData.mPlayer.KeepData.AddDia = iMsg.GetMsgToDWord();
		GManData.SetVIP();
		Console.Print("Rec006_003@" + GManData.mPlayer.KeepData.Diamond);
		if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
		{
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}

	/// <summary>
	/// 06_004 S->C: byte login gift mark (non-zero = a login gift is waiting; the online gift
	/// button then shows first).
	/// </summary>
	public static void Rec_LoginGift_Msg(ref TNetMsg iMsg)
	{
		GManData.mPlayer.KeepData.LoginGiftMark = iMsg.GetMsgToByte();
		// The gift button is redrawn for the new mode.
		GMark.Is(ref TActivityGiftTime.mStateMark, 0, false);
		Console.Print("Rec006_004@" + GManData.mPlayer.KeepData.LoginGiftMark);
	}

	#region 寶箱 PrizeBox

	/// <summary>
	/// 06_005 C->S: byte chest number (1-10).
	/// </summary>
	public static void Send_GetPrizeBox_Msg(byte iBoxNo)
	{
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		TPacket.PushByte(iBoxNo);
		GSocket.SendMsg((byte)eServerMain.Store, (byte)eMsg_Store.GetPrizeBox);
		Console.Print("Send006_005@" + iBoxNo);
	}

	/// <summary>
	/// 06_005 S->C: byte result (1 = opened); byte chest number; [1: reward block]. An opened
	/// chest clears its PushMapTBoxMark bit.
	/// </summary>
	public static void Rec_GetPrizeBox_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		byte aResult = iMsg.GetMsgToByte();
		byte aBoxNo = iMsg.GetMsgToByte();
		Console.Print("Rec006_005@" + aResult + "_" + aBoxNo);
		if (aResult != 1)
		{
			MInfoBox.Self.ShowMessage("錯誤訊息:" + aResult, string.Empty, null);
			return;
		}

		GMark.Is(ref GManData.mPlayer.PushMapTBoxMark, aBoxNo - 1, false);
		GMsgGiftBouns.GetReward(ref iMsg);
		if (TWarPrizeDetailManager.Self != null && TWarPrizeDetailManager.Self.mUI != null)
		{
			TWarPrizeDetailManager.Self.mUI.SetBoxPic(aBoxNo);
		}
		MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200042), string.Empty, null);
		if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
		{
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}

	#endregion

	#region 復活 Revive

	/// <summary>
	/// 06_006 C->S: byte team slot of the fallen soldier. Pays for a revive in battle.
	/// </summary>
	public static void Send_Revive_Msg(byte iOrigIdx)
	{
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		TPacket.PushByte(iOrigIdx);
		GSocket.SendMsg((byte)eServerMain.Store, (byte)eMsg_Store.Revive);
		Console.Print("Send006_006@" + iOrigIdx);
	}

	/// <summary>
	/// 06_006 S->C: byte result (1 = paid, 2 = diamonds short). On 1 the soldier comes back (the
	/// battle takes the price off itself).
	/// </summary>
	public static void Rec_Revive_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec006_006@" + aResult);
		if (aResult == 1)
		{
			if (Puzzle.Self != null)
			{
				Puzzle.Self.StoreRevive();
			}
		}
		else if (aResult == 2)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200044), TUITextManager.Self.GetUIText(100009), null);
		}
		else
		{
			MInfoBox.Self.ShowMessage("錯誤訊息:" + aResult, string.Empty, null);
		}
	}

	#endregion

	#region 點數卡 BuyPoint

	/// <summary>
	/// 06_007 C->S: wstr card id; wstr card password; byte provider (PointKind: 1 DragonBall,
	/// 2 MyCard, 3 NineEight).
	/// </summary>
	public static void Send_BuyPoint_Msg(string iCardID, string iPassword, int iProvider)
	{
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		TPacket.PushStringByWordLen(iCardID);
		TPacket.PushStringByWordLen(iPassword);
		TPacket.PushByte((byte)iProvider);
		GSocket.SendMsg((byte)eServerMain.Store, (byte)eMsg_Store.BuyPoint);
		Console.Print("Send006_007@" + iProvider);
	}

	/// <summary>
	/// 06_007 S->C: byte result (1 = paid; any other value = not paid); [1: dword diamonds now;
	/// dword diamonds bought in all].
	/// </summary>
	public static void Rec_BuyPoint_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec006_007@" + aResult);
		if (aResult != 1)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200058) + "(" + aResult + ")", TUITextManager.Self.GetUIText(100009), null);
			return;
		}

		GManData.mPlayer.KeepData.Diamond = iMsg.GetMsgToDWord();
		GManData.mPlayer.KeepData.AddDia = iMsg.GetMsgToDWord();
		GManData.SetVIP();
		MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200042), string.Empty, null);
		if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
		{
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}

	#endregion

	/// <summary>
	/// 03_008 S->C, stamina changed (refill bought, stamina item used, or the server's regain):
	/// word stamina now; byte stamina max.
	/// </summary>
	public static void Rec_AddSTA_Msg(ref TNetMsg iMsg)
	{
		GManData.mPlayer.Energy = iMsg.GetMsgToWord();
		GManData.mPlayer.MaxEnergy = iMsg.GetMsgToByte();
		Console.Print("Rec003_008@" + GManData.mPlayer.Energy + "/" + GManData.mPlayer.MaxEnergy);
		if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
		{
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}
}
