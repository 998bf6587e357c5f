using UnityEngine;

/// <summary>
/// Page of the chat window listing the blocked players (MChatUI.mLockFriendList), cPageCount names
/// a page; each row's unlock button takes its name off the list. It opens over the chat window from
/// the chat's unlock button and closes with its back button or when the list runs empty.
/// </summary>
public class MChatUnlockUI : MonoBehaviour
{
	private const int cPageCount = 5;

	/// <summary>
	/// Page shown, from 0.
	/// </summary>
	public int mNowPage = 0;

	private GameObject[] mRowAy;
	private TextMesh[] mNameAy;
	private TextMesh mPageText;

	public void Init()
	{
		mRowAy = new GameObject[cPageCount];
		mNameAy = new TextMesh[cPageCount];
		for (int i = 0; i < cPageCount; i++)
		{
			mRowAy[i] = this.FindChild("Frame/Name_" + (i + 1)).gameObject;
			mNameAy[i] = mRowAy[i].GetComponent<TextMesh>("Word");
			TDynamicTextManager.Self.AddFont(mNameAy[i]);
			mNameAy[i].text = string.Empty;

			UIButtonMessage aUnlockBtn = mRowAy[i].AddComponent<UIButtonMessage>("UnlockBtn");
			aUnlockBtn.trigger = UIButtonMessage.Trigger.OnClick;
			aUnlockBtn.target = gameObject;
			aUnlockBtn.functionName = "UnlockEvent";
			// The row number tells the handler which name of the page was pressed.
			aUnlockBtn.gameObject.AddComponent<MItem>().mIdx = i;
		}

		mPageText = this.GetComponent<TextMesh>("Word_Page");
		TDynamicTextManager.Self.AddFont(mPageText);

		SetButton("LeftBtn", "PrevPageEvent");
		SetButton("RightBtn", "NextPageEvent");
		SetButton("BackBtn", "BackEvent");
	}

	void SetButton(string iPath, string iFunctionName)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	public void ToUnlockUI()
	{
		gameObject.SetActive(true);
	}

	int PageTotal()
	{
		int aCount = MChatUI.mLockFriendList == null ? 0 : MChatUI.mLockFriendList.Count;
		return Mathf.Max(1, (aCount + cPageCount - 1) / cPageCount);
	}

	/// <summary>
	/// Fills the rows with the names of page mNowPage; rows past the end of the list are hidden.
	/// </summary>
	public void SetLockName()
	{
		int aTotal = PageTotal();
		if (mNowPage >= aTotal)
		{
			mNowPage = aTotal - 1;
		}
		if (mNowPage < 0)
		{
			mNowPage = 0;
		}

		for (int i = 0; i < cPageCount; i++)
		{
			int aIdx = mNowPage * cPageCount + i;
			if (MChatUI.mLockFriendList != null && aIdx < MChatUI.mLockFriendList.Count)
			{
				mNameAy[i].text = MChatUI.mLockFriendList[aIdx].Name;
				mRowAy[i].SetActive(true);
			}
			else
			{
				mNameAy[i].text = string.Empty;
				mRowAy[i].SetActive(false);
			}
		}
		mPageText.text = (mNowPage + 1) + "/" + aTotal;
	}

	void UnlockEvent(GameObject iObj)
	{
		int aIdx = mNowPage * cPageCount + iObj.GetComponent<MItem>().mIdx;
		if (MChatUI.mLockFriendList == null || aIdx >= MChatUI.mLockFriendList.Count)
		{
			return;
		}

		TChatMgr.Self.mChatUI.DelLockFriend(MChatUI.mLockFriendList[aIdx].Name);
		MChatUI.SaveDataToXml();

		// Nobody left to unblock: the page closes by itself.
		if (MChatUI.mLockFriendList.Count == 0)
		{
			BackEvent();
			return;
		}
		SetLockName();
	}

	void PrevPageEvent()
	{
		if (mNowPage <= 0)
		{
			return;
		}
		mNowPage--;
		SetLockName();
	}

	void NextPageEvent()
	{
		if (mNowPage + 1 >= PageTotal())
		{
			return;
		}
		mNowPage++;
		SetLockName();
	}

	void BackEvent()
	{
		gameObject.SetActive(false);
	}
}
