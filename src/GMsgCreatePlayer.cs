/*
 * Builds and handles the character-creation and name-check requests. Each sender calls
 * TConnectManager.Self.Open(true) and writes its payload between GSocket.Clear and
 * GSocket.SendMsg. The matching receiver calls Open(false), then reads a leading result byte. A
 * successful create updates the creation UI and can chain further requests, depending on CSystem
 * flags; failure codes show a localized text through MInfoBox.
 */
using System;
using UnityEngine;

public class GMsgCreatePlayer
{
	public static void Send_CreatePlayer_Msg(TCreateRole iData)
	{
		TConnectManager.Self.Open(true);
		Console.Print("Send001-072");
		GSocket.Clear();
		TPacket.PushType(iData);
		GSocket.SendMsg(1, 72);
	}
	
	public static void Rec_CreatePlayer_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		// The result byte comes first, and only on success does a word with the first soldier ID
		// follow, so these reads must stay in this order.
		byte msgToByte = iMsg.GetMsgToByte();
		Console.Print("Rec001-072@" + msgToByte);
		switch (msgToByte)
		{
		case 1:
		{
			GManData.mFirstSoldierID = iMsg.GetMsgToWord();
			TFileWar.ResetData();

			TCreatPlayerManager.Self.mSortInfoUI.CreatRoleSucess();
			TCreatPlayerManager.Self.mSortInfoUI.bCreatePlayerSuccess = true;

			// The cutscene is rewound for every login map type except BirthOfSoldierMap, which
			// instead sends Send_CreateLookAnimaFin_Msg further down.
			if (CSystem.cLoginMapType != MLoadMap.GoType.BirthOfSoldierMap)
				TCutsceneMgr.Self.mCutsceneUI.RewindPlayCutscene();

			// An invite code typed during naming is submitted right after creation;
			// Send_EntertainCode_Msg calls Open(true) again and waits for its own reply.
			if (!(TCreatPlayerManager.Self.mPlayerNameUI.mInPutCode.text == string.Empty) ||
			    TCreatPlayerManager.Self.mPlayerNameUI.mInPutCode.text.Length > 0)
				GMsgFriend.Send_EntertainCode_Msg(TCreatPlayerManager.Self.mPlayerNameUI.mInPutCode.text);

			// When sNewPlayerFlag is false, the tutorial is reported finished and mark 1 of the
			// player's GameMark is set.
			if (!CSystem.sNewPlayerFlag)
			{
				GMsgCommon.Send_NewPlayerTeachFin_Msg();
				GMark.Is(ref GManData.mPlayer.GameMark, 1, true);
			}

			if (CSystem.cLoginMapType == MLoadMap.GoType.BirthOfSoldierMap)
			{
				GMsgCommon.Send_CreateLookAnimaFin_Msg();
			}

			break;
		}
		case 2:
			Debug.Log("資料錯誤");
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200065));
			break;
		case 3:
			Debug.Log("未建立帳號");
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200066));
			break;
		case 4:
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200067));
			// Codes 4 and 9 also send the creation UI back to the name-entry step so another name
			// can be tried.
			if (TCreatPlayerManager.Self != null)
				TCreatPlayerManager.Self.mSortInfoUI.SortInfoToPlayerName();
			break;
		case 5:
			Debug.Log("狀態錯誤");
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200068));
			break;
		case 6:
			Debug.Log("已創角");
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200069));
			break;
		case 7:
			Debug.Log("可創角數已滿");
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200070));
			break;
		case 8:
			Debug.Log("腳色已存在無法創角");
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200071));
			break;
		case 9:
			Debug.Log("角色名稱不能超過6個字");
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200072));
			if (TCreatPlayerManager.Self != null)
				TCreatPlayerManager.Self.mSortInfoUI.SortInfoToPlayerName();
			break;
		case 10:
			Debug.Log("伺服器斷線");
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200073));
			GSocket.Disconnect();
			break;
		default:
			Debug.Log("001_072錯誤編號" + msgToByte);
			break;
		}
	}

	public static void Send_CheckName_Msg(string iName)
	{
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		TPacket.PushStringByWordLen(iName);
		Console.Print("Send001_006@" + iName);
		GSocket.SendMsg(1, 6);
	}

	public static void Rec_CheckName_Msg(ref TNetMsg iMsg)
	{
		TConnectManager.Self.Open(false);
		byte msgToByte = iMsg.GetMsgToByte();
		Console.Print("Rec001_006@" + msgToByte);
		switch (msgToByte)
		{
		case 1:
			TCreatPlayerManager.Self.mPlayerNameUI.CheckNameFinish();
			break;
		// Codes 2 and 3 write the same text into mWordName in gray (#999999) and also show it in
		// the info box.
		case 2:
		{
			string uIText = TUITextManager.Self.GetUIText(200067);
			TCreatPlayerManager.Self.mPlayerNameUI.mWordName.text = uIText.ToHtmlColor("#999999");
			MInfoBox.Self.ShowMessage(uIText);
			Debug.Log("名稱重複");
			break;
		}
		case 3:
		{
			string uIText = TUITextManager.Self.GetUIText(200074);
			TCreatPlayerManager.Self.mPlayerNameUI.mWordName.text = uIText.ToHtmlColor("#999999");
			MInfoBox.Self.ShowMessage(uIText);
			Debug.Log("內含非法文字");
			break;
		}
		default:
			Debug.Log("錯誤編號" + msgToByte);
			break;
		}
	}
}
