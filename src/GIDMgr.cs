using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's accounts: remembers them on the device (IDSet.xml), signs in and binds them
/// through the web server, and hands the game-server login of the chosen account to GMsgLogin.
///
/// Web calls (GET, query values URL-escaped), all answered with one text line:
///   {CSystem.WebBaseURL}Account/Signin?acct=A&amp;pw=P&amp;kind=K
///       signs in to an existing account. K: SN own account and password, FB Facebook id and
///       token, 16 store member id and its encrypted form.
///       Reply "1|LOGINID|LOGINPW" (the game-server login of the account's character: LOGINID at
///       least 11 characters, LOGINPW at least 4) or "0|CODE" (1 no such account, 2 wrong
///       password, 3 account taken), shown as the failure text with the code.
///   {CSystem.WebBaseURL}Account/Bind?acct=A&amp;pw=P&amp;kind=K&amp;device=D
///       makes account A (or takes the Facebook / store id) and binds to it the character of
///       device D (the guest login D / reverse(D)). Reply as Signin.
///   {CSystem.WebBaseURL}Account/Reset?acct=A&amp;kind=2
///       asks for a new password of account A (kind 2: sent by mail). Reply "1|MESSAGE" or
///       "0|MESSAGE".
/// </summary>
public static class GIDMgr
{
	private const string cFileName = "IDSet.xml";

	private static TIDSetData mData;

	/// <summary>
	/// The remembered accounts, read from the device on first use.
	/// </summary>
	public static TIDSetData GetData()
	{
		if (mData == null)
		{
			mData = XmlSaveLoad<TIDSetData>.LoadXml(EXMLKind.DATA, cFileName, 0);
			if (mData == null)
			{
				mData = new TIDSetData();
			}
			mData.NowAcount = NotNull(mData.NowAcount);
			mData.LocalAcount = NotNull(mData.LocalAcount);
			mData.AccountAy = FixArray(mData.AccountAy);
			mData.LoginIDAy = FixArray(mData.LoginIDAy);
			mData.LoginPWAy = FixArray(mData.LoginPWAy);
		}
		return mData;
	}

	private static void Save()
	{
		XmlSaveLoad<TIDSetData>.SaveXML(EXMLKind.DATA, cFileName, GetData(), 0);
	}

	/// <summary>
	/// Name shown on the welcome panel.
	/// </summary>
	public static string NowUserID()
	{
		return GetData().NowAcount.Replace("%40", "@");
	}

	/// <summary>
	/// Start button of a returning player: logs in with the account in use and connects to the
	/// recent server. A player who never signed in to an account plays with the device login.
	/// </summary>
	public static void SetNowAcount()
	{
		TIDSetData aData = GetData();
		SetLogin(aData.NowLoginID, aData.NowLoginPW);
		TLoginManager.Self.mUI.SuccessToLogin();
	}

	/// <summary>
	/// Signs in with the device's own account, then on to the server list.
	/// </summary>
	public static void AlreadyLocalSign()
	{
		TIDSetData aData = GetData();
		aData.NowAcount = aData.LocalAcount;
		aData.NowLoginID = aData.LocalLoginID;
		aData.NowLoginPW = aData.LocalLoginPW;
		Save();
		SetLogin(aData.NowLoginID, aData.NowLoginPW);

		if (TIDInputManager.Self != null && TIDInputManager.Self.mUI != null && TIDInputManager.Self.mUI.gameObject.activeSelf)
		{
			TIDInputManager.Self.mUI.IDInputToSeverSelect();
		}
		else
		{
			TIDSelectManager.Self.mUI.SuccessToLogin();
		}
	}

