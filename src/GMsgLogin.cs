/*
 * Builds and sends the login request, then handles the server's login result. Send_Login_Msg
 * checks the credential lengths and derives two MD5 digests: one from slices of the password and
 * account, one from slices of the local timestamp and the account. It writes the fields into
 * TPacket in a fixed order and sends message 1/71. Rec_LoginResult_Msg reads a result code and
 * ManID, then either continues into the game or disconnects and shows a message. The static
 * sAccount, sPassword and sIsFastLogin fields hold the state shared between these calls.
 */
using System;
using UnityEngine;

public class GMsgLogin {
	public GMsgLogin() {
	}

	public static void Send_Login_Msg(string iVer, string iAccount, string iPassword) {
		if (TConnectManager.Self != null) {
			TConnectManager.Self.Open(true, 0);
		}

		// This check also guards the substrings below: four characters cover both 4-character
		// password slices, and eleven cover account characters 4 to 9. A null argument throws here
		// instead.
		if ((iPassword.Length < 4) || (iAccount.Length < 11)) {
			MInfoBox.Self.ShowMessage("密碼帳號長度不符");
			TConnectManager.Self.Open(false, 0);
			return;
		}

		byte kind = (byte)DefineCenter.sDefineKind;

		// For password "abcdefgh" and account "01234567890", the hashed text is "abcd" + "456789"
		// + "efgh" followed by the constant suffix.
		string md5 = (iPassword.Substring(0, 4) + iAccount.Substring(4, 6) + iPassword.Substring(iPassword.Length - 4, 4) + "LOGIN_HASH_SALT_PLACEHOLDER").ToMD5().ToLower();

		string time = DateTime.Now.ToString("yyyyMMddHHmmss");
		// The 14-character timestamp is sliced three ways. Characters 3 to 7 are the last year
		// digit, the month and the day's tens digit; characters 0 to 5 are year and month;
		// characters 8 to 13 are HHmmss. These slices surround the lowercased account and its
		// Reverse result.
		string mixkey = (time.Substring(3, 5) + iAccount.ToLower() + time.Substring(0, 6) + iAccount.ToLower().Reverse() + time.Substring(8, 6)).ToMD5().ToLower();

		// The socket buffer is cleared before any push, so the fields pushed below in this order
		// make up the whole packet.
		GSocket.Clear();

		TPacket.PushStringByWordLen(iVer);

		TPacket.PushStringByWordLen(iAccount);

		TPacket.PushStringByWordLen(iPassword);
		TPacket.PushStringByWordLen(md5);
		TPacket.PushByte(kind);
		// A fast login sends the packet without the timestamp and mixkey fields.
		if (!sIsFastLogin) {
			TPacket.PushStringByWordLen(time);
			TPacket.PushStringByWordLen(mixkey);
		}

		// Only a send made while sFistLogin is true goes through SendMsg. Clearing the flag below
		// sends later calls through SendMsgDontConnect unless the flag is set again.
		if (GSocketMsg.sFistLogin) {
			GSocket.SendMsg(1, 71);
		} else {
			GSocket.SendMsgDontConnect(1, 71);
		}

		GSocketMsg.sFistLogin = false;

		Console.Print("Send001_071");
	}

	/// <summary>
	/// Uses the credentials stored by SetAccountPassword, so that call must come first. Otherwise
	/// the null fields throw at the length check.
	/// </summary>
	public static void Send_Login_Msg() {
		Send_Login_Msg(DefineCenter.sBundleVer, sAccount, sPassword);
	}

	public static void SetAccountPassword(string iAccount, string iPassword) {
		sAccount = iAccount;
		sPassword = iPassword;
	}

	/// <summary>
	/// Reads a result byte and then a DWord ManID, in that order. Cases 12 and 13 read one more
	/// field after these.
	/// </summary>
	public static void Rec_LoginResult_Msg(ref TNetMsg iMsg) {
		if (TConnectManager.Self != null) {
			TConnectManager.Self.Open(false, 0);
		}

		int i = iMsg.GetMsgToByte();
		uint manID = iMsg.GetMsgToDWord();

		Console.Print("Rec001_071Result=" + i + "ManID:" + manID);

		switch (i) {
			case 1:
				// A ManID different from the loaded player requests full player data. A matching
				// one resumes the link, and in the lobby it also sends 2/1.
				if (GManData.mPlayer.ManID != manID) {
					GMsgCommon.Send_GetPlayerData_Msg((ushort)1, 1, true);
				} else {
					GSocket.HandleAfterLink();
					if (MMapChanSys.Self.mScene == EScene.Lobby) {
						GSocket.Clear();
						GSocket.SendMsgDontConnect(2, 1);
					}
				}
				break;
			case 12:
				i = iMsg.GetMsgToByte();
				GSocket.Disconnect();
				Debug.Log("can't login : " + i);
				MInfoBox.Self.ShowMessage("can't login :" + i, TUITextManager.Self.GetUIText(100004), null);
				break;
			case 13:
				string ver = iMsg.GetMsgToWordLenStr();
				GSocket.Disconnect();
				Debug.Log("Ver Error : " + ver);
				MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200526), TUITextManager.Self.GetUIText(100004), new TOnEvent(MGameSys.Self.OpenUpdateUrl));
				break;
			case 3:
				Console.Print("Login Success, Create New Man");
				DebugTime.ShowTime("Create New Man");
				CSystem.sCreatPlayerFlag = true;

