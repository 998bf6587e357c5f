/*
 * Shows the guild organisation menu: three entries cloned from the hidden Frame/Frame template,
 * for the member list, guild management and leaving the guild. ToGuildOrganize builds the entries
 * once, labels them and wires their click handlers by name. It then shows or hides entries
 * according to the player's post in GManData.GuildData.Member and asks the grid to lay them out
 * again.
 */
using UnityEngine;
using System.Collections;

public class MGuildOrganizeUI : MBaseUI
{
	UIDraggablePanel mDragPanel;

	UIButtonMessage mBtnEventRes;
	UIButtonMessage[] mBtnEventAy;

	/// <summary>
	/// Fixed number of menu entries. SetContent assumes exactly three, at indexes 0 to 2.
	/// </summary>
	int mCount = 3;

	public void Init()
	{
		mDragPanel = GetComponent<UIDraggablePanel>("Frame");
		mBtnEventAy = new UIButtonMessage[1];

		// The template's number badge is hidden, and so is the template itself. Build activates
		// each clone on its own.
		mBtnEventRes = AddComponent<UIButtonMessage>("Frame/Frame");
		mBtnEventRes.trigger = UIButtonMessage.Trigger.OnClick;
		mBtnEventRes.target = gameObject;
		mBtnEventRes.GetComponent<UISlicedSprite>("NumFrame").gameObject.SetActive(false);
		mBtnEventRes.GetComponent<UILabel>("Word_Num").gameObject.SetActive(false);
		mBtnEventRes.gameObject.SetActive(false);

		// Replaces the one-slot array created above. Its entries stay null until Build clones
		// them.
		mBtnEventAy = new UIButtonMessage[mCount];
	}
	public void Free()
	{
		Destroy(gameObject);
	}
	public void ToGuildOrganize()
	{
		Build();
		SetContent();
		SetDragState();
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
		TMainUIManger.Self.BackBtn("ToGuildLobby", TGuildMainManager.Self.mUI.gameObject, TUITextManager.Self.GetUIText(101300));
	}
	void Build()
	{
		for (int i = 0; i < mCount; i++)
		{
			// Entries are cloned only once, and later calls reuse them. They are spaced 130 units
			// apart.
			if (mBtnEventAy[i] == null)
			{
				mBtnEventAy[i] = GBuild.BuildGameObject(mBtnEventRes.gameObject).GetComponent<UIButtonMessage>();
				mBtnEventAy[i].transform.parent = mDragPanel.transform;
				mBtnEventAy[i].LocalScale(Vector3.one);
				mBtnEventAy[i].LocalPostion(new Vector3(0, -130 * i, 0));
				mBtnEventAy[i].gameObject.name = "Frame_" + i.ToString();
				mBtnEventAy[i].gameObject.SetActive(true);
			}
		}
	}
	void SetDragState()
	{
		mDragPanel.enabled = false;
		gameObject.SetActive(true);
		mDragPanel.ResetPosition();
	}
	void SetContent()
	{
		for (int i = 0; i < mCount; i++)
		{
			if (i == 0)
			{
				mBtnEventAy[i].functionName = "MemberEvent";
				TextMesh _text = mBtnEventAy[i].GetComponent<TextMesh>("Word_TitleName");
				TDynamicTextManager.Self.AddFont(_text);
				_text.text = TUITextManager.Self.GetUIText(200819).ToHtmlColor("#ffff99");
			}
			else if (i == 1)
			{
				mBtnEventAy[i].functionName = "ManageEvent";
				TextMesh _text = mBtnEventAy[i].GetComponent<TextMesh>("Word_TitleName");
				TDynamicTextManager.Self.AddFont(_text);
				_text.text = TUITextManager.Self.GetUIText(200821).ToHtmlColor("#ffff99");
			}
			else if (i == 2)
			{
				mBtnEventAy[i].functionName = "LeaveGuildEvent";
				TextMesh _text = mBtnEventAy[i].GetComponent<TextMesh>("Word_TitleName");
				TDynamicTextManager.Self.AddFont(_text);
				_text.text = TUITextManager.Self.GetUIText(200838).ToHtmlColor("#ffff99");
			}
		}
		// Post 1 sees the member list and management, post 2 sees all three entries, and any other
		// post loses management. If the player is not found, the entries keep their current
		// visibility.
		for (int i = 0; i < GManData.GuildData.Member.Length; i++)
		{
			if (GManData.GuildData.Member[i].mManID == GManData.mPlayer.ManID)
			{
				if (GManData.GuildData.Member[i].mPost == 1)
				{
					mBtnEventAy[0].gameObject.SetActive(true);
					mBtnEventAy[1].gameObject.SetActive(true);
					mBtnEventAy[2].gameObject.SetActive(false);
				}
				else if (GManData.GuildData.Member[i].mPost == 2)
				{
					mBtnEventAy[0].gameObject.SetActive(true);
					mBtnEventAy[1].gameObject.SetActive(true);
					mBtnEventAy[2].gameObject.SetActive(true);
				}
				else
				{
					mBtnEventAy[0].gameObject.SetActive(true);
					mBtnEventAy[1].gameObject.SetActive(false);
					mBtnEventAy[2].gameObject.SetActive(true);
				}
				break;
			}
		}
		// Asks the UIGrid to lay out the entries again after their visibility changes.
		mDragPanel.GetComponent<UIGrid>().repositionNow = true;
	}
	/// <summary>
	/// Only sends the member-list request and hides this menu; the member list is not opened here.
	/// </summary>
	void MemberEvent()
	{
		MGuildMemberUI.mMemberMode = eMemberMode.Member;
		GMsgGuild.Send_Guild_Msg((byte)GuildMsg.MemberList);
		UnShow();
	}
	void ManageEvent()
	{
		if (TGuildManageManager.Self == null)
		{
			StartCoroutine(BuildGuildManageUI());
		}
		else
		{
			OpenGuildManageUI();
		}
	}
	/// <summary>
	/// The manage manager is created on first use and then opened.
	/// </summary>
	IEnumerator BuildGuildManageUI()
	{
		yield return StartCoroutine(TGuildManageManager.Init());
		OpenGuildManageUI();
	}
	void OpenGuildManageUI()
	{
		UnShow();
		TGuildManageManager.Self.mUI.ToGuildManage();
	}
	void LeaveGuildEvent()
	{
		// Leaving asks for confirmation first; only OkEvent sends the quit request.
		MInfoBox.Self.ShowBox(new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(100001), TUITextManager.Self.GetUIText(100002), string.Empty, TUITextManager.Self.GetUIText(200882), new TOnEvent(OkEvent)));
	}
	void OkEvent()
	{
		GMsgGuild.Send_Guild_Msg((byte)GuildMsg.MemberQuit);
	}
}
