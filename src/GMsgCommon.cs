using System;
using System.Collections.Generic;
using UnityEngine;

//01-共通 02-大廳 =========================================
/// <summary>
/// Messages of main kinds 1 (common) and 2 (lobby): player data, account reset, tutorial marks,
/// server switches, and the other players walking in the lobby.
/// Field notation in the comments: byte, word, dword, int, float, wstr (word-length string),
/// json&lt;T&gt; (T as JSON in a wstr), wbytes (word count, then that many bytes).
/// </summary>
public class GMsgCommon
{
	#region 玩家資料 GetPlayerData

	/// <summary>
	/// 01_010 C->S: word kind (ecCGetPlayerData), byte sub.
	/// The server answers with data messages (kinds 101-109) and then one message of the asked
	/// kind. iWait keeps the connect overlay up until that last message.
	/// </summary>
	public static void Send_GetPlayerData_Msg(ushort iKind, byte iSub, bool iWait)
	{
		if (iWait && TConnectManager.Self != null)
		{
			TConnectManager.Self.Open(true);
		}

		GSocket.Clear();
		TPacket.PushWord(iKind);
		TPacket.PushByte(iSub);
		GSocket.SendMsg((byte)eServerMain.Common, (byte)eMsg_Common.GetPlayerData);

		Console.Print("Send001_010@" + iKind + "_" + iSub);
	}

	public static void Send_GetPlayerData_Msg(ushort iKind, byte iSub)
	{
		Send_GetPlayerData_Msg(iKind, iSub, false);
	}

	public static void Send_GetPlayerData_Msg(ushort iKind)
	{
		Send_GetPlayerData_Msg(iKind, 0, false);
	}

