/*
 * Lists the guild members who hold no post, each with a delete button, and sends a removal request
 * once the user confirms one. ToDeleteMember first lowers the static mCount by the number of
 * members with a post, then builds, fills and scrolls the rows. Each button click carries the
 * row's MItem, whose mIdx is the member index and mID the row slot. The slot picks the name shown
 * in the confirm box, and the index plus one is sent to the server. DeleteMemberObj drops one row
 * and refills the list from the current guild data.
 */
using UnityEngine;
using System.Collections;

public class MDeleteMemberUI : MBaseUI
{
	UIDraggablePanel mDragPanel;

	TextMesh[] mNameAy;
	TextMesh[] mLevelAy;
	TextMesh[] mContributionAy;
	TextMesh[] mGranaryAy;
	TextMesh[] mLastTimeAy;
	UIFilledSprite[] mPropertyPicAy;
	TMemberData[] mMemberAy;
	GameObject[] mSoldierAy;
	/// <summary>
	/// Holds the one-based member index of the pending deletion. It is set on click and read when
	/// the confirm box's callback sends the message.
	/// </summary>
	int mServerIndex = 0;

	/// <summary>
	/// This is the row count, static and set from outside. SetObjCount and DeleteProcess lower it
	/// in place.
	/// </summary>
	public static int mCount = 0;

