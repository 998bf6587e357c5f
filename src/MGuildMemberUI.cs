/*
 * Shows the guild member list as up to mCount rows, each cloned from the template row under
 * Frame/Frame, with a soldier picture, level, last-login age and text that depends on the sort
 * mode. ToGuildMember sets the order: BuildMemberObj sizes the row arrays to the static mCount,
 * SetContent fills the rows from GManData.GuildData.Member, and ChangeSortMode then moves rows by
 * position and rewrites their two content lines. Each row's MItem components hold the member's
 * slot in Member, which ChatEvent and AddFriendEvent use to find the clicked member, and
 * TMemberData.Index lets the sort comparer read the same entry. Init must run first, because row 0
 * is the template that every other row is copied from.
 */
using UnityEngine;
using System.Collections;

public class MGuildMemberUI : MBaseUI
{
	UIDraggablePanel mDragPanel;
	/// <summary>
	/// Parallel arrays indexed by row: element r of each one belongs to mMemberAy[r].Obj, and
	/// Resize keeps all eight arrays the same length.
	/// </summary>
	TextMesh[] mNameAy;
	TextMesh[] mLevelAy;
	TextMesh[] mContentAy_1;
	TextMesh[] mContentAy_2;
	TextMesh[] mLastTimeAy;
	UIFilledSprite[] mPropertyPicAy;
	/// <summary>
	/// Row objects in creation order. A row's Index is its member's slot in
	/// GManData.GuildData.Member, not its position on screen.
	/// </summary>
	TMemberData[] mMemberAy;
	GameObject[] mSoldierAy;
	eMemberSortMode mSortType;

	public static eMemberMode mMemberMode;
	/// <summary>
	/// Number of rows to show. It is never assigned in this class, and BuildMemberObj sizes every
	/// row array to it.
	/// </summary>
	public static int mCount;

