/*
 * Shows a scrollable list of guild members ranked by their granary total. Row 0 is a template
 * prepared in Init. BuildMemberObj clones or trims rows to match mCount. SetContent fills each
 * active row from the guild member data and records which member the row shows. SortProcess then
 * orders the rows by that member's granary total. ToGranaryRank runs these steps in that order and
 * waits on SetContent, because SetContent yields while soldier pictures load; all per-row arrays
 * share the same row index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class MGranaryRankUI:MBaseUI
{
	/// <summary>
	/// Pairs a row's GameObject with the index in GuildData.Member of the member shown there, so
	/// sorting can move rows while still reaching their data.
	/// </summary>
	private struct TMemberData
	{
		public GameObject Obj;
		public int Index;
	}
	
	private UIDraggablePanel mDragPanel;
	private TextMesh[] mNameAy;
	private TextMesh[] mLevelAy;
	private TextMesh[] mContributionAy;
	private TextMesh[] mGranaryAy;
	private TextMesh[] mLastTimeAy;
	private UIFilledSprite[] mPropertyPicAy;
	private TMemberData[] mMemberAy;
	private GameObject[] mSoldierAy;
	private int mServerIndex;
	/// <summary>
	/// Number of member rows to show; BuildMemberObj sizes every per-row array to this value.
	/// </summary>
	public static int mCount;
	/// <summary>
	/// Must run before BuildMemberObj, because every later row is cloned from row 0, including the
	/// Soldier child created here, which clones then look up by name.
	/// </summary>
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
		mMemberAy[0].Obj.FindChild("MemberBtn").gameObject.SetActive(false);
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
		mSoldierAy[0] = new GameObject("Soldier");
		mSoldierAy[0].transform.parent = mMemberAy[0].Obj.transform;
		mSoldierAy[0].LocalScale(Vector3.one);
		mSoldierAy[0].LocalPostion(new Vector3(-230f,-21f,0f));
	}
	
	public void Free()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
	
	/// <summary>
	/// Order matters: rows must exist before SetContent writes to them, and SortProcess relies on
	/// the member indices SetContent stores. The string passed to BackBtn is the name of
	/// GranaryRankToGuildRank.
	/// </summary>
	public IEnumerator ToGranaryRank()
	{
		BuildMemberObj();
		gameObject.SetActive(true);
		yield return StartCoroutine(SetContent());
		SortProcess();
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
		TMainUIManger.Self.BackBtn("GranaryRankToGuildRank",gameObject,TUITextManager.Self.GetUIText(200854));
	}
	
	private void GranaryRankToGuildRank()
	{
		UnShow();
		TGuildRankManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TGuildRankManager.Self.mUI.gameObject,"ToGuildRank");
	}
	
	private void BuildMemberObj()
	{
		// With no rows to show, every row including the template is hidden, and the arrays keep
		// their size.
		if(mCount==0)
		{
			for(int i = 0;i<mMemberAy.Length;i++)
			{
				mMemberAy[i].Obj.SetActive(false);
			}
			return;
		}
		if(mMemberAy.Length<mCount)
		{
			Resize();
		}
		// Starts at 1 because row 0 is the template; each missing row is cloned and placed 165
		// units below the previous one, e.g. row 3 at y = -495.
		for(int zI = 1;zI<mCount;zI++)
		{
			if(mMemberAy[zI].Obj == null)
			{
				mMemberAy[zI].Obj = GBuild.BuildGameObject(mMemberAy[0].Obj);
				mMemberAy[zI].Obj.transform.parent = mDragPanel.transform;
				mMemberAy[zI].Obj.LocalScale(Vector3.one);
				mMemberAy[zI].Obj.LocalPostion(new Vector3(0f,(float)-165*zI,0f));
				mNameAy[zI] = mMemberAy[zI].Obj.GetComponent<TextMesh>("Word_PlayerName");
				mLevelAy[zI] = mMemberAy[zI].Obj.GetComponent<TextMesh>("Word_LV");
				mContributionAy[zI] = mMemberAy[zI].Obj.GetComponent<TextMesh>("Word_Position");
				mGranaryAy[zI] = mMemberAy[zI].Obj.GetComponent<TextMesh>("Word_Other");
				mLastTimeAy[zI] = mMemberAy[zI].Obj.GetComponent<TextMesh>("Word_Rank");
				
				TDynamicTextManager.Self.AddFont(mNameAy[zI]);
				TDynamicTextManager.Self.AddFont(mLevelAy[zI]);
				TDynamicTextManager.Self.AddFont(mContributionAy[zI]);
				TDynamicTextManager.Self.AddFont(mGranaryAy[zI]);
				TDynamicTextManager.Self.AddFont(mLastTimeAy[zI]);
				
				mPropertyPicAy[zI] = mMemberAy[zI].Obj.GetComponent<UIFilledSprite>("Mark");
				mSoldierAy[zI] = mMemberAy[zI].Obj.FindChild("Soldier").gameObject;
				mMemberAy[zI].Obj.name = "Frame_" + zI;
			}
		}
		bool zR = false;
		// Rows beyond mCount are destroyed and the arrays shrunk, e.g. going from 6 rows to 4
		// destroys rows 4 and 5.
		for(int zI = mCount;zI<mMemberAy.Length;zI++)
		{
			UnityEngine.Object.Destroy(mMemberAy[zI].Obj);
			zR = true;
		}
		if(zR)
		{
			Resize();
		}
		// Dragging is enabled only with four or more rows.
		if(mCount <4)
		{
			mDragPanel.enabled = false;
		}
		else
		{
			mDragPanel.enabled = true;
		}
	}
	
	/// <summary>
	/// Resizes all parallel arrays to mCount together so a row index stays valid in each; new slots
	/// start empty.
	/// </summary>
	private void Resize()
	{
		Array.Resize<TMemberData>(ref mMemberAy,mCount);
		Array.Resize<TextMesh>(ref mNameAy,mCount);
		Array.Resize<TextMesh>(ref mLevelAy,mCount);
		Array.Resize<TextMesh>(ref mContributionAy,mCount);
		Array.Resize<TextMesh>(ref mGranaryAy,mCount);
		Array.Resize<TextMesh>(ref mLastTimeAy,mCount);
		Array.Resize<UIFilledSprite>(ref mPropertyPicAy,mCount);
		Array.Resize<GameObject>(ref mSoldierAy,mCount);
	}
	
	private IEnumerator SetContent()
	{
		int zCount = 0;
		// Members with mManID 0 are skipped, so filled rows pack from the top and the loop stops
		// once mCount rows are filled.
		for(int i = 0;i<GManData.GuildData.Member.Length;i++)
		{
			if(zCount >= mCount) break;
			if(GManData.GuildData.Member[i].mManID != 0)
			{
				mNameAy[zCount].text = GManData.GuildData.Member[i].mName;
				mLevelAy[zCount].text = TUITextManager.Self.GetUIText(200162)  + ":" + GManData.GuildData.Member[i].mLevel;
				mContributionAy[zCount].text = TUITextManager.Self.GetUIText(200859) + ":" +GManData.GuildData.Member[i].mContribution;
				mGranaryAy[zCount].text = TUITextManager.Self.GetUIText(200864) + ":" +GManData.GuildData.Member[i].mAllGranary;
				
 				TimeSpan zTime = GManData.mSeverTime.DotNETDateTime.Subtract(GManData.GuildData.Member[i].mDateTime.DotNETDateTime);
				
				// Time since the member was last seen, measured against server time. One day or
				// more shows days, under an hour shows minutes, otherwise hours; e.g. 2 hours 40
				// minutes shows 2 hours, and 1 day 5 hours shows 1 day.
				if(zTime.Days>=1)
				{
					mLastTimeAy[zCount].text = (TUITextManager.Self.GetUIText(200268) + ":" + zTime.Days + TUITextManager.Self.GetUIText(10070)).ToHtmlColor("#66ffff");
				}
				else if(zTime.Hours < 1)
				{
					mLastTimeAy[zCount].text = (TUITextManager.Self.GetUIText(200268) + ":" + zTime.Minutes + TUITextManager.Self.GetUIText(200269)).ToHtmlColor("#66ffff");
				}
				else
				{
					mLastTimeAy[zCount].text = (TUITextManager.Self.GetUIText(200268) + ":" + zTime.Hours + TUITextManager.Self.GetUIText(200030)).ToHtmlColor("#66ffff");
				}
				
				if(TSoldierPicManager.Self != null)
				{
					// Waits for each member's soldier picture to be set before moving to the next
					// member; this step is skipped when no picture manager exists.
					yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierAy[zCount],GManData.GuildData.Member[i].mMData.ID,true,true,GManData.GuildData.Member[i].mMData.LV,GManData.GuildData.Member[i].mMData.EDataAy[0].ID,GManData.GuildData.Member[i].mMData.Equip2.ID,GManData.GuildData.Member[i].mMData.FWP,GManData.GuildData.Member[i].mMData.EMK,GManData.GuildData.Member[i].mMData.Mark,GManData.GuildData.Member[i].mMData.Mark2,GManData.GuildData.Member[i].mMData.HpBonus+GManData.GuildData.Member[i].mMData.AtkBonus+GManData.GuildData.Member[i].mMData.RhpBonus));
				}
				// Stores the member index i, not the row position, so the comparer reads this
				// row's own member even when empty slots come before it.
				mMemberAy[zCount].Index = i;
				// The monster's EME value indexes CSystem.mMarkEMEAy to pick this row's mark
				// sprite.
				int zMarkEme  = TFileMonster.Self.mMonster.FindData(GManData.GuildData.Member[i].mMData.ID).EME;
				mPropertyPicAy[zCount].spriteName = CSystem.mMarkEMEAy[zMarkEme];
				mMemberAy[zCount].Obj.SetActive(true);
				
				zCount++;
			}
		}
	}
	
	/// <summary>
	/// Sorts copies of the row structs, then moves each row to -165 times its sorted position; the
	/// arrays themselves keep their original order.
	/// </summary>
	private void SortProcess()
	{
		List<TMemberData> zOkAy = new List<TMemberData>();
		for(int i = 0;i < mMemberAy.Length;i ++)
		{
			zOkAy.Add(mMemberAy[i]);
		}
		
		zOkAy.Sort(CompareBySortType);
		for(int i = 0;i <zOkAy.Count;i++)
		{
			zOkAy[i].Obj.LocalPostion(new Vector3(0f,(float)-165*i,0f));
		}
	}
	
	private int CompareBySortType(TMemberData iData1,TMemberData iData2)
	{
		TMemberType zData1 = GManData.GuildData.Member[iData1.Index];
		TMemberType zData2 = GManData.GuildData.Member[iData2.Index];
		// Arguments are compared in reverse to sort descending: with granary totals 500 and 300,
		// 300.CompareTo(500) is negative, so the 500 row comes first.
		return zData2.mAllGranary.CompareTo(zData1.mAllGranary);
	}
}
