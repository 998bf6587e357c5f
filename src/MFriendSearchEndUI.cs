using System.Collections;
using UnityEngine;

/// <summary>
/// Search result of the friend search: the player found (id, level, name, leading soldier) with a
/// button that asks him to be a friend (11_001). The reply of the search fills the fields and
/// opens the page (ToFriendSearchEnd).
/// </summary>
public class MFriendSearchEndUI : MBaseUI
{
	private const int cResultTitleID = 200274;

	public uint mManID;
	public TextMesh mManIDText;
	public TextMesh mLvNum;
	public TextMesh mName;
	/// <summary>
	/// The found player's leading soldier.
	/// </summary>
	public TFMonsterData MData;

	private GameObject mSoldierObj;

	public void Init()
	{
		mManIDText = this.GetComponent<TextMesh>("Word_ID");
		TDynamicTextManager.Self.AddFont(mManIDText);
		mLvNum = this.GetComponent<TextMesh>("Word_LV_Num");
		TDynamicTextManager.Self.AddFont(mLvNum);
		mName = this.GetComponent<TextMesh>("Word_PlayerName");
		TDynamicTextManager.Self.AddFont(mName);
		TextMesh aLv = this.GetComponent<TextMesh>("Word_LV");
		TDynamicTextManager.Self.AddFont(aLv);
		aLv.text = (TUITextManager.Self.GetUIText(200162) + ":").ToHtmlColor("#66ffFF");

		mSoldierObj = new GameObject("Soldier");
		this.AddChild(mSoldierObj);
		mSoldierObj.LocalScale(Vector3.one);
		mSoldierObj.LocalPostion(new Vector3(-228f, -25f, 0f));

		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>("AddBtn");
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = "AddFriendEvent";
		TextMesh aWord = aBtn.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = TUITextManager.Self.GetUIText(200275);
	}

	public IEnumerator ToFriendSearchEnd()
	{
		if (TFriendSearchManager.Self != null && TFriendSearchManager.Self.mUI.gameObject.activeSelf)
		{
			TFriendSearchManager.Self.mUI.UnShow();
		}
		if (MData.ID != 0)
		{
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierObj, MData.ID, true, true, MData.LV));
		}
		TMainUIManger.Self.mUI.mNowUI = this;
		gameObject.SetActive(true);
		Show();
		TMainUIManger.Self.BackBtn("FriendSearchEndToFriendSearch", gameObject, TUITextManager.Self.GetUIText(cResultTitleID));
	}

	void FriendSearchEndToFriendSearch()
	{
		UnShow();
		TFriendSearchManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TFriendSearchManager.Self.mUI.gameObject, "ToFriendSearch");
	}

	void AddFriendEvent()
	{
		if (mManID == 0 || mManID == GManData.mPlayer.ManID)
		{
			return;
		}
		// The request waits for the reply's message box (11_001).
		TConnectManager.Self.Open(true);
		GMsgFriend.Send_AddFriend_Msg(mManID, 0);
	}
}