	public void Init()
	{
		mDragPanel = GetComponent<UIDraggablePanel>("Frame");
		mMemberAy = new TMemberData[1];
		mNameAy = new TextMesh[1];
		mLevelAy = new TextMesh[1];
		mContentAy_1 = new TextMesh[1];
		mContentAy_2 = new TextMesh[1];
		mLastTimeAy = new TextMesh[1];
		mPropertyPicAy = new UIFilledSprite[1];
		mSoldierAy = new GameObject[1];

		// Row 0 is the existing template object. BuildMemberObj looks for a Soldier child on each
		// clone, so the template must get that child here before any clone is made.
		mMemberAy[0].Obj = FindChild("Frame/Frame").gameObject;
		mMemberAy[0].Index = 0;
		mMemberAy[0].Obj.AddComponent<MItem>("ChatBtn").mIdx = 0;
		mMemberAy[0].Obj.AddComponent<MItem>("MemberBtn").mIdx = 0;
		mNameAy[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_PlayerName");
		mLevelAy[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_LV");
		mContentAy_1[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_Position");
		mContentAy_2[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_Other");
		mLastTimeAy[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_Rank");
		TDynamicTextManager.Self.AddFont(mNameAy[0]);
		TDynamicTextManager.Self.AddFont(mLevelAy[0]);
		TDynamicTextManager.Self.AddFont(mContentAy_1[0]);
		TDynamicTextManager.Self.AddFont(mContentAy_2[0]);
		TDynamicTextManager.Self.AddFont(mLastTimeAy[0]);
		mPropertyPicAy[0] = mMemberAy[0].Obj.GetComponent<UIFilledSprite>("Mark");

		// Clicks on the two buttons are sent by name to ChatEvent and AddFriendEvent on this
		// object, and those handlers read the MItem on the clicked button.
		UIButtonMessage _btn = mMemberAy[0].Obj.AddComponent<UIButtonMessage>("ChatBtn");
		_btn.trigger = UIButtonMessage.Trigger.OnClick;
		_btn.target = gameObject;
		_btn.functionName = "ChatEvent";
		_btn = mMemberAy[0].Obj.AddComponent<UIButtonMessage>("MemberBtn");
		_btn.trigger = UIButtonMessage.Trigger.OnClick;
		_btn.target = gameObject;
		_btn.functionName = "AddFriendEvent";

		mSoldierAy[0] = new GameObject("Soldier");
		mSoldierAy[0].transform.parent = mMemberAy[0].Obj.transform;
		mSoldierAy[0].LocalScale(Vector3.one);
		mSoldierAy[0].LocalPostion(new Vector3(-230, -21, 0));

		TextMesh _text = mMemberAy[0].Obj.GetComponent<TextMesh>("ChatBtn/Word");
		TDynamicTextManager.Self.AddFont(_text);
		_text.text = TUITextManager.Self.GetUIText(10217);
		_text = mMemberAy[0].Obj.GetComponent<TextMesh>("MemberBtn/Word");
		TDynamicTextManager.Self.AddFont(_text);
		_text.text = TUITextManager.Self.GetUIText(200085);

		// Class is the default sort until ChangeSortMode picks another mode.
		mSortType = eMemberSortMode.Class;
	}
	public void Free()
	{
		Destroy(gameObject);
	}
	public IEnumerator ToGuildMember()
	{
		BuildMemberObj();
		gameObject.SetActive(true);
		// SetContent is awaited so that every row's Index is filled before the sort below reads
		// it.
		yield return StartCoroutine(SetContent());
		ChangeSortMode((int)mSortType);
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
		// The back button calls BackToOrganize, and the right-hand button calls SortEvent and is
		// labelled with the current sort mode.
		TMainUIManger.Self.BackBtn("BackToOrganize", gameObject, TUITextManager.Self.GetUIText(200819), "SortEvent", gameObject, GetSortTypeString());
	}
	void BuildMemberObj()
	{
		// With no members, every existing row is hidden and the arrays keep their size. The drag
		// state is not updated on this path.
		if (mCount == 0)
		{
			for (int i= 0;i< mMemberAy.Length;i++)
			{
				mMemberAy[i].Obj.SetActive(false);
			}
			return;
		}
		// The arrays grow first so the clone loop can index up to mCount - 1. New slots start null
		// and are filled below.
		if(mMemberAy.Length < mCount)
		{
			Resize();
		}
		// Row 0 is the template and is never rebuilt. Rows are stacked 165 units apart, so row 3
		// sits at y = -495.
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
				mContentAy_1[i] =mMemberAy[i].Obj.GetComponent<TextMesh>("Word_Position");
				mContentAy_2[i] = mMemberAy[i].Obj.GetComponent<TextMesh>("Word_Other");
				mLastTimeAy[i] = mMemberAy[i].Obj.GetComponent<TextMesh>("Word_Rank");
				TDynamicTextManager.Self.AddFont(mNameAy[i]);
				TDynamicTextManager.Self.AddFont(mLevelAy[i]);
				TDynamicTextManager.Self.AddFont(mContentAy_1[i]);
				TDynamicTextManager.Self.AddFont(mContentAy_2[i]);
				TDynamicTextManager.Self.AddFont(mLastTimeAy[i]);
				TextMesh _text = mMemberAy[i].Obj.GetComponent<TextMesh>("ChatBtn/Word");
				TDynamicTextManager.Self.AddFont(_text);
				_text.text = TUITextManager.Self.GetUIText(10217);
				_text = mMemberAy[i].Obj.GetComponent<TextMesh>("MemberBtn/Word");
				TDynamicTextManager.Self.AddFont(_text);
				_text.text = TUITextManager.Self.GetUIText(200085);
				mPropertyPicAy[i] = mMemberAy[i].Obj.GetComponent<UIFilledSprite>("Mark");
				// Clones reuse the Soldier child copied from the template instead of creating a
				// new one.
				mSoldierAy[i] = mMemberAy[i].Obj.FindChild("Soldier").gameObject;
			}
		}
		// Rows beyond mCount, left from an earlier and larger list, are destroyed and the arrays
		// shrink to mCount. For example, going from 10 members to 6 destroys rows 6 to 9.
		bool _resize = false;
		for (int i = mCount; i < mMemberAy.Length; i++)
		{
			Destroy(mMemberAy[i].Obj);
			_resize = true;
		}
		if (_resize)
			Resize();
		SetDragState();
	}
	void Resize()
	{
		System.Array.Resize(ref mMemberAy, mCount);
		System.Array.Resize(ref mNameAy, mCount);
		System.Array.Resize(ref mLevelAy, mCount);
		System.Array.Resize(ref mContentAy_1, mCount);
		System.Array.Resize(ref mContentAy_2, mCount);
		System.Array.Resize(ref mLastTimeAy, mCount);
		System.Array.Resize(ref mPropertyPicAy, mCount);
		System.Array.Resize(ref mSoldierAy, mCount);
	}
	void SetDragState()
	{
		// Scrolling is turned on only with more than three rows; with three or fewer the panel is
		// disabled.
		if (mCount > 3)
		{
			mDragPanel.enabled = true;
		}
		else
		{
			mDragPanel.enabled = false;
		}
	}
	IEnumerator SetContent()
	{
		// _count is the row being filled and i is the slot in Member. Empty slots (mManID 0) are
		// skipped, so members in slots 0, 2 and 5 fill rows 0, 1 and 2.
		int _count = 0;
		for (int i = 0; i < GManData.GuildData.Member.Length; i++)
		{
			if (_count >= mCount)
				break;
			if (GManData.GuildData.Member[i].mManID != 0)
			{
				mNameAy[_count].text = GManData.GuildData.Member[i].mName;
				mLevelAy[_count].text = TUITextManager.Self.GetUIText(200162) + ":" + GManData.GuildData.Member[i].mLevel.ToString();

				// Elapsed time since last login. One day or more shows whole days, for example 3d
				// 5h shows 3. Otherwise only the Hours component is shown, or minutes when it is
				// under one hour.
				System.TimeSpan time = GManData.mSeverTime.DotNETDateTime.Subtract(GManData.GuildData.Member[i].mDateTime.DotNETDateTime);
				if (time.Days >= 1)
				{
					mLastTimeAy[_count].text = (TUITextManager.Self.GetUIText(200268) + ":" + time.Days.ToString() + TUITextManager.Self.GetUIText(10070)).ToHtmlColor("#66ffff");
				}
				else if (time.Hours < 1)
				{
					// A negative minute count, which comes from a login time later than the server
					// time, is shown as 0.
					int _minute = (time.Minutes < 0) ? 0 : time.Minutes;
					mLastTimeAy[_count].text = (TUITextManager.Self.GetUIText(200268) + ":" + _minute.ToString() + TUITextManager.Self.GetUIText(200269)).ToHtmlColor("#66ffff");
				}
				else
				{
					mLastTimeAy[_count].text = (TUITextManager.Self.GetUIText(200268) + ":" + time.Hours.ToString() + TUITextManager.Self.GetUIText(10069)).ToHtmlColor("#66ffff");
				}

				// Each soldier picture is awaited before the next row is filled, so rows load one
				// after another. Without a picture manager the soldier is left as it is.
				if (TSoldierPicManager.Self != null)
				{
					yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierAy[_count], GManData.GuildData.Member[i].mMData.ID, true, true, GManData.GuildData.Member[i].mMData.LV, GManData.GuildData.Member[i].mMData.EDataAy[0].ID, GManData.GuildData.Member[i].mMData.Equip2.ID, GManData.GuildData.Member[i].mMData.FWP, GManData.GuildData.Member[i].mMData.EMK, GManData.GuildData.Member[i].mMData.Mark, GManData.GuildData.Member[i].mMData.Mark2, GManData.GuildData.Member[i].mMData.HpBonus + GManData.GuildData.Member[i].mMData.AtkBonus + GManData.GuildData.Member[i].mMData.RhpBonus));
				}
				// mIdx points back into Member for the click handlers, mID records the row, and
				// Index is what CompareBySortType reads.
				mMemberAy[_count].Obj.GetComponent<MItem>("ChatBtn").mIdx = i;
				mMemberAy[_count].Obj.GetComponent<MItem>("MemberBtn").mIdx = i;
				mMemberAy[_count].Obj.GetComponent<MItem>("ChatBtn").mID = _count;
				mMemberAy[_count].Obj.GetComponent<MItem>("MemberBtn").mID = _count;
				mMemberAy[_count].Index = i;

				// The monster's EME value indexes CSystem.mMarkEMEAy to choose the row's mark
				// sprite.
				int _markEme = TFileMonster.Self.mMonster.FindData(GManData.GuildData.Member[i].mMData.ID).EME;
				mPropertyPicAy[_count].spriteName = CSystem.mMarkEMEAy[_markEme];

				mMemberAy[_count].Obj.SetActive(true);
				_count++;
			}
		}
	}
	void ChatEvent(GameObject iObj)
	{
		// mIdx is the Member slot written by SetContent. A blank name stops here, and the player's
		// own entry shows message 200892 instead of opening a chat.
		if (GManData.GuildData.Member == null)
			return;

		int _idx = iObj.GetComponent<MItem>().mIdx;
		string _name = GManData.GuildData.Member[_idx].mName;
		if (_name == string.Empty)
			return;
		if (GManData.mPlayer.ManID == GManData.GuildData.Member[_idx].mManID)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200892), string.Empty);
			return;
		}

		// The chat manager is built on first use, which needs a coroutine; otherwise the private
		// chat opens at once.
		if (TChatMgr.Self == null)
		{
			MGameSys.DoStartCoroutine(BuildChatUI(_name));
		}
		else
		{
			OpenChatUI(_name);
		}
	}
	IEnumerator BuildChatUI(string iName)
	{
		// TConnectManager is opened while the chat manager initialises and closed before the chat
		// UI is shown.
		TConnectManager.Self.Open(true);
		yield return MGameSys.DoStartCoroutine(TChatMgr.Init());
		TConnectManager.Self.Open(false);
		OpenChatUI(iName);
	}
	void OpenChatUI(string iName)
	{
		GMsgCommon.Send_PlayerAction_Msg(StatusIcon.Chat);
		MGameSys.Self.mChatRoot.SetActive(true);
		MGameSys.Self.SetInfoBox();
		TChatMgr.Self.mChatUI.gameObject.SetActive(true);
		TChatMgr.Self.mChatUI.OpenPrivateChatUI(iName);
	}
	void AddFriendEvent(GameObject iObj)
	{
		if (GManData.GuildData.Member == null)
			return;

		int _idx = iObj.GetComponent<MItem>().mIdx;
		// The player's own entry gets message 200075 instead of a friend request. Otherwise the
		// member ID is sent as a uint, with 0 as the second argument.
		if (GManData.GuildData.Member[_idx].mManID == (int)GManData.mPlayer.ManID)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200075), string.Empty);
			return;
		}
		GMsgFriend.Send_AddFriend_Msg((uint)GManData.GuildData.Member[_idx].mManID, 0);
	}
	void SortEvent()
	{
		MSoldierFilterUI.mFilterUIMode = eFilterUIMode.Member;
		if (TMainUIManger.Self != null)
		{
			TMainUIManger.Self.mUI.ToSortFilterUI();
		}
	}
	public void ChangeSortMode(int iIndex)
	{
		// Indexes 0 to 6 choose a mode. Any other value keeps the current mSortType and only
		// re-sorts and relabels with it.
		switch (iIndex)
		{
			case 0: mSortType = eMemberSortMode.Level; break;
			case 1: mSortType = eMemberSortMode.Class; break;
			case 2: mSortType = eMemberSortMode.LoginTime; break;
			case 3: mSortType = eMemberSortMode.Contribution; break;
			case 4: mSortType = eMemberSortMode.DailyContribution; break;
			case 5: mSortType = eMemberSortMode.MonthlyContribution; break;
			case 6: mSortType = eMemberSortMode.Granary; break;
		}
		// Rows are copied into a list and sorted there. Only their positions change, so
		// mMemberAy's order and the row-to-member mapping stay as SetContent left them.
		System.Collections.Generic.List<TMemberData> _list = new System.Collections.Generic.List<TMemberData>();
		for (int i = 0; i < mMemberAy.Length; i++)
		{
			_list.Add(mMemberAy[i]);
		}
		TMainUIManger.Self.mUI.SetRightBtn(gameObject, "SortEvent", GetSortTypeString());
		_list.Sort(CompareBySortType);
		// The n-th row after sorting moves to y = -165 * n, the same spacing BuildMemberObj uses.
		for (int i = 0; i < _list.Count; i++)
		{
			_list[i].Obj.LocalPostion(new Vector3(0, -165 * i, 0));
		}
		// Texts are written by walking Member in the same order SetContent used, so row _idx still
		// shows slot i's member wherever that row now sits.
		int _idx = 0;
		for (int i = 0; i < GManData.GuildData.Member.Length; i++)
		{
			if (_idx >= mCount)
				break;
			if (GManData.GuildData.Member[i].mManID != 0)
			{
				switch (mSortType)
				{
					// Level, class and login sorts show the member's post on the first line and
					// clear the second. The contribution and granary sorts show a contribution
					// value and the total granary.
					case eMemberSortMode.Level:
					case eMemberSortMode.Class:
					case eMemberSortMode.LoginTime:
						if (GManData.GuildData.Member[i].mPost == 1)
							mContentAy_1[_idx].text = TUITextManager.Self.GetUIText(200855) + ":" + TUITextManager.Self.GetUIText(200782);
						else if (GManData.GuildData.Member[i].mPost == 2)
							mContentAy_1[_idx].text = TUITextManager.Self.GetUIText(200855) + ":" + TUITextManager.Self.GetUIText(200860);
						else
							mContentAy_1[_idx].text = TUITextManager.Self.GetUIText(200855) + ":" + TUITextManager.Self.GetUIText(200861);
						mContentAy_2[_idx].text = string.Empty;
						break;
					case eMemberSortMode.Contribution:
					case eMemberSortMode.Granary:
						mContentAy_1[_idx].text = TUITextManager.Self.GetUIText(101304) + ":" + GManData.GuildData.Member[i].mContribution;
						mContentAy_2[_idx].text = TUITextManager.Self.GetUIText(101307) + ":" + GManData.GuildData.Member[i].mAllGranary;
						break;
					case eMemberSortMode.DailyContribution:
						mContentAy_1[_idx].text = TUITextManager.Self.GetUIText(101305) + ":" + GManData.GuildData.Member[i].mDayContribution;
						mContentAy_2[_idx].text = TUITextManager.Self.GetUIText(101307) + ":" + GManData.GuildData.Member[i].mAllGranary;
						break;
					case eMemberSortMode.MonthlyContribution:
						mContentAy_1[_idx].text = TUITextManager.Self.GetUIText(101306) + ":" + GManData.GuildData.Member[i].mMonContribution;
						mContentAy_2[_idx].text = TUITextManager.Self.GetUIText(101307) + ":" + GManData.GuildData.Member[i].mAllGranary;
						break;
				}
				_idx++;
			}
		}
	}
	string GetSortTypeString()
	{
		// Text ids run on from 101301 by the enum's underlying value, so a mode whose value is 3
		// uses 101304.
		return TUITextManager.Self.GetUIText(101301 + (int)mSortType);
	}
	int CompareBySortType(TMemberData iData1, TMemberData iData2)
	{
		// Index maps each row back to its slot in Member.
		TMemberType _member1 = GManData.GuildData.Member[iData1.Index];
		TMemberType _member2 = GManData.GuildData.Member[iData2.Index];
		// Post values 1 and 2 are swapped on both compared entries before any comparison that uses
		// mPost.
		if (_member1.mPost == 1) _member1.mPost = 2;
		else if (_member1.mPost == 2) _member1.mPost = 1;
		if (_member2.mPost == 1) _member2.mPost = 2;
		else if (_member2.mPost == 2) _member2.mPost = 1;
		// Every case compares member2 against member1, so higher values sort first. Ties on the
		// main key fall back to post, and Class ties fall back to level.
		switch (mSortType)
		{
			case eMemberSortMode.Level:
				if (_member1.mLevel == _member2.mLevel)
					return _member2.mPost.CompareTo(_member1.mPost);
				return _member2.mLevel.CompareTo(_member1.mLevel);
			case eMemberSortMode.Class:
				if (_member1.mPost == _member2.mPost)
					return _member2.mLevel.CompareTo(_member1.mLevel);
				return _member2.mPost.CompareTo(_member1.mPost);
			case eMemberSortMode.LoginTime:
				// The most recent login, which has the larger millisecond value, comes first.
				if (_member1.mDateTime.JavaMilliSecond == _member2.mDateTime.JavaMilliSecond)
					return _member2.mPost.CompareTo(_member1.mPost);
				return _member2.mDateTime.JavaMilliSecond.CompareTo(_member1.mDateTime.JavaMilliSecond);
			case eMemberSortMode.Contribution:
				if (_member1.mContribution == _member2.mContribution)
					return _member2.mPost.CompareTo(_member1.mPost);
				return _member2.mContribution.CompareTo(_member1.mContribution);
			case eMemberSortMode.DailyContribution:
				if (_member1.mDayContribution == _member2.mDayContribution)
					return _member2.mPost.CompareTo(_member1.mPost);
				return _member2.mDayContribution.CompareTo(_member1.mDayContribution);
			case eMemberSortMode.MonthlyContribution:
				if (_member1.mMonContribution == _member2.mMonContribution)
					return _member2.mPost.CompareTo(_member1.mPost);
				return _member2.mMonContribution.CompareTo(_member1.mMonContribution);
			case eMemberSortMode.Granary:
				if (_member1.mAllGranary == _member2.mAllGranary)
					return _member2.mPost.CompareTo(_member1.mPost);
				return _member2.mAllGranary.CompareTo(_member1.mAllGranary);
		}
		// An unmatched sort mode treats all rows as equal.
		return 0;
	}
	/// <summary>
	/// Called by name from the back button set up in ToGuildMember.
	/// </summary>
	void BackToOrganize()
	{
		UnShow();
		TGuildOrganizeManager.Self.mUI.ToGuildOrganize();
	}
}