	/// <summary>
	/// 01_010 S->C: byte result (1 = data follows); word kind; byte sub; then by kind:
	///   101 eBaseData: json&lt;TBaseType&gt; (ItemAy and EItemAy left out or null: the client keeps its own)
	///   102 eItemData / 103 eEItemData: byte clear (1 = empty every slot first); word slot count;
	///       byte n; n x (word slot index, json&lt;TSaveItem&gt; / json&lt;TSaveEItem&gt;)
	///   104 eFriendListData: byte clear; byte n; n x (byte friend index, json&lt;TFMonsterInfoData&gt;,
	///       json&lt;TDateTime&gt; last online)
	///   105 eSysData: json&lt;TDateTime&gt; server time; byte DB id; byte stored value open; byte online gift
	///       step; dword online gift seconds left; byte login award; byte invite code max;
	///       byte cross-server PVP open; wbytes collection seen; wbytes collection owned;
	///       wbytes king ghost; wbytes lubu fights; wbytes guild store buys
	///   106 eGiftData: byte n; n x json&lt;TGiftType&gt;
	///   107 ePVPFriendData: byte clear; byte n; n x json&lt;TFriendPVPTeamInfoData&gt;
	///   108 eReset4Clock / 109 eReset12Clock: nothing
	///   24 eDSPVPIsOpen: byte open
	///   35 eGuildStoreBuy: wbytes guild store buys
	///   other asked kinds: nothing
	/// Result other than 1: nothing more (the request failed).
	/// </summary>
	public static void Rec_GetPlayerData_Msg(ref TNetMsg iMsg)
	{
		byte aResult = iMsg.GetMsgToByte();
		if (aResult != 1)
		{
			if (TConnectManager.Self != null)
			{
				TConnectManager.Self.Open(false);
			}
			Debug.Log("Rec001_010 Fail:" + aResult);
			return;
		}

		ushort aKind = iMsg.GetMsgToWord();
		byte aSub = iMsg.GetMsgToByte();
		Console.Print("Rec001_010@" + aKind + "_" + aSub);

		switch (aKind)
		{
			case (ushort)ecCGetPlayerData.eBaseData:
				RecBaseData(ref iMsg);
				return;
			case (ushort)ecCGetPlayerData.eItemData:
				RecItemData(ref iMsg);
				return;
			case (ushort)ecCGetPlayerData.eEItemData:
				RecEItemData(ref iMsg);
				return;
			case (ushort)ecCGetPlayerData.eFriendListData:
				RecFriendData(ref iMsg);
				return;
			case (ushort)ecCGetPlayerData.eSysData:
				RecSysData(ref iMsg);
				return;
			case (ushort)ecCGetPlayerData.eGiftData:
				RecGiftData(ref iMsg);
				return;
			case (ushort)ecCGetPlayerData.ePVPFriendData:
				RecPVPFriendData(ref iMsg);
				return;
			case (ushort)ecCGetPlayerData.eReset4Clock:
				GManData.Reset4ClockData();
				RefreshMainUI();
				return;
			case (ushort)ecCGetPlayerData.eReset12Clock:
				GManData.Reset12ClockData();
				RefreshMainUI();
				return;
		}

		// The last message of a request.
		if (TConnectManager.Self != null)
		{
			TConnectManager.Self.Open(false);
		}

		switch (aKind)
		{
			case (ushort)ecCGetPlayerData.eLogin:
				// The first data of a login: on to the lobby while still on the login side.
				if (aSub == 1 && MMapChanSys.Self.mScene != EScene.Lobby && TLoginManager.Self != null && TLoginManager.Self.mUI != null)
				{
					TLoginManager.Self.mUI.ToLobby();
				}
				else
				{
					RefreshMainUI();
				}
				break;
			case (ushort)ecCGetPlayerData.eStatus:
			case (ushort)ecCGetPlayerData.eAll:
			case (ushort)ecCGetPlayerData.eItem:
				RefreshMainUI();
				break;
			case (ushort)ecCGetPlayerData.eGift:
			case (ushort)ecCGetPlayerData.eNoGift:
				if (TAwardManager.Self != null && TAwardManager.Self.mUI != null)
				{
					MGameSys.DoStartCoroutine(TAwardManager.Self.mUI.ShowProcess());
				}
				break;
			case (ushort)ecCGetPlayerData.eDiamond:
				RefreshMainUI();
				if (aSub == ALL_2.INFO)
				{
					MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200042), string.Empty, null);
				}
				break;
			case (ushort)ecCGetPlayerData.eGuild:
				RefreshMainUI();
				if (TGuildMainManager.Self != null && TGuildMainManager.Self.mUI != null && TGuildMainManager.Self.mUI.gameObject.activeSelf)
				{
					TGuildMainManager.Self.mUI.SetContent();
				}
				if (TGuildStoreTitleManager.Self != null && TGuildStoreTitleManager.Self.mUI != null && TGuildStoreTitleManager.Self.mUI.gameObject.activeSelf)
				{
					TGuildStoreTitleManager.Self.mUI.SetContent();
				}
				break;
			case (ushort)ecCGetPlayerData.eFriendList:
			case (ushort)ecCGetPlayerData.eFriendData:
				if (TFriendListManager.Self != null && TFriendListManager.Self.mUI != null)
				{
					MGameSys.DoStartCoroutine(TFriendListManager.Self.mUI.RefreshList());
				}
				break;
			case (ushort)ecCGetPlayerData.eDSPVPIsOpen:
				GMsgPVP.mDSPVPIsOpen = iMsg.GetMsgToByte() != 0;
				break;
			case (ushort)ecCGetPlayerData.ePVPFriendTeam:
			case (ushort)ecCGetPlayerData.ePVPFriendInfo:
				if (TFriendSelectManager.Self != null && TFriendSelectManager.Self.mUI != null)
				{
					MGameSys.DoStartCoroutine(TFriendSelectManager.Self.mUI.SetPVPDataFinish());
				}
				break;
			case (ushort)ecCGetPlayerData.eGuildStoreBuy:
				GManData.mGuildStoreBuyNumber = GetBytes(ref iMsg);
				if (TLuckyBagStoreManager.Self != null && TLuckyBagStoreManager.Self.mUI != null)
				{
					TLuckyBagStoreManager.Self.mUI.SetBuyCount();
				}
				break;
			default:
				Debug.Log("Rec001_010 kind:" + aKind);
				break;
		}
	}

	/// <summary>
	/// The player's base record; the soldier and weapon slots stay as they are unless sent.
	/// </summary>
	private static void RecBaseData(ref TNetMsg iMsg)
	{
		TBaseType aBase = iMsg.GetMsgToJsonType<TBaseType>(false);
		if (aBase.ItemAy == null)
		{
			aBase.ItemAy = GManData.mPlayer.ItemAy;
		}
		if (aBase.EItemAy == null)
		{
			aBase.EItemAy = GManData.mPlayer.EItemAy;
		}
		GManData.mPlayer = aBase;

		GManData.SetVIP();
		GManData.SetSFID();
		GManData.SetVipClearStageCD();
		GManData.SetMaxItemNum();
		GManData.SetMaxEItemNum();
		GManData.SetNowItemCount();
		GManData.SetNowEItemCount();
		GManData.mIsSoldierAyRefresh = true;
	}

	private static void RecItemData(ref TNetMsg iMsg)
	{
		byte aClear = iMsg.GetMsgToByte();
		ushort aLength = iMsg.GetMsgToWord();
		byte aCount = iMsg.GetMsgToByte();

		if (GManData.mPlayer.ItemAy.Length < aLength)
		{
			Array.Resize(ref GManData.mPlayer.ItemAy, aLength);
		}
		if (aClear == 1)
		{
			for (int i = 0; i < GManData.mPlayer.ItemAy.Length; i++)
			{
				GManData.mPlayer.ItemAy[i] = new TSaveItem(true);
			}
		}

		for (int i = 0; i < aCount; i++)
		{
			ushort aIdx = iMsg.GetMsgToWord();
			TSaveItem aItem = iMsg.GetMsgToJsonType<TSaveItem>(false);
			if (aIdx >= GManData.mPlayer.ItemAy.Length)
			{
				Array.Resize(ref GManData.mPlayer.ItemAy, aIdx + 1);
			}
			GManData.mPlayer.ItemAy[aIdx] = aItem;
		}

		GManData.SetNowItemCount();
		GManData.mItemDataChanged = true;
		GManData.mIsSoldierAyRefresh = true;
	}

	private static void RecEItemData(ref TNetMsg iMsg)
	{
		byte aClear = iMsg.GetMsgToByte();
		ushort aLength = iMsg.GetMsgToWord();
		byte aCount = iMsg.GetMsgToByte();

		if (GManData.mPlayer.EItemAy.Length < aLength)
		{
			Array.Resize(ref GManData.mPlayer.EItemAy, aLength);
		}
		if (aClear == 1)
		{
			for (int i = 0; i < GManData.mPlayer.EItemAy.Length; i++)
			{
				GManData.mPlayer.EItemAy[i] = new TSaveEItem();
			}
		}

		for (int i = 0; i < aCount; i++)
		{
			ushort aIdx = iMsg.GetMsgToWord();
			TSaveEItem aItem = iMsg.GetMsgToJsonType<TSaveEItem>(false);
			if (aIdx >= GManData.mPlayer.EItemAy.Length)
			{
				Array.Resize(ref GManData.mPlayer.EItemAy, aIdx + 1);
			}
			GManData.mPlayer.EItemAy[aIdx] = aItem;
		}

		GManData.SetNowEItemCount();
		GManData.mEItemDataChanged = true;
	}

	private static void RecFriendData(ref TNetMsg iMsg)
	{
		byte aClear = iMsg.GetMsgToByte();
		byte aCount = iMsg.GetMsgToByte();

		if (aClear == 1)
		{
			GManData.mFriendData.Clear();
			GManData.mFriendIndex.Clear();
			GManData.mFriendLastUpTime.Clear();
			GManData.mPlayer.NowFNum = 0;
		}

		for (int i = 0; i < aCount; i++)
		{
			byte aIndex = iMsg.GetMsgToByte();
			TFMonsterInfoData aData = iMsg.GetMsgToJsonType<TFMonsterInfoData>(false);
			TDateTime aLastTime = iMsg.GetMsgToJsonType<TDateTime>(false);
			int aBefore = GManData.mFriendData.Count;
			GManData.AddFriend(aData, aIndex);
			// A friend already in the list is replaced in place and keeps its time slot.
			if (GManData.mFriendData.Count > aBefore)
			{
				GManData.mFriendLastUpTime.Add(aLastTime);
			}
		}

		GManData.CheckStrangerData();
	}

	private static void RecSysData(ref TNetMsg iMsg)
	{
		GManData.mSeverTime = iMsg.GetMsgToJsonType<TDateTime>(false);
		GManData.mDBID = iMsg.GetMsgToByte();
		GManData.mIsStoredValue = iMsg.GetMsgToByte() != 0;
		GManData.mActivityGiftTime = iMsg.GetMsgToByte();
		TActivityGiftTime.mSecond = iMsg.GetMsgToDWord();
		GManData.mLogitAward = iMsg.GetMsgToByte();
		GManData.mEntertainCodeMax = iMsg.GetMsgToByte();
		GMsgPVP.mDSPVPIsOpen = iMsg.GetMsgToByte() != 0;
		GManData.mSeeSCollectAy = GetBytes(ref iMsg);
		GManData.mHaveSCollectAy = GetBytes(ref iMsg);
		GManData.mKingGhostAy = GetBytes(ref iMsg);
		GManData.mIsKingGhostAyChanged = true;
		GManData.mLubuFightNumber = GetBytes(ref iMsg);
		GManData.mGuildStoreBuyNumber = GetBytes(ref iMsg);
	}

	private static void RecGiftData(ref TNetMsg iMsg)
	{
		byte aCount = iMsg.GetMsgToByte();
		GManData.mGiftList = new List<TGiftType>();
		for (int i = 0; i < aCount; i++)
		{
			GManData.mGiftList.Add(iMsg.GetMsgToJsonType<TGiftType>(false));
		}
		GManData.mIsGift = GManData.mGiftList.Count > 0;
	}

	private static void RecPVPFriendData(ref TNetMsg iMsg)
	{
		byte aClear = iMsg.GetMsgToByte();
		byte aCount = iMsg.GetMsgToByte();
		if (aClear == 1)
		{
			GManData.mPVPFriendData.Clear();
		}
		for (int i = 0; i < aCount; i++)
		{
			GManData.AddPVPFriend(iMsg.GetMsgToJsonType<TFriendPVPTeamInfoData>(false));
		}
	}

	/// <summary>
	/// wbytes: word count, then the bytes.
	/// </summary>
	private static byte[] GetBytes(ref TNetMsg iMsg)
	{
		ushort aCount = iMsg.GetMsgToWord();
		byte[] aBytes = new byte[aCount];
		for (int i = 0; i < aCount; i++)
		{
			aBytes[i] = iMsg.GetMsgToByte();
		}
		return aBytes;
	}

	private static void RefreshMainUI()
	{
		if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
		{
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
	}

	#endregion

	#region 連線 Connect

	/// <summary>
	/// 01_001 S->C, sent when a link opens: json&lt;TDateTime&gt; server time.
	/// </summary>
	public static void Rec_ConnectReturn_Msg(ref TNetMsg iMsg)
	{
		GManData.mSeverTime = iMsg.GetMsgToJsonType<TDateTime>(false);
		Console.Print("Rec001_001");
	}

	/// <summary>
	/// 01_002 S->C, before the server closes the link: byte reason. The player goes back to login.
	/// </summary>
	public static void Rec_DisonnectKind_Msg(ref TNetMsg iMsg)
	{
		byte aReason = iMsg.GetMsgToByte();
		Debug.Log("Rec001_002 Disconnect:" + aReason);

		GSocket.Disconnect();
		if (TConnectManager.Self != null)
		{
			TConnectManager.Self.Close();
		}
		MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200487) + "(" + aReason + ")", TUITextManager.Self.GetUIText(100004), null);
		if (MMapChanSys.Self.mScene == EScene.Lobby || MMapChanSys.Self.mScene == EScene.Game)
		{
			MGameSys.DoStartCoroutine(MMapChanSys.Self.ToLogin());
		}
	}

	#endregion

	#region 重置帳號 Reset

	/// <summary>
	/// 01_003 C->S: nothing. Deletes the character; sent after Send_ExitLobby_Msg.
	/// </summary>
	public static void Send_Reset_Msg()
	{
		if (TConnectManager.Self != null)
		{
			TConnectManager.Self.Open(true);
		}
		GSocket.Clear();
		GSocket.SendMsg((byte)eServerMain.Common, (byte)eMsg_Common.ResetMaster);
		Console.Print("Send001_003");
	}

	/// <summary>
	/// 01_003 S->C: byte result (1 = the character is deleted). On 1 the link is dropped, the
	/// player data cleared and the game goes back to login.
	/// </summary>
	public static void Rec_Reset_Msg(ref TNetMsg iMsg)
	{
		if (TConnectManager.Self != null)
		{
			TConnectManager.Self.Open(false);
		}
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec001_003@" + aResult);
		if (aResult != 1)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200487) + "(" + aResult + ")", string.Empty, null);
			return;
		}

		GSocket.Disconnect();
		GPlayersData.mPlayerAy.Clear();
		MGameSys.DoStartCoroutine(MMapChanSys.Self.ToLogin());
		GManData.Reset();
	}

	#endregion

	#region 帳號綁定 Binding

	/// <summary>
	/// 01_073 S->C: byte result (1 = the character is now bound to an account); [1: wstr account].
	/// The account becomes this device's own account.
	/// </summary>
	public static void Rec_BindingAcount_Msg(ref TNetMsg iMsg)
	{
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec001_073@" + aResult);
		if (aResult == 1)
		{
			GIDMgr.SetBindAcount(iMsg.GetMsgToWordLenStr());
		}
	}

	#endregion

	#region 教學 Teach

	/// <summary>
	/// 01_074 C->S: nothing. The creation cutscene has finished.
	/// </summary>
	public static void Send_CreateLookAnimaFin_Msg()
	{
		if (TConnectManager.Self != null)
		{
			TConnectManager.Self.Open(true);
		}
		GSocket.Clear();
		GSocket.SendMsg((byte)eServerMain.Common, (byte)eMsg_Common.CreateLookAnimaFin);
		Console.Print("Send001_074");
	}

	/// <summary>
	/// 01_074 S->C: byte result (1 = ok). The new character's data is then loaded, which leads
	/// into the lobby.
	/// </summary>
	public static void Rec_CreateLookAnimaFin_Msg(ref TNetMsg iMsg)
	{
		if (TConnectManager.Self != null)
		{
			TConnectManager.Self.Open(false);
		}
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec001_074@" + aResult);
		if (aResult == 1)
		{
			Send_GetPlayerData_Msg((ushort)ecCGetPlayerData.eLogin, 1, true);
		}
		else
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200487) + "(" + aResult + ")", string.Empty, null);
		}
	}

	/// <summary>
	/// 01_075 C->S: nothing. The tutorial is done (the client sets GameMark bit 1 itself).
	/// </summary>
	public static void Send_NewPlayerTeachFin_Msg()
	{
		GSocket.Clear();
		GSocket.SendMsg((byte)eServerMain.Common, (byte)eMsg_Common.NewPlayerTeachFin);
		Console.Print("Send001_075");
	}

	/// <summary>
	/// 01_075 S->C: byte result (1 = recorded).
	/// </summary>
	public static void Rec_NewPlayerTeachFin_Msg(ref TNetMsg iMsg)
	{
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec001_075@" + aResult);
		if (aResult == 1)
		{
			GMark.Is(ref GManData.mPlayer.GameMark, 1, true);
		}
	}

	/// <summary>
	/// 01_014 C->S: nothing. The Facebook feed offer was answered (KeepData.EverMark bit 4 is set).
	/// No reply.
	/// </summary>
	public static void SendFinishPostFBFeedMsg()
	{
		GSocket.Clear();
		GSocket.SendMsg((byte)eServerMain.Common, (byte)eMsg_Common.FinishPostFBFeed);
		Console.Print("Send001_014");
	}

	#endregion

	#region 伺服器設定 Switch

	/// <summary>
	/// 01_011 C->S: byte switch kind (4 = stored value, i.e. purchases). Asks for the switch's
	/// state.
	/// </summary>
	public static void Send_ControlSwitch_Msg(byte iKind)
	{
		GSocket.Clear();
		TPacket.PushByte(iKind);
		GSocket.SendMsg((byte)eServerMain.Common, (byte)eMsg_Common.ControlSwitch);
		Console.Print("Send001_011@" + iKind);
	}

	/// <summary>
	/// 01_011 S->C: byte switch kind; byte on (1) or off (0). Kind 4 opens or closes purchases.
	/// </summary>
	public static void Rec_ControlSwitch_Msg(ref TNetMsg iMsg)
	{
		byte aKind = iMsg.GetMsgToByte();
		byte aValue = iMsg.GetMsgToByte();
		Console.Print("Rec001_011@" + aKind + "_" + aValue);
		if (aKind == 4)
		{
			GManData.mIsStoredValue = aValue != 0;
		}
	}

	/// <summary>
	/// 01_012 S->C: byte n; n x byte function id. Functions the server has turned off; the client
	/// has no function switch to apply them to, so they are logged.
	/// </summary>
	public static void Rec_CloseFunction_Msg(ref TNetMsg iMsg)
	{
		byte aCount = iMsg.GetMsgToByte();
		string aLog = string.Empty;
		for (int i = 0; i < aCount; i++)
		{
			aLog += iMsg.GetMsgToByte() + " ";
		}
		Debug.Log("Rec001_012 CloseFunction:" + aLog);
	}

	/// <summary>
	/// 01_013 S->C: byte weather open (shaking the phone works only while open);
	/// byte particle (eWeatherParticle) shown in the lobby.
	/// </summary>
	public static void Rec_SetWeather_Msg(ref TNetMsg iMsg)
	{
		PuzzleConst.IsWeatherOpen = iMsg.GetMsgToByte() != 0;
		eWeatherParticle aParticle = (eWeatherParticle)iMsg.GetMsgToByte();
		Console.Print("Rec001_013@" + PuzzleConst.IsWeatherOpen + "_" + aParticle);

		if (MMapChanSys.Self.mScene == EScene.Lobby && TParticleMgr.Self != null && TParticleMgr.Self.mParticleUI != null)
		{
			TParticleMgr.Self.mParticleUI.TextSetParticle(aParticle);
		}
	}

	#endregion

	#region 大廳 Lobby

	/// <summary>
	/// 02_001 S->C, answer to (2,1) after a reconnect in the lobby: byte result (1 = in the lobby).
	/// The server then sends the players in the lobby (02_009 / 02_012).
	/// </summary>
	public static void Rec_IntoLobby_Msg(ref TNetMsg iMsg)
	{
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec002_001@" + aResult);
		if (aResult == 1)
		{
			GPlayersData.mPlayerAy.Clear();
		}
	}

	/// <summary>
	/// 02_002 C->S: nothing. The player leaves the lobby.
	/// </summary>
	public static void Send_ExitLobby_Msg()
	{
		GSocket.Clear();
		GSocket.SendMsg((byte)eServerMain.Lobby, (byte)eMsg_Lobby.ExitLobby);
		Console.Print("Send002_002");
	}

	/// <summary>
	/// 02_002 S->C: byte result (1 = left). The other players are forgotten.
	/// </summary>
	public static void Rec_ExitLobby_Msg(ref TNetMsg iMsg)
	{
		byte aResult = iMsg.GetMsgToByte();
		Console.Print("Rec002_002@" + aResult);
		if (aResult == 1)
		{
			for (int i = GPlayersData.mPlayerAy.Count - 1; i >= 0; i--)
			{
				uint aID = GPlayersData.mPlayerAy[i].MainID;
				GPlayersData.RemovePlayer(aID);
				if (MNpcManager.Self != null)
				{
					MNpcManager.Self.RemovePlayer(aID);
				}
			}
		}
	}

	/// <summary>
	/// 02_015 C->S: nothing. The lobby, castle or guild map is built; the server sends the players
	/// there (02_009 / 02_012) and then their moves.
	/// </summary>
	public static void Send_CanSendMessage_Msg()
	{
		GSocket.Clear();
		GSocket.SendMsg((byte)eServerMain.Lobby, (byte)eMsg_Lobby.CanSendMessage);
		Console.Print("Send002_015");
	}

	/// <summary>
	/// 02_014 C->S: byte 2 = show other players, 1 = hide them (the server stops sending them).
	/// </summary>
	public static void Send_PlayerActionSetting_Msg(byte iSetting)
	{
		GSocket.Clear();
		TPacket.PushByte(iSetting);
		GSocket.SendMsg((byte)eServerMain.Lobby, (byte)eMsg_Lobby.PlayerActionSetting);
		Console.Print("Send002_014@" + iSetting);
	}

	/// <summary>
	/// 02_006 C->S: byte status (StatusIcon) shown over the player's head.
	/// </summary>
	public static void Send_PlayerAction_Msg(StatusIcon iIcon)
	{
		GSocket.Clear();
		TPacket.PushByte((byte)iIcon);
		GSocket.SendMsg((byte)eServerMain.Lobby, (byte)eMsg_Lobby.PlayerAction);
	}

	/// <summary>
	/// 02_006 S->C: dword player id; byte status (StatusIcon).
	/// </summary>
	public static void Rec_PlayerAction_Msg(ref TNetMsg iMsg)
	{
		uint aID = iMsg.GetMsgToDWord();
		byte aStatus = iMsg.GetMsgToByte();
		for (int i = 0; i < GPlayersData.mPlayerAy.Count; i++)
		{
			if (GPlayersData.mPlayerAy[i].MainID == aID)
			{
				TPlayerData aData = GPlayersData.mPlayerAy[i];
				aData.Status = aStatus;
				GPlayersData.mPlayerAy[i] = aData;
				return;
			}
		}
	}

	/// <summary>
	/// 02_003 C->S: float x; float y; float z; byte 1 in the guild map, else 0; byte floor.
	/// </summary>
	public static void Send_Move_Msg(Vector3 iPos, byte iInGuild, byte iFloor)
	{
		GSocket.Clear();
		TPacket.PushFloat(iPos.x);
		TPacket.PushFloat(iPos.y);
		TPacket.PushFloat(iPos.z);
		TPacket.PushByte(iInGuild);
		TPacket.PushByte(iFloor);
		GSocket.SendMsg((byte)eServerMain.Lobby, (byte)eMsg_Lobby.Move);
	}

	/// <summary>
	/// 02_003 S->C, another player's move: dword player id; float x; float y; float z;
	/// byte in guild map; byte floor.
	/// </summary>
	public static void Rec_Move_Msg(ref TNetMsg iMsg)
	{
		uint aID = iMsg.GetMsgToDWord();
		Vector3 aPos = GetPos(ref iMsg);
		byte aInGuild = iMsg.GetMsgToByte();
		byte aFloor = iMsg.GetMsgToByte();
		if (MNpcManager.Self != null)
		{
			MNpcManager.Self.MovePlayer(aID, aPos, aFloor);
		}
	}

	/// <summary>
	/// 02_004 S->C: dword player id; word soldier id; word weapon id.
	/// </summary>
	public static void Rec_ChangePlayerSoldier_Msg(ref TNetMsg iMsg)
	{
		uint aID = iMsg.GetMsgToDWord();
		ushort aSoldierID = iMsg.GetMsgToWord();
		ushort aWeaponID = iMsg.GetMsgToWord();
		GPlayersData.SetSoldierID(aID, aSoldierID, aWeaponID);
	}

	/// <summary>
	/// 02_005 S->C: dword player id; word weapon id.
	/// </summary>
	public static void Rec_ChangePlayerWeapon_Msg(ref TNetMsg iMsg)
	{
		uint aID = iMsg.GetMsgToDWord();
		ushort aWeaponID = iMsg.GetMsgToWord();
		GPlayersData.SetWeaponID(aID, aWeaponID);
	}

	/// <summary>
	/// 02_007 S->C, a player came in: player = dword id; wstr name; word soldier id;
	/// word weapon id; byte card (1/0); byte status.
	/// </summary>
	public static void Rec_OtherPlayerEnterLobby_Msg(ref TNetMsg iMsg)
	{
		AddPlayer(GetPlayer(ref iMsg));
	}

	/// <summary>
	/// 02_011 S->C, a player came in at a place: player; float x; float y; float z; byte floor.
	/// </summary>
	public static void Rec_OtherPlayerEnterLobby_2_Msg(ref TNetMsg iMsg)
	{
		TPlayerData aPlayer = GetPlayer(ref iMsg);
		Vector3 aPos = GetPos(ref iMsg);
		byte aFloor = iMsg.GetMsgToByte();
		AddPlayer(aPlayer);
		if (MNpcManager.Self != null)
		{
			MNpcManager.Self.MovePlayer(aPlayer.MainID, aPos, aFloor);
		}
	}

	/// <summary>
	/// 02_009 S->C, the players already there: byte n; n x player.
	/// </summary>
	public static void Rec_InLobbyOtherPlayer_Msg(ref TNetMsg iMsg)
	{
		byte aCount = iMsg.GetMsgToByte();
		for (int i = 0; i < aCount; i++)
		{
			AddPlayer(GetPlayer(ref iMsg));
		}
	}

	/// <summary>
	/// 02_012 S->C, the players already there with their places: byte n;
	/// n x (player; float x; float y; float z; byte floor).
	/// </summary>
	public static void Rec_InLobbyOtherPlayer_2_Msg(ref TNetMsg iMsg)
	{
		byte aCount = iMsg.GetMsgToByte();
		for (int i = 0; i < aCount; i++)
		{
			TPlayerData aPlayer = GetPlayer(ref iMsg);
			Vector3 aPos = GetPos(ref iMsg);
			byte aFloor = iMsg.GetMsgToByte();
			AddPlayer(aPlayer);
			if (MNpcManager.Self != null)
			{
				MNpcManager.Self.MovePlayer(aPlayer.MainID, aPos, aFloor);
			}
		}
	}

	/// <summary>
	/// 02_008 S->C, a player left: dword player id.
	/// </summary>
	public static void Rec_OtherPlayerLeaveLobby_Msg(ref TNetMsg iMsg)
	{
		RemovePlayer(iMsg.GetMsgToDWord());
	}

	/// <summary>
	/// 02_010 S->C, several players left: byte n; n x dword player id.
	/// </summary>
	public static void Rec_InLobbyOtherPlayerLeaveLobby_Msg(ref TNetMsg iMsg)
	{
		byte aCount = iMsg.GetMsgToByte();
		for (int i = 0; i < aCount; i++)
		{
			RemovePlayer(iMsg.GetMsgToDWord());
		}
	}

	/// <summary>
	/// 02_013 S->C: wstr text shown to the player.
	/// </summary>
	public static void Rec_ServerMessage_Msg(ref TNetMsg iMsg)
	{
		string aText = iMsg.GetMsgToWordLenStr();
		Console.Print("Rec002_013@" + aText);
		MInfoBox.Self.ShowMessage(aText, string.Empty, null);
	}

	private static TPlayerData GetPlayer(ref TNetMsg iMsg)
	{
		uint aID = iMsg.GetMsgToDWord();
		string aName = iMsg.GetMsgToWordLenStr();
		ushort aSoldierID = iMsg.GetMsgToWord();
		ushort aWeaponID = iMsg.GetMsgToWord();
		bool aFCard = iMsg.GetMsgToByte() != 0;
		byte aStatus = iMsg.GetMsgToByte();
		return new TPlayerData(aID, aName, aSoldierID, aWeaponID, aFCard, aStatus);
	}

	private static Vector3 GetPos(ref TNetMsg iMsg)
	{
		float aX = iMsg.GetMsgToFloat();
		float aY = iMsg.GetMsgToFloat();
		float aZ = iMsg.GetMsgToFloat();
		return new Vector3(aX, aY, aZ);
	}

	private static void AddPlayer(TPlayerData iPlayer)
	{
		// The player's own record is never shown as another player.
		if (iPlayer.MainID == GManData.mPlayer.ManID)
		{
			return;
		}
		bool aIsNew = true;
		for (int i = 0; i < GPlayersData.mPlayerAy.Count; i++)
		{
			if (GPlayersData.mPlayerAy[i].MainID == iPlayer.MainID)
			{
				aIsNew = false;
				break;
			}
		}
		GPlayersData.AddPlayer(iPlayer);
		if (MNpcManager.Self == null)
		{
			return;
		}
		if (aIsNew)
		{
			MNpcManager.Self.AddPlayer(iPlayer);
		}
		else
		{
			MNpcManager.Self.ChangeSoldierMode(iPlayer.MainID, iPlayer.SoldierID, iPlayer.WeaponID, iPlayer.FCard);
		}
	}

	private static void RemovePlayer(uint iID)
	{
		GPlayersData.RemovePlayer(iID);
		if (MNpcManager.Self != null)
		{
			MNpcManager.Self.RemovePlayer(iID);
		}
	}

	#endregion
}
