using UnityEngine;

/// <summary>
/// Friend menu of the lobby: the friend list, the greeting list (greet friends and accept their
/// greetings), the friend requests and the player search. The greeting row shows how many
/// greetings wait to be accepted, the request row how many players asked.
/// </summary>
public class MFriendMenuUI : MBaseUI
{
	private const int cRowCount = 4;
	/// <summary>
	/// The greeting list: the friend list's mode other than FRIEND.
	/// </summary>
	private const FRIENDLIST_TYPE cGreetList = (FRIENDLIST_TYPE)1;

	private const int cMenuTitleID = 200276;
	private const int cMailTitleID = 200271;
	private const int cSearchTitleID = 200273;

	/// <summary>
	/// Which list the friend list screen shows.
	/// </summary>
	public FRIENDLIST_TYPE mNowListMode = FRIENDLIST_TYPE.FRIEND;

	private GameObject[] mNumFrameAy;
	private TextMesh[] mNumAy;

	public void Init()
	{
		string[] aFuncAy = new string[] { "FriendListEvent", "GreetListEvent", "FriendMailEvent", "FriendSearchEvent" };
		int[] aTitleAy = new int[] { 10056, 200538, cMailTitleID, cSearchTitleID };
		mNumFrameAy = new GameObject[cRowCount];
		mNumAy = new TextMesh[cRowCount];
		for (int i = 0; i < cRowCount; i++)
		{
			UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>("Frame/Frame_" + (i + 1));
			aBtn.trigger = UIButtonMessage.Trigger.OnClick;
			aBtn.target = gameObject;
			aBtn.functionName = aFuncAy[i];

			TextMesh aTitle = aBtn.GetComponent<TextMesh>("Word_TitleName");
			TDynamicTextManager.Self.AddFont(aTitle);
			aTitle.text = TUITextManager.Self.GetUIText(aTitleAy[i]).ToHtmlColor("#FFFF99");

			mNumFrameAy[i] = aBtn.FindChild("NumFrame").gameObject;
			mNumAy[i] = aBtn.GetComponent<TextMesh>("Word_Num");
			TDynamicTextManager.Self.AddFont(mNumAy[i]);
			mNumFrameAy[i].SetActive(false);
			mNumAy[i].gameObject.SetActive(false);
		}
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	public void ToFriendMenu()
	{
		SetFriendGiftNum();
		SetNum(2, GManData.mFriendAskData.Count);
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
		TMainUIManger.Self.BackBtn("FriendMenuToLobby", gameObject, TUITextManager.Self.GetUIText(cMenuTitleID));
	}

	void FriendMenuToLobby()
	{
		UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TMainUIManger.Self.mUI.gameObject, "ToLobby");
	}

	/// <summary>
	/// Counts the greetings received (greet bit 50 + i) not yet accepted (regard bit i) and shows
	/// the count on the greeting row.
	/// </summary>
	public void SetFriendGiftNum()
	{
		int aCount = 0;
		if (GManData.mPlayer.GreetFlag != null && GManData.mPlayer.RegardFlag != null)
		{
			for (int i = 0; i < 50; i++)
			{
				if (GManData.mPlayer.GreetFlag.Is(50 + i) && !GManData.mPlayer.RegardFlag.Is(i))
				{
					aCount++;
				}
			}
		}
		SetNum(1, aCount);
	}

	void SetNum(int iRow, int iCount)
	{
		mNumAy[iRow].text = iCount.ToString();
		mNumFrameAy[iRow].SetActive(iCount > 0);
		mNumAy[iRow].gameObject.SetActive(iCount > 0);
	}

	void FriendListEvent()
	{
		ToFriendList(FRIENDLIST_TYPE.FRIEND);
	}

	void GreetListEvent()
	{
		ToFriendList(cGreetList);
	}

	void ToFriendList(FRIENDLIST_TYPE iMode)
	{
		mNowListMode = iMode;
		UnShow();
		TFriendListManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TFriendListManager.Self.mUI.gameObject, "ToFriendList");
	}

	void FriendMailEvent()
	{
		UnShow();
		TFriendMailManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TFriendMailManager.Self.mUI.gameObject, "ToFriendMail");
	}

	void FriendSearchEvent()
	{
		UnShow();
		TFriendSearchManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TFriendSearchManager.Self.mUI.gameObject, "ToFriendSearch");
	}
}