	public void Init()
	{
		mDragPanel = this.GetComponent<UIDraggablePanel>("Frame");

		mMemberAy = new TMemberData[1];
		mNameAy = new TextMesh[1];
		mLevelAy = new TextMesh[1];
		mContributionAy = new TextMesh[1];
		mGranaryAy = new TextMesh[1];
		mLastTimeAy = new TextMesh[1];
		mPropertyPicAy = new UIFilledSprite[1];
		mSoldierAy = new GameObject[1];

		mMemberAy[0].Obj = this.FindChild("Frame/Frame").gameObject;
		mMemberAy[0].Index = 0;
		mMemberAy[0].Obj.FindChild("ChatBtn").gameObject.SetActive(false);
		// The MItem and UIButtonMessage are added to the template's member button before cloning,
		// so each clone carries both and a click on any row reaches DeleteMemberEvent.
		mMemberAy[0].Obj.AddComponent<MItem>("MemberBtn").mIdx = 0;

		mNameAy[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_PlayerName");
		mLevelAy[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_LV");
		mContributionAy[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_Position");
		mGranaryAy[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_Other");
		mLastTimeAy[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_Rank");

		TDynamicTextManager.Self.AddFont(mNameAy[0]);
		TDynamicTextManager.Self.AddFont(mLevelAy[0]);
		TDynamicTextManager.Self.AddFont(mContributionAy[0]);
		TDynamicTextManager.Self.AddFont(mGranaryAy[0]);
		TDynamicTextManager.Self.AddFont(mLastTimeAy[0]);

		mPropertyPicAy[0] = mMemberAy[0].Obj.GetComponent<UIFilledSprite>("Mark");


		// On click, NGUI's UIButtonMessage sends DeleteMemberEvent to this object by name and
		// passes the button's GameObject, which holds the MItem.
		UIButtonMessage vButton = mMemberAy[0].Obj.AddComponent<UIButtonMessage>("MemberBtn");
		vButton.trigger = UIButtonMessage.Trigger.OnClick;
		vButton.target = this.gameObject;
		vButton.functionName = "DeleteMemberEvent";

		mSoldierAy[0] = new GameObject("Soldier");
		mSoldierAy[0].transform.parent = mMemberAy[0].Obj.transform;
		mSoldierAy[0].LocalScale(Vector3.one);
		mSoldierAy[0].LocalPostion(new Vector3(-230, -21, 0));

		// The button label is set here on the template, and again on each clone after that clone's
		// font is registered.
		TextMesh vText = mMemberAy[0].Obj.GetComponent<TextMesh>("MemberBtn/Word");
		TDynamicTextManager.Self.AddFont(vText);
		vText.text = TUITextManager.Self.GetUIText(200841);
	}

	public void Free()
	{
		Destroy(this.gameObject);
	}

	/// <summary>
	/// SetObjCount must run before BuildMemberObj, because BuildMemberObj sizes the rows from
	/// mCount. Only a back button is registered, by method name string.
	/// </summary>
	public IEnumerator ToDeleteMember()
	{

		SetObjCount();
		BuildMemberObj();
		this.gameObject.SetActive(true);
		yield return StartCoroutine(SetContent());
		ResetPosition();
		
		TMainUIManger.Self.mUI.mNowUI = this;
		
		Show();

		TMainUIManger.Self.BackBtn("DeleteMemberToGuildManage", this.gameObject, TUITextManager.Self.GetUIText(200841));

	}

	private void DeleteMemberToGuildManage()
	{
		UnShow();
		TGuildManageManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TGuildManageManager.Self.mUI.gameObject, "ToGuildManage");
	}


	void BuildMemberObj()
	{
		// With no rows to show, the existing rows are hidden and the arrays keep their size.
		if (mCount == 0)
		{
			for (int i = 0; i < mMemberAy.Length; i++)
			{
				mMemberAy[i].Obj.SetActive(false);
			}
			return;
		}

		if (mMemberAy.Length < mCount)
		{
			Resize();
		}
		// Only empty slots get clones. Rows are 165 units apart, so slot 2 is placed at y = -330.
		for (int i = 1; i < mCount; i++)
		{
			if (mMemberAy[i].Obj == null)
			{
				mMemberAy[i].Obj = GBuild.BuildGameObject(mMemberAy[0].Obj);
				mMemberAy[i].Obj.transform.parent = mDragPanel.transform;
				mMemberAy[i].Obj.LocalScale(Vector3.one);
				mMemberAy[i].Obj.LocalPostion(new Vector3(0, -165 * i, 0));

				mNameAy[i] = mMemberAy[i].Obj.GetComponent<TextMesh>("Word_PlayerName");
				mLevelAy[i] = mMemberAy[i].Obj.GetComponent<TextMesh>("Word_LV");
				mContributionAy[i] = mMemberAy[i].Obj.GetComponent<TextMesh>("Word_Position");
				mGranaryAy[i] = mMemberAy[i].Obj.GetComponent<TextMesh>("Word_Other");
				mLastTimeAy[i] = mMemberAy[i].Obj.GetComponent<TextMesh>("Word_Rank");

				TDynamicTextManager.Self.AddFont(mNameAy[i]);
				TDynamicTextManager.Self.AddFont(mLevelAy[i]);
				TDynamicTextManager.Self.AddFont(mContributionAy[i]);
				TDynamicTextManager.Self.AddFont(mGranaryAy[i]);
				TDynamicTextManager.Self.AddFont(mLastTimeAy[i]);

				TextMesh vText = mMemberAy[i].Obj.GetComponent<TextMesh>("MemberBtn/Word");
				TDynamicTextManager.Self.AddFont(vText);
				vText.text = TUITextManager.Self.GetUIText(200841);

				mPropertyPicAy[i] = mMemberAy[i].Obj.GetComponent<UIFilledSprite>("Mark");

				mSoldierAy[i] = mMemberAy[i].Obj.FindChild("Soldier").gameObject;

				mMemberAy[i].Obj.name = "Frame_" + i;
			}

		}
		// Rows past mCount are destroyed and all arrays shrunk to match. DeleteProcess relies on
		// this to drop a row.
		bool vResize = false;
		for (int i = mCount;i<mMemberAy.Length;i++)
		{
			Destroy(mMemberAy[i].Obj);
			vResize = true;
		}
		if (vResize)
		{
			Resize();
		}
	}

	void Resize()
	{
		System.Array.Resize<TMemberData>(ref mMemberAy, mCount);
		System.Array.Resize<TextMesh>(ref mNameAy, mCount);
		System.Array.Resize<TextMesh>(ref mLevelAy, mCount);
		System.Array.Resize<TextMesh>(ref mContributionAy, mCount);
		System.Array.Resize<TextMesh>(ref mGranaryAy, mCount);
		System.Array.Resize<TextMesh>(ref mLastTimeAy, mCount);
		System.Array.Resize<UIFilledSprite>(ref mPropertyPicAy, mCount);
		System.Array.Resize<GameObject>(ref mSoldierAy, mCount);
	}

	/// <summary>
	/// Fills row slots in member order from members with post 0 and a non-zero mManID, stopping at
	/// mCount rows. It yields while each soldier picture is built.
	/// </summary>
	IEnumerator SetContent()
	{
		int vCount = 0;
		for (int i = 0; i < GManData.GuildData.Member.Length; ++i)
		{

			if (vCount >= mCount)
				break;

			if (GManData.GuildData.Member[i].mPost == 0 && GManData.GuildData.Member[i].mManID != 0)
			{
				mNameAy[vCount].text = GManData.GuildData.Member[i].mName;

				mLevelAy[vCount].text = TUITextManager.Self.GetUIText(200162) + ":" + GManData.GuildData.Member[i].mLevel;

				if (GManData.GuildData.Member[i].mPost == 1)
				{
					mContributionAy[vCount].text = TUITextManager.Self.GetUIText(200855) + ":" + TUITextManager.Self.GetUIText(200782);
				}
				else if (GManData.GuildData.Member[i].mPost == 2)
				{
					mContributionAy[vCount].text = TUITextManager.Self.GetUIText(200855) + ":" + TUITextManager.Self.GetUIText(200860);
				}
				else
				{
					mContributionAy[vCount].text = TUITextManager.Self.GetUIText(200859) + ":" + GManData.GuildData.Member[i].mContribution;
				}
				mGranaryAy[vCount].text = TUITextManager.Self.GetUIText(200864) + ":" + GManData.GuildData.Member[i].mAllGranary;

				System.TimeSpan vTime = (GManData.mSeverTime.DotNETDateTime).Subtract(GManData.GuildData.Member[i].mDateTime.DotNETDateTime);
				if (vTime.Days >= 1)
				{
					mLastTimeAy[vCount].text = (TUITextManager.Self.GetUIText(200268) + ":" + vTime.Days + TUITextManager.Self.GetUIText(10070)).ToHtmlColor("#66ffff");
				}
				else if (vTime.Hours < 1)
				{
                    mLastTimeAy[vCount].text = (TUITextManager.Self.GetUIText(200268) + ":" + vTime.Minutes + TUITextManager.Self.GetUIText(200269)).ToHtmlColor("#66ffff");
				}
				else
				{
					mLastTimeAy[vCount].text = (TUITextManager.Self.GetUIText(200268) + ":" + vTime.Hours + TUITextManager.Self.GetUIText(200030)).ToHtmlColor("#66ffff");
				}

				if (TSoldierPicManager.Self != null)
				{
					yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(
						mSoldierAy[vCount],
						GManData.GuildData.Member[i].mMData.ID,
						true, true,
						GManData.GuildData.Member[i].mMData.LV,
						GManData.GuildData.Member[i].mMData.EDataAy[0].ID,
						GManData.GuildData.Member[i].mMData.Equip2.ID,
						GManData.GuildData.Member[i].mMData.FWP,
						GManData.GuildData.Member[i].mMData.EMK,
						GManData.GuildData.Member[i].mMData.Mark,
						GManData.GuildData.Member[i].mMData.Mark2,
						GManData.GuildData.Member[i].mMData.HpBonus +
						GManData.GuildData.Member[i].mMData.AtkBonus +
						GManData.GuildData.Member[i].mMData.RhpBonus));
				}

				// mIdx keeps the guild member index for the server message. mID keeps the row
				// slot, which is used to read the shown name back.
				mMemberAy[vCount].Obj.GetComponent<MItem>("MemberBtn").mIdx = i;
				mMemberAy[vCount].Obj.GetComponent<MItem>("MemberBtn").mID = vCount;

				mMemberAy[vCount].Index = i;

				int vMarkEme = TFileMonster.Self.mMonster.FindData(GManData.GuildData.Member[i].mMData.ID).EME;
				mPropertyPicAy[vCount].spriteName = CSystem.mMarkEMEAy[vMarkEme];

				mMemberAy[vCount].Obj.SetActive(true);
				vCount++;
			}
		}
	}

	/// <summary>
	/// Subtracts the members holding any post from mCount. Because mCount is lowered in place, a
	/// second call without mCount being set again subtracts them twice: 20 members with 3 posts
	/// gives 17, then 14.
	/// </summary>
	void SetObjCount()
	{
		int vCount = 0;
		for (int i = 0; i < GManData.GuildData.Member.Length; ++i)
		{
			if (GManData.GuildData.Member[i].mPost != 0)
			{
				vCount++;
			}
		}
		mCount -= vCount;
	}

	/// <summary>
	/// A button with mIdx 4 stores server index 5. The confirm box shows the name in row slot mID,
	/// and SendDeleteMemberMsg is handed to the two-button box as its callback.
	/// </summary>
	void DeleteMemberEvent(GameObject iObj)
	{
		mServerIndex = iObj.GetComponent<MItem>().mIdx + 1;
		int vID = iObj.GetComponent<MItem>().mID;
		MInfoBox.Self.ShowBox(new TInfoBoxData(GameEnum.eBoxType.TwoBtn,TUITextManager.Self.GetUIText(100001),TUITextManager.Self.GetUIText(100002),"",string.Format(TUITextManager.Self.GetUIText(200847),mNameAy[vID].text),
			this.SendDeleteMemberMsg));
	}

	void SendDeleteMemberMsg()
	{
		// Sends command byte 7 with the one-based member index. The byte cast keeps only the low 8
		// bits of the index.
		GMsgGuild.Send_Guild_Msg((byte)7, (byte)mServerIndex);
	}

	/// <summary>
	/// Public entry point that drops one row. It runs as a coroutine because refilling the rows
	/// waits on picture loading.
	/// </summary>
	public void DeleteMemberObj()
	{
		StartCoroutine(DeleteProcess());
	}

	IEnumerator DeleteProcess()
	{
		// Keeps mCount from going below zero.
		if (mCount > 0)
			mCount--;

		BuildMemberObj();
		yield return StartCoroutine(SetContent());

		ResetPosition();
	}

	/// <summary>
	/// Resets the scroll position and enables dragging only when there are four or more rows.
	/// </summary>
	void ResetPosition()
	{
		mDragPanel.ResetPosition();

		if (mCount < 4)
		{
			mDragPanel.enabled = false;
		}
		else
		{
			mDragPanel.enabled = true;
		}
	}
}
