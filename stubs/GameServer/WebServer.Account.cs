// Stand-in web server: the account calls (sign in, register/bind, password reset) over the in-memory accounts.
using System.Collections.Specialized;

namespace GameServer
{
	public partial class WebServer
	{
		// One text line each: "1|LOGIN|PASSWORD" (the game login of the account) or "0|CODE": 1 no such
		// account, 2 wrong password, 3 account taken (the client shows its failure text with the code).
		string WebCall(string iPath, NameValueCollection iQuery)
		{
			string aID = iQuery["acct"] ?? "";
			string aPassword = iQuery["pw"] ?? "";
			string aKind = iQuery["kind"] ?? "";
			lock (mState)
			{
				State.WebAccount aWeb;
				mState.mWebAccounts.TryGetValue(aKind + ":" + aID, out aWeb);
				switch (iPath)
				{
				case "Account/Signin":
					if (aWeb == null) return "0|1";
					if (aKind == "SN" && aWeb.mPassword != aPassword) return "0|2";
					return "1|" + aWeb.mLogin.mLogin + "|" + aWeb.mLogin.mPassword;
				case "Account/Bind":
				{
					string aDevice = iQuery["device"] ?? "";
					if (aWeb == null)
					{
						char[] aReverse = aDevice.ToCharArray();
						System.Array.Reverse(aReverse);
						aWeb = new State.WebAccount { mID = aID, mPassword = aPassword, mKind = aKind, mLogin = mState.GetAccount(aDevice, new string(aReverse)) };
						mState.mWebAccounts[aKind + ":" + aID] = aWeb;
					}
					else if (aKind == "SN")
						return "0|3";
					return "1|" + aWeb.mLogin.mLogin + "|" + aWeb.mLogin.mPassword;
				}
				case "Account/Reset":
					return aWeb == null ? "0|No such account: " + aID : "1|A new password was sent for " + aID;
				}
			}
			return null;
		}
	}
}
