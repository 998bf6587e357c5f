using UnityEngine;

/// <summary>
/// Panel shown after a stage won with a helper who is not yet a friend: the helper's name, level
/// and soldier, with a button that asks him to be a friend (11_001) and one that declines. Either
/// closes the panel and lets the clear reward screen go on (MClearRewardUI.mIsAddFriend).
/// </summary>
public class MAddFriendUI : MBaseUI
{
	private TextMesh mName;
	private TextMesh mLv;
	private TextMesh mContent;
	private GameObject mSoldierObj;
	private uint mManID;

	public void Init()
	{
		mName = this.GetComponent<TextMesh>("Word_PlayerName");
		TDynamicTextManager.Self.AddFont(mName);
		mLv = this.GetComponent<TextMesh>("Word_LV");
		TDynamicTextManager.Self.AddFont(mLv);
		mContent = this.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(mContent);
		mContent.text = TUITextManager.Self.GetUIText(200275);

		mSoldierObj = new GameObject("Soldier");
		this.AddChild(mSoldierObj);
		mSoldierObj.LocalScale(Vector3.one);
		mSoldierObj.LocalPostion(new Vector3(-228f, -25f, 0f));

		SetButton("OkBtn", "AddEvent", TUITextManager.Self.GetUIText(100001));
		SetButton("CancelBtn", "CloseEvent", TUITextManager.Self.GetUIText(100002));
	}

	void SetButton(string iPath, string iFunctionName, string iText)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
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
	/// Fills the panel with the helper chosen for the stage (MFriendHelpUI.sShowData).
	/// </summary>
	public void SetContent()
	{
		TFMonsterInfoData aHelper = MFriendHelpUI.sShowData[MFriendHelpUI.sFriendSelectedIdx];
		mManID = aHelper.Friend.ManID;
		mName.text = ((string)aHelper.Friend.Name).ToHtmlColor("#FFFF99");
		mLv.text = (TUITextManager.Self.GetUIText(200162) + ":" + aHelper.Friend.LV).ToHtmlColor("#66ffFF");
		if (aHelper.FMonster.ID != 0)
		{
			MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierObj, aHelper.FMonster.ID, true, true, aHelper.FMonster.LV));
		}
		transform.localPosition = mOrinPos;
	}

	void AddEvent()
	{
		if (mManID != 0)
		{
			GMsgFriend.Send_AddFriend_Msg(mManID, 0);
		}
		CloseEvent();
	}

	void CloseEvent()
	{
		gameObject.SetActive(false);
		if (TClearRewardManager.Self != null && TClearRewardManager.Self.mUI != null)
		{
			TClearRewardManager.Self.mUI.mIsAddFriend = true;
		}
	}
}
