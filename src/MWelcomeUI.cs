using UnityEngine;

/// <summary>
/// Welcome screen: shows the server's bulletins one page at a time ("Word_Content", page number in
/// "Word_Page"); "OkBtn" turns the page and, after the last, closes the welcome. Closing goes
/// through MMapChanSys.PostFBFeedOnBindID (the Facebook post offer), which comes back to
/// DownloadSettingEvent, the end of the welcome.
/// </summary>
public class MWelcomeUI : MBaseUI
{
	/// <summary>
	/// The bulletins the server sent at login (a new player gets a local welcome text first).
	/// </summary>
	public static string[] mSystemBulletinAy = new string[0];
	/// <summary>
	/// Set when the welcome is over; the lobby only opens once it is set.
	/// </summary>
	public static bool mIsWelcomeFinish = true;

	TextMesh mContent;
	TextMesh mPage;
	TextMesh mOkWord;
	int mPageIdx;

	/// <summary>
	/// Makes room for iCount bulletins, dropping the previous ones.
	/// </summary>
	public static void ReSize(int iCount)
	{
		mSystemBulletinAy = new string[iCount];
		for (int i = 0; i < iCount; i++)
		{
			mSystemBulletinAy[i] = string.Empty;
		}
	}

	/// <summary>
	/// Ends the welcome and lets the lobby finish opening if its loading is already done (otherwise
	/// the loading finishes it).
	/// </summary>
	public static void FinishWelcome()
	{
		mIsWelcomeFinish = true;
		if (MMapChanSys.Self != null)
		{
			MMapChanSys.Self.LoginToLobbyFinish();
		}
	}

	public void Init()
	{
		mContent = this.GetComponent<TextMesh>("Word_Content");
		TDynamicTextManager.Self.AddFont(mContent);
		mPage = this.GetComponent<TextMesh>("Word_Page");
		TDynamicTextManager.Self.AddFont(mPage);
		mOkWord = this.GetComponent<TextMesh>("OkBtn/Word");
		TDynamicTextManager.Self.AddFont(mOkWord);
		mOkWord.text = TUITextManager.Self.GetUIText(100001);

		UIButtonMessage aOkBtn = this.AddComponent<UIButtonMessage>("OkBtn");
		aOkBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aOkBtn.target = gameObject;
		aOkBtn.functionName = "NextEvent";
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Opens on the first bulletin; with none the welcome ends at once.
	/// </summary>
	public void ToWelcome()
	{
		mPageIdx = 0;
		if (mSystemBulletinAy == null || mSystemBulletinAy.Length == 0)
		{
			CloseWelcome();
			return;
		}
		gameObject.SetActive(true);
		ShowPage();
		Show();
	}

	void ShowPage()
	{
		mContent.text = mSystemBulletinAy[mPageIdx].ToHtmlColor("#000000");
		mPage.text = (mPageIdx + 1).ToString() + "/" + mSystemBulletinAy.Length.ToString();
	}

	/// <summary>
	/// Turns the page, or closes the welcome after the last one.
	/// </summary>
	void NextEvent()
	{
		mPageIdx++;
		if (mPageIdx < mSystemBulletinAy.Length)
		{
			ShowPage();
			return;
		}
		UnShow();
		CloseWelcome();
	}

	void CloseWelcome()
	{
		// The Facebook step always ends in DownloadSettingEvent.
		MMapChanSys.Self.PostFBFeedOnBindID();
	}

	/// <summary>
	/// Last step of the welcome, after the Facebook post offer: hides the screen and ends the
	/// welcome.
	/// </summary>
	public void DownloadSettingEvent()
	{
		gameObject.SetActive(false);
		FinishWelcome();
	}
}
