/*
 * Sends and receives the friend-system messages: adding, removing and searching players, fetching
 * monster data or ranked strangers, answering invites, submitting invite codes and sending
 * greetings. Senders write their payload between GSocket.Clear and a GSocket send, and most first
 * call TConnectManager.Self.Open(true), which the matching receiver ends with Open(false).
 * Receivers read a result byte or the message's leading fields in a fixed order, then update
 * GManData and whichever friend UI manager exists, showing localized texts through MInfoBox. When
 * CSystem.sStandaloneFlag is set, several senders act locally or return without sending.
 */
using System;
using UnityEngine;

public class GMsgFriend
{
	/// <summary>
	/// Holds the last monster data returned by Rec_GetPlayerMonsterData_Msg; a failed reply leaves
	/// the previous value in place.
	/// </summary>
	public static TFMonsterData mMonsterData;

	/// <summary>
	/// Set by Send_AddFriend_Msg and read by Rec_AddFriend_Msg; a kind of 1 makes the reply silent.
	/// </summary>
	private static int mKind;
	
	public static void Send_AddFriend_Msg(uint iMainID, int iKind)
	{
		if (CSystem.sStandaloneFlag) return;

		Debug.Log("Send_AddFriend_Msg");
		mKind = iKind;
		GSocket.Clear();
		TPacket.PushDWord(iMainID);
		// Sent with SendMsgDontConnect and without a preceding Open(true), unlike most senders
		// here.
		GSocket.SendMsgDontConnect(11, 1);
	}

