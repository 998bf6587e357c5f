/*
 * Shows the guild's members as a scrollable list ranked by daily, monthly or total contribution.
 * Init caches one template row. Each ToContributionRank call then clones or destroys rows until
 * there are mCount of them, fills them from GManData.GuildData in member order, and reorders them
 * on screen. Row slots in the parallel arrays never move: sorting only changes each row's Y
 * position, so SetContribution can rewrite text by slot. Init must run first, because every later
 * step clones the template row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameEnum;

public class MContributionRankUI : MBaseUI
{
	UIDraggablePanel mDragPanel;

	/// <summary>
	/// These arrays run in parallel and are indexed by row slot, so slot n of each one belongs to
	/// the row whose GameObject is mMemberAy[n].Obj. Resize always changes them together.
	/// </summary>
	TextMesh[] mNameAy;
	TextMesh[] mLevelAy;
	TextMesh[] mContributionAy;
	TextMesh[] mGranaryAy;
	TextMesh[] mLastTimeAy;
	UIFilledSprite[] mPropertyPicAy;
	/// <summary>
	/// Each entry pairs a row GameObject with Index, the position in GuildData.Member the row was
	/// filled from. CompareBySortType reads Index to find the row's contribution.
	/// </summary>
	TMemberData[] mMemberAy;
	GameObject[] mSoldierAy;
	int mServerIndex = 0;

	/// <summary>
	/// The current mode is read by SetContribution, GetSortString and CompareBySortType, so all
	/// three agree on one mode.
	/// </summary>
	eSortContributionMode mSortType = eSortContributionMode.All;


	/// <summary>
	/// This is the number of rows to show. It is public and static, so it is set from outside and
	/// shared by every instance.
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

		// Slot 0 is the row already in the scene, and every other row is cloned from it. Its chat
		// and member buttons are hidden before any cloning, so the clones have them hidden too.
		mMemberAy[0].Obj = this.FindChild("Frame/Frame").gameObject;
		mMemberAy[0].Index = 0;
		mMemberAy[0].Obj.FindChild("ChatBtn").gameObject.SetActive(false);
		mMemberAy[0].Obj.FindChild("MemberBtn").gameObject.SetActive(false);
		
		mNameAy[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_PlayerName");
		mLevelAy[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_LV");
		mContributionAy[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_Position");
		mGranaryAy[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_Other");
		mLastTimeAy[0] = mMemberAy[0].Obj.GetComponent<TextMesh>("Word_Rank");

		// Each TextMesh is registered with the dynamic text manager. Clones made later register
		// their own TextMesh components in BuildMemberObj.
		TDynamicTextManager.Self.AddFont(mNameAy[0]);
		TDynamicTextManager.Self.AddFont(mLevelAy[0]);
		TDynamicTextManager.Self.AddFont(mContributionAy[0]);
		TDynamicTextManager.Self.AddFont(mGranaryAy[0]);
		TDynamicTextManager.Self.AddFont(mLastTimeAy[0]);

		mPropertyPicAy[0] = mMemberAy[0].Obj.GetComponent<UIFilledSprite>("Mark");

		// The Soldier holder is created on the template before any cloning, which is why
		// BuildMemberObj can find it by name in each clone.
		mSoldierAy[0] = new GameObject("Soldier");
		mSoldierAy[0].transform.parent = mMemberAy[0].Obj.transform;
		mSoldierAy[0].LocalScale(Vector3.one);
		mSoldierAy[0].LocalPostion(new Vector3(-230, -21, 0));

		mSortType = eSortContributionMode.All;
	}

	public void Free()
	{
		Destroy(this.gameObject);
	}

	/// <summary>
	/// The order matters. Rows must exist and be active before SetContent fills them, and sorting
	/// needs the Index values that SetContent writes. The back and right buttons are registered by
	/// method name strings, so renaming ContributionRankToGuildRank or SortEvent must be matched
	/// here.
	/// </summary>
	public IEnumerator ToContributionRank()
	{


		BuildMemberObj();
		this.gameObject.SetActive(true);
		yield return StartCoroutine(SetContent());

		SortProcess();

		TMainUIManger.Self.mUI.mNowUI = this;
		
		Show();

		TMainUIManger.Self.BackBtn("ContributionRankToGuildRank", this.gameObject, TUITextManager.Self.GetUIText(200853),
			"SortEvent", this.gameObject, GetSortString());

	}

	/// <summary>
	/// This is the back handler: it hides this screen and shows the guild rank screen again.
	/// </summary>
	void ContributionRankToGuildRank()
	{
		
		UnShow();
		TGuildRankManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TGuildRankManager.Self.mUI.gameObject, "ToGuildRank");
		
	}

	
	void BuildMemberObj()
	{
		// With no rows to show, every existing row is hidden and the arrays keep their size.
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
		// Slot 0 is the template and already exists. Only empty slots get clones, so rows from an
		// earlier call are reused. Rows are spaced 165 units apart, so slot 3 is placed at y =
		// -495.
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

				mPropertyPicAy[i] = mMemberAy[i].Obj.GetComponent<UIFilledSprite>("Mark");

				mSoldierAy[i] = mMemberAy[i].Obj.FindChild("Soldier").gameObject;

				mMemberAy[i].Obj.name = "Frame_" + i;
			}

		}
		// Rows past mCount are destroyed and the arrays are shrunk. For example, going from 6 rows
		// to 4 destroys slots 4 and 5.
		bool vResize = false;
		for (int i = mCount; i < mMemberAy.Length; i++)
		{
			Destroy(mMemberAy[i].Obj);
			vResize = true;
		}
		if (vResize)
		{
			Resize();
		}
		if (mCount < 4)
		{
			mDragPanel.enabled = false;
		}
		else
		{
			mDragPanel.enabled = true;
		}


	}

	/// <summary>
	/// Sets every parallel array to exactly mCount, growing or shrinking it. New slots stay empty
	/// until BuildMemberObj fills them.
	/// </summary>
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
	/// Walks GuildData.Member in order, skips entries whose mManID is 0, and fills the next row
	/// slot from each one, stopping once mCount rows are filled. It yields while each soldier
	/// picture is built. SetContribution runs last and uses the same walk, so its slots line up
	/// with these.
	/// </summary>
	IEnumerator SetContent()
	{
		int vCount = 0;
		for (int i = 0; i < GManData.GuildData.Member.Length; ++i)
		{

			if (vCount >= mCount)
				break;

			if (GManData.GuildData.Member[i].mManID != 0)
			{
				mNameAy[vCount].text = GManData.GuildData.Member[i].mName;

				mLevelAy[vCount].text = TUITextManager.Self.GetUIText(200162) + ":" + GManData.GuildData.Member[i].mLevel;

				mGranaryAy[vCount].text = TUITextManager.Self.GetUIText(200864) + ":" + GManData.GuildData.Member[i].mAllGranary;
				System.TimeSpan vTime = (GManData.mSeverTime.DotNETDateTime).Subtract(GManData.GuildData.Member[i].mDateTime.DotNETDateTime);
				// From one full day on it shows days. Below one hour it shows minutes, otherwise
				// hours. At exactly one day plus some hours, Days is 1, so the day count is
				// shown.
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

				// The picture step is skipped when no picture manager exists. The last argument is
				// the sum of the three bonus values.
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

				// The mark sprite is picked by the EME value of the monster data found for the
				// member's soldier ID.
				int vMarkEme = TFileMonster.Self.mMonster.FindData(GManData.GuildData.Member[i].mMData.ID).EME;
				mPropertyPicAy[vCount].spriteName = CSystem.mMarkEMEAy[vMarkEme];

				// Records which member this slot shows, so CompareBySortType can read its
				// contribution later.
				mMemberAy[vCount].Index = i;

				mMemberAy[vCount].Obj.SetActive(true);
				vCount++;
			}
		}
		SetContribution();
	}

	/// <summary>
	/// Rewrites only the contribution line of each row, walking the members the same way as
	/// SetContent. Day and Month show their own counts, and any other mode shows the total.
	/// </summary>
	void SetContribution()
	{
		int vCount = 0; ;
		for (int i = 0; i < GManData.GuildData.Member.Length; i++)
		{
			if (vCount >= mCount)
				break;
			if (GManData.GuildData.Member[i].mManID != 0)
			{
				if (mSortType == eSortContributionMode.Day)
				{
					mContributionAy[vCount].text = TUITextManager.Self.GetUIText(200857) + ":" + GManData.GuildData.Member[i].mDayContribution;
				}
				else if (mSortType == eSortContributionMode.Month)
				{
					mContributionAy[vCount].text = TUITextManager.Self.GetUIText(200858) + ":" + GManData.GuildData.Member[i].mMonContribution;
				}
				else
				{
					mContributionAy[vCount].text = TUITextManager.Self.GetUIText(200859) + ":" + GManData.GuildData.Member[i].mContribution;
				}

				vCount++;
			}
		}
	}

	/// <summary>
	/// This is the right button's handler, registered by name in ToContributionRank and
	/// ChangeSortMode. It sets the filter screen to contribution mode before opening it.
	/// </summary>
	void SortEvent()
	{
		MSoldierFilterUI.mFilterUIMode = eFilterUIMode.Contribution;
		if (TMainUIManger.Self != null)
			TMainUIManger.Self.mUI.ToSortFilterUI();
	}

	/// <summary>
	/// Index 0 selects daily, 1 monthly and 2 total. Any other value keeps the current mode but
	/// still refreshes the text, the button label and the order.
	/// </summary>
	public void ChangeSortMode(int iIndex)
	{
		switch (iIndex)
		{
			case 0:
				mSortType = eSortContributionMode.Day;
				break;
			case 1:
				mSortType = eSortContributionMode.Month;
				break;
			case 2:
				mSortType = eSortContributionMode.All;
				break;
		}
		SetContribution();
		TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "SortEvent", GetSortString());

		SortProcess();
	}

	/// <summary>
	/// Gives the button label for the current mode, using the same text IDs as the labels
	/// SetContribution writes.
	/// </summary>
	string GetSortString()
	{
		if (mSortType == eSortContributionMode.Day)
		{
			return TUITextManager.Self.GetUIText(200857);
		}
		else if (mSortType == eSortContributionMode.Month)
		{
			return TUITextManager.Self.GetUIText(200858);
		}
		else
		{
			return TUITextManager.Self.GetUIText(200859);
		}
	}

	/// <summary>
	/// Sorts copies of the row entries and moves each row to its ranked Y position, leaving the
	/// arrays in slot order. For example, if slot 2 holds the highest contribution, it moves to y =
	/// 0 and slot 0 moves down.
	/// </summary>
	void SortProcess()
	{
		List<TMemberData> vMemList = new List<TMemberData>();
		for (int i = 0; i < mMemberAy.Length; i++)
		{
			vMemList.Add(mMemberAy[i]);
		}

		vMemList.Sort(new System.Comparison<TMemberData>(CompareBySortType));

		for (int i = 0; i < vMemList.Count; i++)
		{
			vMemList[i].Obj.LocalPostion(new Vector3(0, -165 * i, 0));
		}
	}

	/// <summary>
	/// Sorts in descending order because the second member's value is compared with the first's.
	/// With daily values 5 and 9, 9.CompareTo(5) is positive, so the row with 5 sorts after the row
	/// with 9.
	/// </summary>
	int CompareBySortType(TMemberData iData1, TMemberData iData2)
	{
		TMemberType vGuildMember1 = GManData.GuildData.Member[iData1.Index];
		TMemberType vGuildMember2 = GManData.GuildData.Member[iData2.Index];
		if (mSortType == eSortContributionMode.Day)
		{
			return vGuildMember2.mDayContribution.CompareTo(vGuildMember1.mDayContribution);
		}
		else if (mSortType == eSortContributionMode.Month)
		{
			return vGuildMember2.mMonContribution.CompareTo(vGuildMember1.mMonContribution);
		}
		else
		{
			return vGuildMember2.mContribution.CompareTo(vGuildMember1.mContribution);
		}
	}
}
