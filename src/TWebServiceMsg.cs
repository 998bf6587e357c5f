using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Sends one-way reports to the web service (used through GWebMsg).
/// A call is GET {mWebServiceURL}?k1=KIND1&amp;k2=KIND2&amp;p0=ARG0&amp;p1=ARG1... (arguments as text,
/// URL-escaped). The reply is a number: 0 means done, any other number is an error code passed to
/// the call's error handler (or mOnError), as is -1 for a failed request.
/// </summary>
public class TWebServiceMsg
{
	/// <summary>
	/// Error handler of calls that bring none.
	/// </summary>
	public TOnIntByte2 mOnError;

	public string mWebServiceURL;

	/// <summary>
	/// Runs the requests; MGameSys when not set.
	/// </summary>
	public MonoBehaviour mSysMono;

	public void SendMsg(TOnIntByte2 iErrEvt, byte iKind1, byte iKind2, object[] iMsgAy)
	{
		string aUrl = mWebServiceURL + "?k1=" + iKind1 + "&k2=" + iKind2;
		if (iMsgAy != null)
		{
			for (int i = 0; i < iMsgAy.Length; i++)
			{
				aUrl += "&p" + i + "=" + Uri.EscapeDataString(iMsgAy[i] == null ? string.Empty : iMsgAy[i].ToString());
			}
		}

		TOnIntByte2 aErrEvt = iErrEvt != null ? iErrEvt : mOnError;
		if (mSysMono != null)
		{
			mSysMono.StartCoroutine(DoSend(aUrl, aErrEvt, iKind1, iKind2));
		}
		else
		{
			MGameSys.DoStartCoroutine(DoSend(aUrl, aErrEvt, iKind1, iKind2));
		}
	}

	private IEnumerator DoSend(string iUrl, TOnIntByte2 iErrEvt, byte iKind1, byte iKind2)
	{
		WWW aWWW = new WWW(iUrl);
		yield return aWWW;

		int aCode;
		if (aWWW.error != null && aWWW.error != string.Empty)
		{
			aCode = -1;
		}
		else if (!int.TryParse(aWWW.text.Trim(), out aCode))
		{
			aCode = -1;
		}

		if (aCode != 0 && iErrEvt != null)
		{
			iErrEvt(aCode, iKind1, iKind2);
		}
	}
}
