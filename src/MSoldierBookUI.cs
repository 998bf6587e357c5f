using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Soldier book: one entry per soldier of the collection (collection number MCN above 0), in
/// collection order, laid out by the "Frame" grid. Owned soldiers show their picture, soldiers only
/// seen a greyed picture, the others an empty frame. A seen or owned entry opens the soldier's
/// detail screen. "Word_Count" shows owned/total. The filter screen (Group mode) narrows the book
/// to a group: 0 all, 1 to 4 the groups 5, 7, 6 and 8, 5 the groups from 9 on.
/// </summary>
public class MSoldierBookUI : MBaseUI
{
	UIGrid mGrid;
	UIDraggablePanel mDragPanel;
	TextMesh mCountText;

	List<int> mIDList = new List<int>();
	List<GameObject> mIconList = new List<GameObject>();
	bool mIsBuild = false;
	bool mIsBuilding = false;
	int mSortMode = 0;

	public void Init()
	{
		mGrid = this.GetComponent<UIGrid>("Frame");
		mDragPanel = this.GetComponent<UIDraggablePanel>("Frame");
		mCountText = this.GetComponent<TextMesh>("Word_Count");
		TDynamicTextManager.Self.AddFont(mCountText);

		// The collection entries, ordered by collection number.
		List<TFileMonsterDataC> aDataList = new List<TFileMonsterDataC>();
		for (int i = 0; i < TFileMonster.Self.mMonster.Count; i++)
		{
			TFileMonsterDataC aData = TFileMonster.Self.mMonster.Items(i);
			if (aData.MCN > 0)
			{
				aDataList.Add(aData);
			}
		}
		aDataList.Sort((a, b) => ((int)a.MCN).CompareTo((int)b.MCN));
		for (int i = 0; i < aDataList.Count; i++)
		{
			mIDList.Add((int)aDataList[i].ID);
		}
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	#region flow
	/// <summary>
	/// Opens the book (from the collection menu, and back from a soldier's details).
	/// </summary>
	public void ToSoliderBook()
	{
		TMainUIManger.Self.mUI.mNowUI = this;
		gameObject.SetActive(true);
		Show();
		TMainUIManger.Self.BackBtn("SoldierBookToCollectionMenu", gameObject, TUITextManager.Self.GetUIText(10247),
			"FilterBtnEvent", gameObject, TUITextManager.Self.GetUIText(200466), 0);
		MGameSys.DoStartCoroutine(BuildContent());
	}

	void SoldierBookToCollectionMenu()
	{
		TCollectionMenuMgr.Self.mUI.gameObject.SetActive(true);
		UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TCollectionMenuMgr.Self.mUI.gameObject, "ToCollectionMenu");
	}

	void FilterBtnEvent()
	{
		MSoldierFilterUI.mFilterUIMode = eFilterUIMode.Group;
		TMainUIManger.Self.mUI.ToSortFilterUI();
	}

	/// <summary>
	/// Shows only the group iMode (see the class notes).
	/// </summary>
	public void ChangeSortMode(int iMode)
	{
		mSortMode = iMode;
		ApplyFilter();
	}

	void IconEvent(GameObject iObj)
	{
		int aID = iObj.GetComponent<MItem>().mID;
		if (!GManData.IsSeeSCollect(aID) && !GManData.IsHaveSCollect(aID))
		{
			return;
		}
		MGameSys.DoStartCoroutine(ToSoldierInfoList(aID));
	}

	IEnumerator ToSoldierInfoList(int iID)
	{
		if (TSoldierInfoListManager.Self == null)
		{
			TConnectManager.Self.Open(true, 1);
			yield return MGameSys.DoStartCoroutine(TSoldierInfoListManager.Init());
			TConnectManager.Self.Open(false, 1);
		}
		yield return MGameSys.DoStartCoroutine(TSoldierInfoListManager.Self.mUI.SetContent(new TFMonsterData(iID, 1)));
		TSoldierInfoListManager.Self.mUI.gameObject.SetActive(true);
		UnShow();
		TSoldierInfoListManager.Self.mUI.SoldierBookToSoldierInfoList();
	}
	#endregion

	#region content
	/// <summary>
	/// Builds the entries the first time and refreshes their owned/seen look every time.
	/// </summary>
	IEnumerator BuildContent()
	{
		while (mIsBuilding)
		{
			yield return null;
		}
		mIsBuilding = true;
		for (int i = 0; i < mIDList.Count; i++)
		{
			if (!mIsBuild)
			{
				GameObject aIcon = new GameObject("Book" + string.Format("{0:00000}", i));
				mGrid.gameObject.AddChild(aIcon);
				aIcon.LocalScale(Vector3.one);
				aIcon.LocalPostion(Vector3.zero);
				BoxCollider aBox = aIcon.AddComponent<BoxCollider>();
				aBox.size = new Vector3(110f, 110f, 1f);
				aIcon.AddComponent<UIDragPanelContents>().draggablePanel = mDragPanel;
				UIButtonMessage aBtn = aIcon.AddComponent<UIButtonMessage>();
				aBtn.trigger = UIButtonMessage.Trigger.OnClick;
				aBtn.target = gameObject;
				aBtn.functionName = "IconEvent";
				aIcon.AddComponent<MItem>().mID = mIDList[i];
				mIconList.Add(aIcon);
			}
			yield return MGameSys.DoStartCoroutine(SetIcon(mIconList[i], mIDList[i]));
		}
		mIsBuild = true;
		mIsBuilding = false;

		mCountText.text = (GManData.SCollectNum().ToString() + "/" + mIDList.Count.ToString()).ToHtmlColor("#000000");
		ApplyFilter();
	}

	static IEnumerator SetIcon(GameObject iIcon, int iID)
	{
		bool aHave = GManData.IsHaveSCollect(iID);
		bool aSee = aHave || GManData.IsSeeSCollect(iID);
		if (!aSee)
		{
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(iIcon));
			yield break;
		}
		yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(iIcon, iID, true, true));
		// Seen but never owned: the picture is greyed.
		iIcon.GetComponent<UISprite>("SoldierFrame_1/Soldier").color = aHave ? Color.white : new Color(0.4f, 0.4f, 0.4f, 1f);
	}

	bool IsInGroup(int iID)
	{
		int aGroup = (int)TFileMonster.Self.mMonster.FindData(iID).GRP;
		switch (mSortMode)
		{
			case 1: return aGroup == 5;
			case 2: return aGroup == 7;
			case 3: return aGroup == 6;
			case 4: return aGroup == 8;
			case 5: return aGroup >= 9;
			default: return true;
		}
	}

	void ApplyFilter()
	{
		if (!mIsBuild)
		{
			return;
		}
		for (int i = 0; i < mIconList.Count; i++)
		{
			mIconList[i].SetActive(IsInGroup(mIDList[i]));
		}
		mGrid.Reposition();
		mDragPanel.ResetPosition();
	}
	#endregion
}
