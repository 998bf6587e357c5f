using System;
using UnityEngine;

//08-禮物獎勵 =========================================
/// <summary>
/// Messages of main kind 8 (gifts and bonuses): bonus tiers and gifts of the award screen, the PVP
/// rank award, the online and evaluate gifts and the login award. Field notation as in
/// GMsgCommon.
/// A reward block is: byte kind; kind 1: json&lt;TSaveItem&gt; soldier; 2: json&lt;TSaveEItem&gt; weapon;
/// 3: int bonus diamonds; 4: int money; 5: int silver; 0: nothing.
/// </summary>
public class GMsgGiftBouns
{
	/// <summary>
	/// Reads a reward block and gives it to the player; true when something was given.
	/// </summary>
	public static bool GetReward(ref TNetMsg iMsg)
	{
		byte aKind = iMsg.GetMsgToByte();
		switch (aKind)
		{
			case 1:
				GManData.AddItem(iMsg.GetMsgToJsonType<TSaveItem>(false));
				return true;
			case 2:
				GManData.AddEItem(iMsg.GetMsgToJsonType<TSaveEItem>(false));
				return true;
			case 3:
				GManData.AddBonusDimond(iMsg.GetMsgToInt());
				return true;
			case 4:
				GManData.AddMoney(iMsg.GetMsgToInt());
				return true;
			case 5:
				GManData.AddSilver(iMsg.GetMsgToInt());
				return true;
		}
		return false;
	}

	/// <summary>
	/// 08_001 C->S: word bonus row id; byte bonus table id (TFileBonus).
	/// </summary>
	public static void Send_GetBouns_Msg(ushort iRowID, byte iBonusID)
	{
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		TPacket.PushWord(iRowID);
		TPacket.PushByte(iBonusID);
		GSocket.SendMsg((byte)eServerMain.GiftBouns, (byte)eMsg_GiftBouns.GetBouns);
		Console.Print("Send008_001@" + iRowID + "_" + iBonusID);
	}

	/// <summary>
	/// 08_001 S->C: byte result (1 = given); [1: reward block, only for a soldier or weapon tier;
	/// the award screen gives the other kinds itself].
	/// </summary>
	public static void Rec_GetBouns_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec008_001@" + aResult);
		if (aResult != 1)
		{
			MInfoBox.Self.ShowMessage("錯誤訊息:" + aResult, string.Empty, null);
			return;
		}
		GetReward(ref iMsg);
		if (TAwardManager.Self != null && TAwardManager.Self.mUI != null)
		{
			TAwardManager.Self.mUI.GetBonusResult();
		}
	}

	/// <summary>
	/// 08_002 C->S: byte gift index in GManData.mGiftList.
	/// </summary>
	public static void Send_GetGift_Msg(byte iIdx)
	{
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		TPacket.PushByte(iIdx);
		GSocket.SendMsg((byte)eServerMain.GiftBouns, (byte)eMsg_GiftBouns.GetGift);
		Console.Print("Send008_002@" + iIdx);
	}

	/// <summary>
	/// 08_002 S->C: byte result (1 = given); [1: reward block, only for a soldier (gift kind 5)
	/// or weapon (kind 6); the award screen gives the other kinds itself].
	/// </summary>
	public static void Rec_GetGift_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec008_002@" + aResult);
		if (aResult != 1)
		{
			MInfoBox.Self.ShowMessage("錯誤訊息:" + aResult, string.Empty, null);
			return;
		}
		GetReward(ref iMsg);
		if (TAwardManager.Self != null && TAwardManager.Self.mUI != null)
		{
			TAwardManager.Self.mUI.GetGiftResult();
		}
	}

	/// <summary>
	/// 08_003 C->S: nothing. Claims the PVP rank award of the last period.
	/// </summary>
	public static void Send_PVPBonus_Msg()
	{
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		GSocket.SendMsg((byte)eServerMain.GiftBouns, (byte)eMsg_GiftBouns.PVPBounus);
		Console.Print("Send008_003");
	}

	/// <summary>
	/// 08_003 S->C: byte result (1 = given, 2 = already taken, 3 = no award); [1: int money;
	/// int reputation; int GBrand; int silver]. The award button goes back to the plain PVP icon.
	/// </summary>
	public static void Rec_PVPBounus_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec008_003@" + aResult);
		if (aResult == 1)
		{
			GManData.AddMoney(iMsg.GetMsgToInt());
			GManData.AddReputation(iMsg.GetMsgToInt());
			GManData.AddGBrand(iMsg.GetMsgToInt());
			GManData.AddSilver(iMsg.GetMsgToInt());
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200042), string.Empty, null);
		}
		else
		{
			MInfoBox.Self.ShowMessage("錯誤訊息:" + aResult, string.Empty, null);
		}

		// The award of this period is gone either way.
		GManData.mPVPAwardDeadline = 0;
		if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
		{
			TMainUIManger.Self.mUI.mPVPBtnPic.spriteName = "BtnIconPic_0005";
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}

	/// <summary>
	/// 08_004 S->C, the online gift was given: byte result (1 = given); [1: byte next gift step;
	/// dword seconds to the next gift; reward block].
	/// </summary>
	public static void Rec_ActivityGift_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec008_004@" + aResult);
		if (aResult != 1)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200058) + "(" + aResult + ")", TUITextManager.Self.GetUIText(100009), null);
			return;
		}
		GManData.mActivityGiftTime = iMsg.GetMsgToByte();
		TActivityGiftTime.mSecond = iMsg.GetMsgToDWord();
		GetReward(ref iMsg);
		MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200042), string.Empty, null);
		if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
		{
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}

	/// <summary>
	/// 08_005 S->C, the evaluate gift was given: byte result (1 = given); [1: reward block].
	/// It is given once (KeepData.EverMark bit 3).
	/// </summary>
	public static void Rec_Evaluate_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec008_005@" + aResult);
		if (aResult != 1)
		{
			MInfoBox.Self.ShowMessage("錯誤訊息:" + aResult, string.Empty, null);
			return;
		}
		GetReward(ref iMsg);
		GMark.Is(ref GManData.mPlayer.KeepData.EverMark, 3, true);
		MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200042), string.Empty, null);
		if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
		{
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}

	/// <summary>
	/// 08_006 S->C: byte login award (days logged in, GManData.mLogitAward).
	/// </summary>
	public static void Rec_LoginAward_Msg(ref TNetMsg iMsg)
	{
		GManData.mLogitAward = iMsg.GetMsgToByte();
		Console.Print("Rec008_006@" + GManData.mLogitAward);
	}
}