	/// <summary>
	/// Signs in with remembered account iIdx (a row of the select screen), then on to the server
	/// list.
	/// </summary>
	public static void AlreadySignUp(int iIdx)
	{
		TIDSetData aData = GetData();
		if (iIdx < 0 || iIdx >= aData.AccountAy.Length || aData.AccountAy[iIdx] == string.Empty)
		{
			return;
		}
		aData.NowAcount = aData.AccountAy[iIdx];
		aData.NowLoginID = aData.LoginIDAy[iIdx];
		aData.NowLoginPW = aData.LoginPWAy[iIdx];
		Save();
		SetLogin(aData.NowLoginID, aData.NowLoginPW);
		TIDSelectManager.Self.mUI.SuccessToLogin();
	}

	/// <summary>
	/// Forgets every account on this device; the game goes back to the device login.
	/// </summary>
	public static void ResetAocunt()
	{
		mData = new TIDSetData();
		mData.AccountAy = FixArray(null);
		mData.LoginIDAy = FixArray(null);
		mData.LoginPWAy = FixArray(null);
		Save();
		SetLogin(string.Empty, string.Empty);
	}

	/// <summary>
	/// The server bound the character in use to account iAcount (01_073), which becomes this
	/// device's own account.
	/// </summary>
	public static void SetBindAcount(string iAcount)
	{
		TIDSetData aData = GetData();
		aData.LocalAcount = iAcount;
		aData.LocalLoginID = GMsgLogin.sAccount;
		aData.LocalLoginPW = GMsgLogin.sPassword;
		aData.NowAcount = iAcount;
		aData.NowLoginID = GMsgLogin.sAccount;
		aData.NowLoginPW = GMsgLogin.sPassword;
		Save();
	}

	public static void SaveLastLeader(int iSoldierID)
	{
		TIDSetData aData = GetData();
		if (aData.LastLeader == iSoldierID)
		{
			return;
		}
		aData.LastLeader = iSoldierID;
		Save();
	}

	public static int GetLastLeader()
	{
		return GetData().LastLeader;
	}

	/// <summary>
	/// Web sign-in of an existing account. On success the account is remembered, used for the
	/// game login, and the screen goes on to the server list.
	/// </summary>
	public static IEnumerator GetSignin(string iAcount, string iPassword, string iKind)
	{
		TConnectManager.Self.Open(true);
		WWW aWWW = new WWW(CSystem.WebBaseURL + "Account/Signin?acct=" + Escape(iAcount) + "&pw=" + Escape(iPassword) + "&kind=" + Escape(iKind));
		yield return aWWW;
		TConnectManager.Self.Open(false);

		string[] aLogin = ReadReply(aWWW);
		if (aLogin == null)
		{
			yield break;
		}

		TIDSetData aData = GetData();
		if (iAcount != aData.LocalAcount)
		{
			RememberAcount(iAcount, aLogin[1], aLogin[2]);
		}
		else
		{
			aData.LocalLoginID = aLogin[1];
			aData.LocalLoginPW = aLogin[2];
		}
		aData.NowAcount = iAcount;
		aData.NowLoginID = aLogin[1];
		aData.NowLoginPW = aLogin[2];
		Save();
		SetLogin(aLogin[1], aLogin[2]);

		if (iKind == "SN")
		{
			TIDInputManager.Self.mUI.IDInputToSeverSelect();
		}
		else
		{
			TIDBindMgr.Self.mUI.IDBlindToSeverList();
		}
	}

	/// <summary>
	/// Web registration / binding: the device's character is bound to the account, which becomes
	/// the device's own account; then on to the server list.
	/// </summary>
	public static IEnumerator GetSendBlindAcount(string iAcount, string iPassword, string iKind)
	{
		TConnectManager.Self.Open(true);
		WWW aWWW = new WWW(CSystem.WebBaseURL + "Account/Bind?acct=" + Escape(iAcount) + "&pw=" + Escape(iPassword) + "&kind=" + Escape(iKind) + "&device=" + Escape(CSystem.cDeviceUniqueIdentifier));
		yield return aWWW;
		TConnectManager.Self.Open(false);

		string[] aLogin = ReadReply(aWWW);
		if (aLogin == null)
		{
			yield break;
		}

		TIDSetData aData = GetData();
		aData.LocalAcount = iAcount;
		aData.LocalLoginID = aLogin[1];
		aData.LocalLoginPW = aLogin[2];
		aData.NowAcount = iAcount;
		aData.NowLoginID = aLogin[1];
		aData.NowLoginPW = aLogin[2];
		Save();
		SetLogin(aLogin[1], aLogin[2]);

		if (iKind == "SN")
		{
			TIDSetManager.Self.mUI.IDSetToSeverList();
		}
		else
		{
			TIDBindMgr.Self.mUI.IDBlindToSeverList();
		}
	}

