using UnityEngine;

/// <summary>
/// Friend requests of the friend menu: one row per player who asked (GManData.mFriendAskData)
/// with accept and refuse buttons, and a button that refuses them all. The answer goes out as
/// 11_009 (1 accept, 2 refuse, 3 refuse all with player 0); the page slides away meanwhile and the
/// reply's message box brings it back.
/// </summary>
public class MFriendMailUI : MBaseUI
{
	private const int cRowHeight = 130;
	private const int cMailTitleID = 200271;

	/// <summary>
	/// Row of the request being answered.
	/// </summary>
	public int mSelectIndex = 0;

	private UIDraggablePanel mDragPanel;
	private MItem[] mRowAy;
	private TextMesh[] mNameAy;

	public void Init()
	{
		mDragPanel = this.GetComponent<UIDraggablePanel>("Frame");

		mRowAy = new MItem[1];
		mNameAy = new TextMesh[1];
		mRowAy[0] = this.AddComponent<MItem>("Frame/Frame");
		SetRowButton(mRowAy[0], "OkBtn", "AcceptEvent", TUITextManager.Self.GetUIText(100001));
		SetRowButton(mRowAy[0], "CancelBtn", "RefuseEvent", TUITextManager.Self.GetUIText(100002));
		mNameAy[0] = mRowAy[0].GetComponent<TextMesh>("Word_PlayerName");
		TDynamicTextManager.Self.AddFont(mNameAy[0]);
		mRowAy[0].gameObject.SetActive(false);

		UIButtonMessage aAllBtn = this.AddComponent<UIButtonMessage>("AllCancelBtn");
		aAllBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aAllBtn.target = gameObject;
		aAllBtn.functionName = "RefuseAllEvent";
	}

	void SetRowButton(MItem iRow, string iPath, string iFunctionName, string iText)
	{
		UIButtonMessage aBtn = iRow.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
		TextMesh aWord = aBtn.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = iText;
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Opens the page from the friend menu.
	/// </summary>
	public void ToFriendMail()
	{
		SetContent();
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
		TMainUIManger.Self.BackBtn("FriendMailToFriendMenu", gameObject, TUITextManager.Self.GetUIText(cMailTitleID));
	}

	void FriendMailToFriendMenu()
	{
		UnShow();
		TFriendMenuManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TFriendMenuManager.Self.mUI.gameObject, "ToFriendMenu");
	}

	/// <summary>
	/// One row per request, cloned from the first; rows beyond the requests are hidden.
	/// </summary>
	void SetContent()
	{
		int aCount = GManData.mFriendAskData.Count;
		if (aCount > mRowAy.Length)
		{
			int aOld = mRowAy.Length;
			System.Array.Resize(ref mRowAy, aCount);
			System.Array.Resize(ref mNameAy, aCount);
			for (int i = aOld; i < aCount; i++)
			{
				mRowAy[i] = GBuild.BuildGameObject(mRowAy[0].gameObject).GetComponent<MItem>();
				mDragPanel.AddChild(mRowAy[i].gameObject);
				mRowAy[i].LocalScale(Vector3.one);
				mNameAy[i] = mRowAy[i].GetComponent<TextMesh>("Word_PlayerName");
				TDynamicTextManager.Self.AddFont(mNameAy[i]);
			}
		}
		for (int i = 0; i < mRowAy.Length; i++)
		{
			if (i < aCount)
			{
				mRowAy[i].mIdx = i;
				mRowAy[i].LocalPostion(new Vector3(0f, -cRowHeight * i, 0f));
				mNameAy[i].text = ((string)GManData.mFriendAskData[i].Name).ToHtmlColor("#FFFF99");
				mRowAy[i].gameObject.SetActive(true);
			}
			else
			{
				mRowAy[i].gameObject.SetActive(false);
			}
		}
		mDragPanel.ResetPosition();
	}

	void AcceptEvent(GameObject iBtn)
	{
		Reply(iBtn, 1);
	}

	void RefuseEvent(GameObject iBtn)
	{
		Reply(iBtn, 2);
	}

	void Reply(GameObject iBtn, byte iPromise)
	{
		mSelectIndex = iBtn.transform.parent.GetComponent<MItem>().mIdx;
		if (mSelectIndex >= GManData.mFriendAskData.Count)
		{
			return;
		}
		UnShow(true);
		GMsgFriend.Send_ReplyBeFriend_Msg((uint)GManData.mFriendAskData[mSelectIndex].ManID, iPromise);
	}

	void RefuseAllEvent()
	{
		if (GManData.mFriendAskData.Count == 0)
		{
			return;
		}
		UnShow(true);
		GMsgFriend.Send_ReplyBeFriend_Msg(0, 3);
	}

	/// <summary>
	/// The answered request has left GManData.mFriendAskData: the rows are rebuilt without it.
	/// </summary>
	public void FreeFriendObj()
	{
		SetContent();
	}

	/// <summary>
	/// Every request was refused: the list is emptied and the page comes back.
	/// </summary>
	public void AllDeleteFriend()
	{
		SetContent();
		Show();
	}
}