	public static void Rec_AddFriend_Msg(ref TNetMsg iMsg)
	{
		Debug.Log("Rec_AddFriend_Msg");
		byte msgToByte = iMsg.GetMsgToByte();
		// With kind 1 the handler returns before showing any message and before reaching
		// Open(false).
		if (mKind == 1) return;

		switch (msgToByte)
		{
		case 2:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200075));
			break;
		case 3:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200076));
			break;
		case 4:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200077));
			break;
		case 6:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200078));
			break;
		case 7:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200079));
			break;
		case 8:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200080));
			break;
		case 9:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200081));
			break;
		case 10:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200082), TUITextManager.Self.GetUIText(100008));
			break;
		case 11:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200083));
			break;
		case 12:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200084));
			break;
		default:
			Debug.Log("錯誤訊息:" + msgToByte);
			break;
		}
		
		// Reached for every result, unknown codes included, once kind 1 has been ruled out.
		TConnectManager.Self.Open(false);
	}

	public static void Send_DelFriend_Msg(uint iMainID)
	{
		if (CSystem.sStandaloneFlag) return;

		TConnectManager.Self.Open(true);

		Debug.Log("Send_DelFriend_Msg");
		GSocket.Clear();
		TPacket.PushDWord(iMainID);
		GSocket.SendMsg(11, 2);
	}

	public static void Rec_DelFriend_Msg(ref TNetMsg iMsg)
	{
		Debug.Log("Rec_DelFriend_Msg");
		byte msgToByte = iMsg.GetMsgToByte();
		// Codes 1, 3, 4 and 6 show a message whose callback returns to the friend list, with 3 and
		// 4 sharing one text; code 2 goes to the list at once, and code 5 does nothing.
		switch (msgToByte)
		{
		case 1:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(221438), string.Empty,
				TFriendListManager.Self.mUI.ToFriendList);
			break;
		case 2:
			if(TFriendListManager.Self != null)
				TFriendListManager.Self.mUI.ToFriendList();
			break;
		case 3:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(221440), string.Empty,
				TFriendListManager.Self.mUI.ToFriendList);
			break;
		case 4:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(221440), string.Empty,
				TFriendListManager.Self.mUI.ToFriendList);
			break;
		case 5:
			break;
		case 6:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(221441), string.Empty,
				TFriendListManager.Self.mUI.ToFriendList);
			break;
		default:
			Debug.Log("錯誤訊息:" + msgToByte);
			break;
		}
		
		TConnectManager.Self.Open(false);
	}

	public static void Send_SearchManData_Msg(byte ikind, int iManID, string iName)
	{
		Debug.Log("Send_SearchManData_Msg");
		GSocket.Clear();
		TPacket.PushByte(ikind);
		// Kind 1 searches by numeric ID written as a dword; any other kind sends the name with
		// PushStringByWordLen.
		if (ikind == 1)
			TPacket.PushDWord(iManID);
		else
			TPacket.PushStringByWordLen(iName);
		
		GSocket.SendMsg(11, 5);
	}

	public static void Rcv_SearchManData_Msg(ref TNetMsg iMsg)
	{
		Debug.Log("Rcv_SearchManData_Msg");
		byte msgToByte = iMsg.GetMsgToByte();
		switch (msgToByte)
		{
		case 1:
			// The result screen is created on demand before its fields are filled in.
			if (TFriendSearchEndManager.Self == null)
			{
				TConnectManager.Self.Open(true, 1);
				MGameSys.DoStartCoroutine(TFriendSearchEndManager.Init());
				TConnectManager.Self.Open(false, 1);
			}
			// After the result byte the payload is read in this order: man ID dword, level word
			// (shown in #66ffff), word-length name, then JSON monster data.
			TFriendSearchEndManager.Self.mUI.mManID = iMsg.GetMsgToDWord();
			TFriendSearchEndManager.Self.mUI.mManIDText.text =
				TUITextManager.Self.GetUIText(200193) + TFriendSearchEndManager.Self.mUI.mManID;
			TFriendSearchEndManager.Self.mUI.mLvNum.text = iMsg.GetMsgToWord().ToString().ToHtmlColor("#66ffff");
			TFriendSearchEndManager.Self.mUI.mName.text = iMsg.GetMsgToWordLenStr();
			TFriendSearchEndManager.Self.mUI.MData = iMsg.GetMsgToJsonType<TFMonsterData>();
			MGameSys.DoStartCoroutine(TFriendSearchEndManager.Self.mUI.ToFriendSearchEnd());
			break;
		case 2:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200088));
			break;
		case 3:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200076));
			break;
		default:
			Debug.Log("錯誤訊息:" + msgToByte);
			break;
		}
	}

	public static void Send_GetPlayerMonsterData_Msg(int iMainID)
	{
		Debug.Log("Send_GetPlayerMonsterData_Msg");
		GSocket.Clear();
		TPacket.PushDWord(iMainID);
		GSocket.SendMsg(11, 56);
	}

	public static void Rec_GetPlayerMonsterData_Msg(ref TNetMsg iMsg)
	{
		Debug.Log("Rec_GetPlayerMonsterData_Msg");
		byte msgToByte = iMsg.GetMsgToByte();
		if (msgToByte == 1)
			mMonsterData = iMsg.GetMsgToJsonType<TFMonsterData>(true);
		else
			Debug.Log("Result:" + msgToByte);
	}

	public static void Send_GetRankPlayers_Msg(byte iCount)
	{
		// In standalone mode the help UI is told its data is ready, and no request is sent.
		if (CSystem.sStandaloneFlag)
		{
			if(TFriendHelpManager.Self != null)
				TFriendHelpManager.Self.mUI.SetPVEDataFinish();
			return;
		}
		TConnectManager.Self.Open(true);

		Debug.Log("Send_GetRankPlayers_Msg");
		GSocket.Clear();
		TPacket.PushByte(iCount);
		GSocket.SendMsg(11, 55);
	}

	public static void Rec_GetRankPlayers_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);

		// The stranger list is cleared before reading, so a count of 0 leaves it empty.
		GManData.mStrangerData.Clear();
		Debug.Log("Rec_GetRankPlayers_Msg");
		byte msgToByte = iMsg.GetMsgToByte();
		// For a non-zero count the rest of the message goes through GetMsgToTemp(true), and each
		// entry is then read from TPacket.RecTempBuf.
		if (msgToByte > 0) 
			iMsg.GetMsgToTemp(true);
		
		for (var i = 0; i < msgToByte; i++)
		{

			var result = TPacket.RecTempBuf.GetMsgToJsonType<TFMonsterInfoData>();
			// Entries whose FMonster.ID is 0 are skipped; for example, a count of 3 with one zero
			// ID stores 2 entries.
			if (result.FMonster.ID == 0)
				continue;
			
			GManData.mStrangerData.Add(result);
		}
	}

	public static void Rec_InviteBeFriend_Msg(ref TNetMsg iMsg)
	{
		Debug.Log("Rec_InviteBeFriend_Msg");
		// An invite carries the inviter's ID as a dword followed by a word-length name, read in
		// that order.
		uint msgToDWord = iMsg.GetMsgToDWord();
		string msgToWordLenStr = iMsg.GetMsgToWordLenStr();
		Debug.Log(msgToWordLenStr);
		GManData.AddAskFriend(new TAskFriendBaseData
		{
			ManID = (int)msgToDWord,
			Name = (WideChar16)msgToWordLenStr
		});
		// The badge count is set directly when the main UI exists; if only its manager exists,
		// MMainUI.mFriendNumFlag is set instead, and without the manager nothing changes.
		if (TMainUIManger.Self != null)
		{
			if (TMainUIManger.Self.mUI != null)
				TMainUIManger.Self.mUI.SetFriendNum(GManData.mFriendAskData.Count);
			else
				MMainUI.mFriendNumFlag = true;
		}
	}

	public static void Send_ReplyBeFriend_Msg(uint iMainID, byte iPromise)
	{
		Debug.Log("Send_ReplyBeFriend_Msg");
		
		// In standalone mode the selected invite is removed locally and the success text is shown,
		// with no request sent.
		if (CSystem.sStandaloneFlag)
		{
			GManData.DeleteAskFriend(GManData.mFriendAskData[TFriendMailManager.Self.mUI.mSelectIndex]);
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200085), string.Empty,
				((MBaseUI)TFriendMailManager.Self.mUI).Show);
			return;
		}
		
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		TPacket.PushDWord(iMainID);
		TPacket.PushByte(iPromise);
		GSocket.SendMsg(11, 9);
	}

	public static void Rec_ReplyBeFriend_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		
		Debug.Log("Rec_ReplyBeFriend_Msg");
		byte msgToByte = iMsg.GetMsgToByte();
		// Result 11 clears every pending invite and returns before the single-entry removal below.
		if (msgToByte == 11)
		{
			GManData.DeleteAllAskFriend();
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200541), string.Empty,
				TFriendMailManager.Self.mUI.AllDeleteFriend);
			return;
		}

		// Every other result removes the entry at mSelectIndex, so the selection must still point
		// at the answered invite when the reply arrives.
		GManData.DeleteAskFriend(GManData.mFriendAskData[TFriendMailManager.Self.mUI.mSelectIndex]);
		TFriendMailManager.Self.mUI.FreeFriendObj();
		switch (msgToByte)
		{
		case 1:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200085), string.Empty,
				((MBaseUI)TFriendMailManager.Self.mUI).Show);
			Debug.Log("成功");
			break;
		case 2:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200086), string.Empty,
				((MBaseUI)TFriendMailManager.Self.mUI).Show);
			break;
		case 3:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200087), string.Empty,
				((MBaseUI)TFriendMailManager.Self.mUI).Show);
			break;
		case 4:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200075), string.Empty,
				((MBaseUI)TFriendMailManager.Self.mUI).Show);
			break;
		case 5:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200088), string.Empty,
				((MBaseUI)TFriendMailManager.Self.mUI).Show);
			break;
		case 6:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200089), string.Empty,
				((MBaseUI)TFriendMailManager.Self.mUI).Show);
			Debug.Log("拒絕");
			break;
		case 7:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200078), string.Empty,
				((MBaseUI)TFriendMailManager.Self.mUI).Show);
			break;
		case 8:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200079), string.Empty,
				((MBaseUI)TFriendMailManager.Self.mUI).Show);
			break;
		case 9:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200080), string.Empty,
				((MBaseUI)TFriendMailManager.Self.mUI).Show);
			break;
		case 10:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200078), string.Empty,
				((MBaseUI)TFriendMailManager.Self.mUI).Show);
			break;
		default:
			// Unknown codes show the raw number in the box, and its callback still reopens the
			// mail UI.
			MInfoBox.Self.ShowMessage("錯誤訊息:" + msgToByte, string.Empty,
				((MBaseUI)TFriendMailManager.Self.mUI).Show);
			break;
		}
	}

	public static void Send_EntertainCode_Msg(string iCode)
	{
		Debug.Log("Send_EntertainCode_Msg");
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		// The code string is converted by GManData.EntertainCodetoID and sent as an int;
		// Send_CheckEntertainCode_Msg encodes it the same way.
		TPacket.PushInt((int) GManData.EntertainCodetoID(iCode));
		GSocket.SendMsg(11, 57);
	}

	public static void Rec_EntertainCode_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		Debug.Log("Rec_EntertainCode_Msg");
		byte msgToByte = iMsg.GetMsgToByte();
		if (msgToByte == 1)
		{
			Debug.Log("EntertainCode_Success");
		}
		else if (msgToByte == 3)
		{
			// Result 3 carries one more byte, which is stored in the player's FCN.
			GManData.mPlayer.FCN = iMsg.GetMsgToByte();
		}
	}

	public static void Send_CheckEntertainCode_Msg(string iCode)
	{
		Debug.Log("Send_CheckEntertainCode_Msg");
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		TPacket.PushInt((int) GManData.EntertainCodetoID(iCode));
		GSocket.SendMsg(11, 58);
	}

	public static void Rec_CheckEntertainCode_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		Debug.Log("Rec_CheckEntertainCode_Msg");
		// An int comes before the result byte and has to be read first to reach it.
		int msgToInt = iMsg.GetMsgToInt();
		byte msgToByte = iMsg.GetMsgToByte();
		if (msgToByte == 1)
		{
			MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.PlayerName_Step_2;
			// On the login map at quality level 1, the map's first shared material switches to the
			// Custom/Transparent Cutout shader and its child named effect is turned on; a shared
			// material change affects every renderer using that material.
			if (CSystem.cLoginMapType == MLoadMap.GoType.LoginMap &&
			    QualitySettings.GetQualityLevel() == 1 &&
			    TLoginMap.Self != null &&
			    TLoginMap.Self.mMapObj != null)
			{
				TLoginMap.Self.mMapObj.renderer.sharedMaterials[0].shader = Shader.Find("Custom/Transparent Cutout");
				var transform = TLoginMap.Self.mMapObj.FindChild("effect");
				if (transform != null)
				{
					transform.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			// Any result other than 1 shows a failure text and lets the name UI react through
			// CheckCodeFail.
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200304));
			TCreatPlayerManager.Self.mPlayerNameUI.CheckCodeFail();
		}
	}

	public static void Send_SimulatePVP_Msg(uint iManId)
	{
		Debug.Log("Send_SimulationPVP_Msg");
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		TPacket.PushDWord(iManId);
		GSocket.SendMsg(11, 12);
	}

	public static void Send_SendRegard_Msg(byte iKind, uint iManID)
	{
		Debug.Log("Send_SendRegard_Msg");
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		// The kind byte is written before the target ID, and the server reads them in that order.
		TPacket.PushByte(iKind);
		TPacket.PushDWord(iManID);
		GSocket.SendMsg(11, 13);
	}

	public static void Rec_SendRegard_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		
		var msgToByte = iMsg.GetMsgToByte();
		var msgToDWord = iMsg.GetMsgToDWord();
		// Marks are indexed from the friend index minus 1: if FindFriendIdx returns 3, num is 2,
		// so result 1 sets GreetFlag mark 2, result 2 sets mark 52, and result 3 sets RegardFlag
		// mark 2.
		var num = GManData.FindFriendIdx(msgToDWord) - 1;
		Debug.Log("Rec_SendRegard_Msg   Result:" + msgToByte + " Index:" + msgToDWord);
		switch (msgToByte)
		{
		case 1:
			GMark.Is(ref GManData.mPlayer.GreetFlag, num, true);
			if (TFriendListManager.Self != null) 
				TFriendListManager.Self.mUI.ChangeSendBtnState(msgToDWord);
			break;
		case 2:
			GMark.Is(ref GManData.mPlayer.GreetFlag, num + 50, true);
			// The accept button is refreshed only while the friend list UI is active, and the main
			// UI greet count is refreshed as well.
			if (TFriendListManager.Self != null && TFriendListManager.Self.mUI != null && TFriendListManager.Self.mUI.gameObject.activeSelf)
				TFriendListManager.Self.mUI.ChangeAcceptBtnState(msgToDWord);
			if (TMainUIManger.Self != null &&TMainUIManger.Self.mUI != null)
				TMainUIManger.Self.mUI.SetFriendGreetNum();
			break;
		case 3:
			GMark.Is(ref GManData.mPlayer.RegardFlag, num, true);
			if (TFriendListManager.Self != null)
				TFriendListManager.Self.mUI.ChangeAcceptBtnState(msgToDWord);
			if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
				TMainUIManger.Self.mUI.SetFriendGreetNum();
			break;
		case 4:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200088));
			break;
		}
	}
}