	/// <summary>
	/// Asks the web server for a new password of the account; its answer is shown.
	/// </summary>
	public static IEnumerator GetResetAcount(string iAcount, int iKind)
	{
		TConnectManager.Self.Open(true);
		WWW aWWW = new WWW(CSystem.WebBaseURL + "Account/Reset?acct=" + Escape(iAcount) + "&kind=" + iKind);
		yield return aWWW;
		TConnectManager.Self.Open(false);

		if (aWWW.error != null && aWWW.error != string.Empty)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200058) + "(" + aWWW.error + ")", string.Empty, null);
			yield break;
		}
		string[] aAy = aWWW.text.Trim().Split('|');
		MInfoBox.Self.ShowMessage(aAy.Length > 1 ? aAy[1] : aWWW.text, string.Empty, null);
	}

	/// <summary>
	/// "1|LOGINID|LOGINPW" gives the three parts; anything else ("0|CODE") is shown as the failure
	/// text with its code, and gives null.
	/// </summary>
	private static string[] ReadReply(WWW iWWW)
	{
		if (iWWW.error != null && iWWW.error != string.Empty)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200058) + "(" + iWWW.error + ")", string.Empty, null);
			return null;
		}

		string[] aAy = iWWW.text.Trim().Split('|');
		if (aAy.Length < 3 || aAy[0] != "1")
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200058) + "(" + (aAy.Length > 1 ? aAy[1] : iWWW.text) + ")", string.Empty, null);
			return null;
		}
		return aAy;
	}

	/// <summary>
	/// Puts the account first among the other accounts, dropping the oldest when full.
	/// </summary>
	private static void RememberAcount(string iAcount, string iLoginID, string iLoginPW)
	{
		TIDSetData aData = GetData();
		int aIdx = Array.IndexOf(aData.AccountAy, iAcount);
		if (aIdx < 0)
		{
			aIdx = aData.AccountAy.Length - 1;
		}
		for (int i = aIdx; i > 0; i--)
		{
			aData.AccountAy[i] = aData.AccountAy[i - 1];
			aData.LoginIDAy[i] = aData.LoginIDAy[i - 1];
			aData.LoginPWAy[i] = aData.LoginPWAy[i - 1];
		}
		aData.AccountAy[0] = iAcount;
		aData.LoginIDAy[0] = iLoginID;
		aData.LoginPWAy[0] = iLoginPW;
	}

	/// <summary>
	/// The game login to use; without one, the device login (as MGameSys sets it at start).
	/// </summary>
	private static void SetLogin(string iLoginID, string iLoginPW)
	{
		if (iLoginID == null || iLoginID == string.Empty)
		{
			GMsgLogin.SetAccountPassword(CSystem.cDeviceUniqueIdentifier, CSystem.cDeviceUniqueIdentifier.Reverse());
		}
		else
		{
			GMsgLogin.SetAccountPassword(iLoginID, iLoginPW);
		}
	}

	private static string Escape(string iValue)
	{
		return Uri.EscapeDataString(iValue == null ? string.Empty : iValue);
	}

	private static string NotNull(string iValue)
	{
		return iValue == null ? string.Empty : iValue;
	}

	private static string[] FixArray(string[] iAy)
	{
		string[] aAy = new string[TIDSetData.cAccountMax];
		for (int i = 0; i < aAy.Length; i++)
		{
			aAy[i] = (iAy != null && i < iAy.Length && iAy[i] != null) ? iAy[i] : string.Empty;
		}
		return aAy;
	}
}