				MNewUserGuide.InitInstance();

				// This flag stops a repeated result 3 from rerunning the name-entry setup and UI
				// switch.
				if (!MNewUserGuide.Self.mIsDuringPlayerName)
				{
					if(TServerManager.Self != null)
					{
						TServerManager.Self.mUI.SeverSelectToCreatPlayer();
					}

					MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.PlayerName_Step_1;

					MNewUserGuide.Self.mIsDuringPlayerName = true;

					TLoginManager.Self.mUI.ShowLoginBasicUI(false);
				}

				break;
			case 4:
				GSocket.Disconnect();
				Debug.Log("The Account Have in Loign Manager, Wait Login");
				MInfoBox.Self.ShowMessage("The Account Have in Loign Manager, Wait Login", TUITextManager.Self.GetUIText(100004), null);
				break;
			case 5:
				GSocket.Disconnect();
				Debug.Log("Wait Change Server");
				MInfoBox.Self.ShowMessage("Wait Change Server", TUITextManager.Self.GetUIText(100004), null);
				break;
			case 6:
				GSocket.Disconnect();
				Debug.Log("Player Have Loign");
				if (TConnectManager.Self != null) {
					TConnectManager.Self.mUI.HavePlayerFail();
				}
				break;
			case 7:
				GSocket.Disconnect();
				Debug.Log("Password Error");
				break;
			case 8:
				GSocket.Disconnect();
				Debug.Log("Server is Full");
				MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200432));
				break;
			case 9:
				GSocket.Disconnect();
				Debug.Log("Login Fail");
				MInfoBox.Self.ShowMessage("Login Fail", TUITextManager.Self.GetUIText(100004), null);
				break;
			case 10:
				GSocket.Disconnect();
				Debug.Log("Account is Error");
				MInfoBox.Self.ShowMessage("Account is Error", TUITextManager.Self.GetUIText(100004), null);
				break;
			case 11:
				GSocket.Disconnect();
				Debug.Log("Wait Login");
				MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(100005),
					string.Empty,
					TUITextManager.Self.GetUIText(100005),
					TUITextManager.Self.GetUIText(200090), new TOnEvent(TConnectManager.Self.mUI.HavePlayerFail), null));
				break;
			case 14:
				GSocket.Disconnect();
				Debug.Log("Passwore Length is Error");
				MInfoBox.Self.ShowMessage("Passwore Length is Error", TUITextManager.Self.GetUIText(100004), null);
				break;
			case 15:
				GSocket.Disconnect();
				Debug.Log("Account is Lock");
				MInfoBox.Self.ShowMessage("Account is Lock", TUITextManager.Self.GetUIText(100004), null);
				break;
			case 16:
				GSocket.Disconnect();
				Debug.Log("Account can't Use");
				MInfoBox.Self.ShowMessage("Account can't Use", TUITextManager.Self.GetUIText(100004), null);
				break;
			case 17:
				GSocket.Disconnect();
				Debug.Log("No Link Money, Can't Login");
				MInfoBox.Self.ShowMessage("No Link Money, Can't Login", TUITextManager.Self.GetUIText(100004), null);
				break;
			case 18:
				GSocket.Disconnect();
				Debug.Log("telephone to Open Lock");
				MInfoBox.Self.ShowMessage("telephone to Open Lock", TUITextManager.Self.GetUIText(100004), null);
				break;
			// Results 20 and 22 send the server-select UI to its ID-binding view.
			case 20:
				GSocket.Disconnect();
				MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200525), TUITextManager.Self.GetUIText(100004), null);

				if(TServerManager.Self != null)
				{
					TServerManager.Self.mUI.SeverSelectToIDBlind();
				}

				break;
			case 22:
				GSocket.Disconnect();
				Debug.Log("帳號未綁定");
				MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200488), TUITextManager.Self.GetUIText(100004), null);

				if(TServerManager.Self != null)
				{
					TServerManager.Self.mUI.SeverSelectToIDBlind();
				}

				break;
			// Codes with no case of their own, such as 19 or 21, show the generic text with the
			// code appended, for example "(19)".
			default:
				GSocket.Disconnect();
				Debug.Log("Login Error");
				MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200487) + "(" + i + ")", TUITextManager.Self.GetUIText(100004), null);
				break;
		}
	}

	public static string sAccount;
	public static string sPassword;
	/// <summary>
	/// Defaults to false, so the time and mixkey fields are sent unless this is set.
	/// </summary>
	public static bool sIsFastLogin = false;
}
