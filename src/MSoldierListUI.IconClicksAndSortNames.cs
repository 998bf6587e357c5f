/*
 * Handles taps on the icons of a soldier list and renames those icons so the grid can lay them out
 * in the chosen order. OnIconClick branches on mListMode: single-pick modes store the tapped
 * icon's index in mSelected and forward the icon by SendMessage to the method named in
 * mFunctionName, while multi-pick modes toggle a darkened, numbered badge and keep the pick order
 * in mSelectedList. SortName shows or hides icons by mNeedShow, settles mSortMode, labels the
 * right button and calls one SortNameBy* method. Each SortNameBy* method writes zero-padded fields
 * into every icon's GameObject name and then calls mGridPanel.Reposition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MSoldierListUI : MBaseUI
{
	/// <summary>
	/// Entry point for a tap on a filled soldier icon; iGO is the tapped GameObject.
	/// </summary>
	public void OnIconClick(GameObject iGO) {
		// The tutorial is advanced before the MSoldierIcon check, so even a tap that returns early
		// moves the guide on. At step Lobby_Step_Run3_2 a tap advances the guide to Run3_3; at any
		// other step it hides the teaching UI.
		if (!GMark.Is(GManData.mPlayer.GameMark, GMark.Value.TutorialStop))
		{
			if (MNewUserGuide.Self.mStep != MNewUserGuide.NewUserGuideStep.Lobby_Step_Run3_2)
			{
				MNewUserGuide.Self.HideTeachUI();
			}
			else
			{
				MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run3_3;
			}
		}
		MSoldierIcon comp = iGO.GetComponent<MSoldierIcon>();
		// A GameObject without an MSoldierIcon ends the click here, after the tutorial handling
		// above.
		if (comp == null) {
			return;
		}
		int i;
		switch (this.mListMode) {
		// Single-pick mode: the chosen index is kept in mSelected for the receiver to read.
		// DontRequireReceiver makes the call silent when no component on this GameObject has a
		// method named mFunctionName.
		case MSoldierListUI.eListMode.SoldierMenuToSoldierList_PowerMix:
			this.mSelected = comp.mIndex;
			this.gameObject.SendMessage(this.mFunctionName, iGO, SendMessageOptions.DontRequireReceiver);
			break;
		case MSoldierListUI.eListMode.SoldierToolToSoldierList:
			this.mSelected = comp.mIndex;
			this.gameObject.SendMessage(this.mFunctionName, iGO, SendMessageOptions.DontRequireReceiver);
			break;
		case MSoldierListUI.eListMode.SoldierInfoListToSoldierList:
			this.mSelected = comp.mIndex;
			this.gameObject.SendMessage(this.mFunctionName, iGO, SendMessageOptions.DontRequireReceiver);
			break;
		case MSoldierListUI.eListMode.PowerMixToSoldierList:
			this.mSelected = comp.mIndex;
			this.gameObject.SendMessage(this.mFunctionName, iGO, SendMessageOptions.DontRequireReceiver);
			break;
		case MSoldierListUI.eListMode.TeamBuildToSoldierList:
			this.mSelected = comp.mIndex;
			this.gameObject.SendMessage(this.mFunctionName, iGO, SendMessageOptions.DontRequireReceiver);
			break;
		case MSoldierListUI.eListMode.TeamBuildToSoldierListForLeader:
			this.mSelected = comp.mIndex;
			this.gameObject.SendMessage(this.mFunctionName, iGO, SendMessageOptions.DontRequireReceiver);
			break;
		case MSoldierListUI.eListMode.TeamBuildToSoldierListForTeam:
			// Tapping a picked icon deselects it. The badges of the remaining picks are then
			// renumbered so they stay 1..n with no gap. Example: picks [4, 9, 2] with badges 1, 2,
			// 3; tapping icon 9 leaves [4, 2] with badges 1, 2.
			if (comp.mDarken) {
				comp.SwitchDarken(false);
				comp.SwitchUseIcon(false);
				this.mSelectedList.Remove(comp.mIndex);
				for (i = 0; i < this.mSelectedList.Count; i++) {
					// mSelectedList holds icon mIndex values and they are used here as positions
					// in mSoldierIconArray.
					this.mSoldierIconArray[this.mSelectedList[i]].SwitchUseIcon(true, (i + 1).ToString());
				}
				UpdatePanel2Info_TeamBuild();
			} else if (this.mSelectedList.Count < 5) {
				comp.SwitchDarken(true);
				comp.SwitchUseIcon(true, (this.mSelectedList.Count + 1).ToString());
				this.mSelectedList.Add(comp.mIndex);
				UpdatePanel2Info_TeamBuild();
				// The fifth pick calls FinishFiveChangeTeam and returns, so UpdateCheckChangeTeam
				// below is skipped on that path.
				if (this.mSelectedList.Count == 5) {
					FinishFiveChangeTeam();
					return;
				}
			}
			UpdateCheckChangeTeam();
			break;
		case MSoldierListUI.eListMode.PVPTeamBuildToSoldierList:
			// In the New team state the tap is dropped, with no selection and no message, when
			// CheckPVPTeamSameIDForOneSelect returns true.
			if (TPVPTeamBuildManager.Self.mUI.mState == TPVPTeamBuildManager.TPVPTeamUIMode.New && CheckPVPTeamSameIDForOneSelect(comp.mIndex)) {
				return;
			}
			this.mSelected = comp.mIndex;
			this.gameObject.SendMessage(this.mFunctionName, iGO, SendMessageOptions.DontRequireReceiver);
			break;
		case MSoldierListUI.eListMode.PVPTeamBuildToSoldierListForLeader:
			if (TPVPTeamBuildManager.Self.mUI.mState == TPVPTeamBuildManager.TPVPTeamUIMode.New && CheckPVPTeamSameIDForOneSelect(comp.mIndex)) {
				return;
			}
			this.mSelected = comp.mIndex;
			this.gameObject.SendMessage(this.mFunctionName, iGO, SendMessageOptions.DontRequireReceiver);
			break;
		// PVP team picking: deselection works as in the team mode above. In the New state at most
		// 5 picks are allowed and each one must pass CheckPVPTeamSameIDForTeam; in any other state
		// at most 10 are allowed.
		case MSoldierListUI.eListMode.PVPTeamBuildToSoldierListForTeam:
			if (comp.mDarken) {
				comp.SwitchDarken(false);
				comp.SwitchUseIcon(false);
				this.mSelectedList.Remove(comp.mIndex);
				for (i = 0; i < this.mSelectedList.Count; i++) {
					this.mSoldierIconArray[this.mSelectedList[i]].SwitchUseIcon(true, (i + 1).ToString());
				}
					// Updates the second panel after a deselection.
					UpdatePanel2Info_PVPTeamForTeam();
			} else if (TPVPTeamBuildManager.Self.mUI.mState == TPVPTeamBuildManager.TPVPTeamUIMode.New) {
				if (this.mSelectedList.Count < 5) {
					// A pick refused by the same-ID check returns before UpdateCheckChangeTeam
					// runs.
					if (CheckPVPTeamSameIDForTeam(comp.mIndex)) {
						return;
					}
					comp.SwitchDarken(true);
					comp.SwitchUseIcon(true, (this.mSelectedList.Count + 1).ToString());
					this.mSelectedList.Add(comp.mIndex);
						// Updates the second panel after a pick in the New state.
						UpdatePanel2Info_PVPTeamForTeam();
					if (this.mSelectedList.Count == 5) {
						// Filling the 5-slot limit ends the click through FinishFiveChangeTeam,
						// like the 10-slot limit below.
						FinishFiveChangeTeam();
						return;
					}
				}
			} else if (this.mSelectedList.Count < 10) {
				comp.SwitchDarken(true);
				comp.SwitchUseIcon(true, (this.mSelectedList.Count + 1).ToString());
				this.mSelectedList.Add(comp.mIndex);
					// Updates the second panel after a pick outside the New state.
					UpdatePanel2Info_PVPTeamForTeam();
				// Outside the New state the finish call comes only at the tenth pick.
				if (this.mSelectedList.Count == 10) {
					FinishFiveChangeTeam();
					return;
				}
			}
			UpdateCheckChangeTeam();
			break;
		// Picks up to 5 sub icons with no finish callback. The panel is refreshed even when a tap
		// at the limit changed nothing.
		case MSoldierListUI.eListMode.PowerMixToSoldierList_ChooseSub:
			if (comp.mDarken) {
				comp.SwitchDarken(false);
				comp.SwitchUseIcon(false);
				this.mSelectedList.Remove(comp.mIndex);
				for (i = 0; i < this.mSelectedList.Count; i++) {
					this.mSoldierIconArray[this.mSelectedList[i]].SwitchUseIcon(true, (i + 1).ToString());
				}
			} else if (this.mSelectedList.Count < 5) {
				comp.SwitchDarken(true);
				comp.SwitchUseIcon(true, (this.mSelectedList.Count + 1).ToString());
				this.mSelectedList.Add(comp.mIndex);
			}
			UpdatePanel2Info_PowerMixChooseSub();
			break;
		case MSoldierListUI.eListMode.SoldierMenuToSoldierList_SellSoldier:
			if (comp.mDarken) {
				comp.SwitchDarken(false);
				comp.SwitchUseIcon(false);
				this.mSelectedList.Remove(comp.mIndex);
				for (i = 0; i < this.mSelectedList.Count; i++) {
					this.mSoldierIconArray[this.mSelectedList[i]].SwitchUseIcon(true, (i + 1).ToString());
				}
			} else if (this.mSelectedList.Count < C_SellMax) {
				comp.SwitchDarken(true);
				comp.SwitchUseIcon(true, (this.mSelectedList.Count + 1).ToString());
				this.mSelectedList.Add(comp.mIndex);
			}
			UpdatePanel2Info_SellSoldier();
			break;
		case MSoldierListUI.eListMode.LargeSellToSoldierListForSell:
			// Large-sell mode: the tap takes the icon out of the sell list rather than toggling
			// it. mNeedShow = false makes SortName deactivate the icon.
			comp.mNeedShow = false;
			this.mSelectedList.Remove(comp.mIndex);
			UpdatePanel2Info_LargeSellSoldier();
			SortName();
			// Both right buttons are hidden after SortName, because SortName calls SetRightBtn and
			// would otherwise leave the button showing.
			TMainUIManger.Self.mUI.mRightBtn.gameObject.SetActive(false);
			TMainUIManger.Self.mUI.mRightBtn2.gameObject.SetActive(false);
			break;
		case MSoldierListUI.eListMode.SoldierMenuToSoldierList_SoldierSoul:
			this.mSelected = comp.mIndex;
			this.gameObject.SendMessage(this.mFunctionName, iGO, SendMessageOptions.DontRequireReceiver);
			break;
		case MSoldierListUI.eListMode.SoldierSoulMixToSoldierList:
		{
			// The icon's mIndex is looked up twice: the tapped icon's mIndex gives a slot in
			// mSoldierIconArray, and that element's mIndex gives a slot in ItemAy.
			TSaveItem tItem = GManData.mPlayer.ItemAy[this.mSoldierIconArray[comp.mIndex].mIndex];
			TFileMonsterDataC data = TFileMonster.Self.mMonster.FindData(tItem.ID);
			// Only monsters whose SKD is 10 can be picked here. Any other value shows UI text 77
			// and leaves the selection unchanged.
			if (data.SKD != 10) {
				MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(77), string.Empty, null);
				return;
			}
			if (comp.mDarken) {
				comp.SwitchDarken(false);
				comp.SwitchUseIcon(false);
				this.mSelectedList.Remove(comp.mIndex);
				for (i = 0; i < this.mSelectedList.Count; i++) {
					this.mSoldierIconArray[this.mSelectedList[i]].SwitchUseIcon(true, (i + 1).ToString());
				}
			} else if (this.mSelectedList.Count < 5) {
				comp.SwitchDarken(true);
				comp.SwitchUseIcon(true, (this.mSelectedList.Count + 1).ToString());
				this.mSelectedList.Add(comp.mIndex);
			}
			UpdatePanel2Info_SoldierSoulMixChoose();
			break;
		}
		}
	}

	/// <summary>
	/// A tap on the extend icon, in five of the list modes only, opens a confirm box.
	/// SLatticeNeedDimand() is formatted into UI text 200122, and BuyLattice is passed as the box's
	/// TOnEvent.
	/// </summary>
	public void OnExtendIconClick(GameObject iGO) {
		switch (this.mListMode) {
		case MSoldierListUI.eListMode.SoldierMenuToSoldierList_PowerMix:
		case MSoldierListUI.eListMode.SoldierToolToSoldierList:
		case MSoldierListUI.eListMode.SoldierInfoListToSoldierList:
		case MSoldierListUI.eListMode.PowerMixToSoldierList:
		case MSoldierListUI.eListMode.SoldierMenuToSoldierList_SoldierSoul:
			MInfoBox.Self.ShowBox(string.Format(TUITextManager.Self.GetUIText(200122), GManData.SLatticeNeedDimand()), string.Empty, TUITextManager.Self.GetUIText(100001), new TOnEvent(BuyLattice));
			break;
		}
	}

	public void BuyLattice()
	{
		// Sends the store purchase with type 3 and the same SLatticeNeedDimand() amount that the
		// confirm box showed, converted to double.
		GMsgStore.Send_StoreBuy_Msg(3, Convert.ToDouble(GManData.SLatticeNeedDimand()));
	}

	/// <summary>
	/// Forwards a tap on the empty icon to the method named in mEmptyFunctionName, in four modes
	/// only. PowerMixToSoldierList is handled by OnExtendIconClick but not here.
	/// </summary>
	public void OnEmptyIconClick(GameObject iGO)
	{
		switch (this.mListMode)
		{
		case MSoldierListUI.eListMode.SoldierMenuToSoldierList_PowerMix:
		case MSoldierListUI.eListMode.SoldierToolToSoldierList:
		case MSoldierListUI.eListMode.SoldierInfoListToSoldierList:
		case MSoldierListUI.eListMode.SoldierMenuToSoldierList_SoldierSoul:
			this.gameObject.SendMessage(this.mEmptyFunctionName, iGO, SendMessageOptions.DontRequireReceiver);
			break;
		}
	}

	/// <summary>
	/// Rebuilds the visible list: sets which icons are active, settles the sort mode, labels the
	/// right button with that mode, and renames the icons by that mode.
	/// </summary>
	private void SortName()
	{
		// Null slots in mSoldierIconArray are skipped here and in every SortNameBy* loop.
		for (int i = 0; i < this.mSoldierIconArray.Length; i++)
		{
			if (this.mSoldierIconArray[i] != null)
			{
				if (this.mSoldierIconArray[i].mNeedShow)
				{
					this.mSoldierIconArray[i].gameObject.SetActive(true);
				}
				else
				{
					this.mSoldierIconArray[i].gameObject.SetActive(false);
				}
			}
		}
		// SortForPowerMix and SortForOpenSoul are kept only in the PowerMix choose-sub and
		// soul-mix list modes; in any other mode the sort falls back to mLastSortMode.
		if (this.mListMode != MSoldierListUI.eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != MSoldierListUI.eListMode.SoldierSoulMixToSoldierList && (this.mSortMode == MSoldierListUI.eListSortMode.SortForPowerMix || this.mSortMode == MSoldierListUI.eListSortMode.SortForOpenSoul))
		{
			this.mSortMode = this.mLastSortMode;
		}
		// SortBySerial is kept only in the sell list mode; elsewhere the sort falls back to
		// mLastSortMode.
		if (this.mListMode != MSoldierListUI.eListMode.SoldierMenuToSoldierList_SellSoldier && this.mSortMode == MSoldierListUI.eListSortMode.SortBySerial)
		{
			this.mSortMode = this.mLastSortMode;
		}
		// Each case labels the right button with its own UI text and routes it to FilterBtnEvent,
		// then renames the icons. A mode with no case here leaves both the button and the names
		// unchanged.
		switch (this.mSortMode)
		{
		case MSoldierListUI.eListSortMode.SortByType:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(201058));
			SortNameByType();
			break;
		case MSoldierListUI.eListSortMode.SortByID:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10173));
			SortNameByID();
			break;
		case MSoldierListUI.eListSortMode.SortBySerial:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10174));
			SortNameBySerial();
			break;
		case MSoldierListUI.eListSortMode.SortByElement:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10175));
			SortNameByElement();
			break;
		case MSoldierListUI.eListSortMode.SortByGroup:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10176));
			SortNameByGroup();
			break;
		case MSoldierListUI.eListSortMode.SortByHP:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10033));
			SortNameByHP();
			break;
		case MSoldierListUI.eListSortMode.SortByAtk:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10034));
			SortNameByATK();
			break;
		case MSoldierListUI.eListSortMode.SortByRHP:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10035));
			SortNameByRHP();
			break;
		case MSoldierListUI.eListSortMode.SortBySenTouRyoku:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10224));
			SortNameBySenTouRyoku();
			break;
		case MSoldierListUI.eListSortMode.SortForSoldierList:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200482));
			SortNameForSoldierList();
			break;
		case MSoldierListUI.eListSortMode.SortForPowerMix:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200482));
			SortNameForPowerMix();
			break;
		case MSoldierListUI.eListSortMode.SortForOpenSoul:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200482));
			SortNameForOpenSoul();
			break;
		case MSoldierListUI.eListSortMode.SortByWake:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200690));
			SortNameByWake();
			break;
		case MSoldierListUI.eListSortMode.SortMoney:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(36));
			SortNameByMoney();
			break;
		case MSoldierListUI.eListSortMode.SortParts:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(37));
			SortNameByParts();
			break;
		case MSoldierListUI.eListSortMode.SortExp:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(38));
			SortNameByExp();
			break;
		case MSoldierListUI.eListSortMode.Lock:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(40));
			SortNameByLock();
			break;
		case MSoldierListUI.eListSortMode.Dominance:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(41));
			SortNameByDominance();
			break;
		case MSoldierListUI.eListSortMode.SortByAwakeSkill:
			TMainUIManger.Self.mUI.SetRightBtn(this.gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(201096));
			SortNameByAwakeSkill();
			break;
		}
	}

	/// <summary>
	/// Name fields in order: a used flag (0001 used, 0002 not), ReSortType in three digits, item ID
	/// in four, mSerial2 in three, mSerial in ten and mSerial3 in three. Example: a used icon with
	/// ReSortType 5, ID 123 and serials 7/42/1 becomes 0001_005_0123_007_0000000042_001_Soldier.
	/// </summary>
	private void SortNameByType()
	{
		for (int i = 0; i < this.mSoldierIconArray.Length; i++)
		{
			if (this.mSoldierIconArray[i] != null)
			{
				// Padding every number to a fixed width makes a string comparison of two names
				// match the numeric order of their fields, read left to right.
				string text = string.Empty;
				if (this.mSoldierIconArray[i].mUsed)
				{
					text = string.Format("{0:0000}", 1);
				}
				else
				{
					text = string.Format("{0:0000}", 2);
				}
				TFileMonsterDataC data = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].ID);
				this.mSoldierIconArray[i].gameObject.name = string.Concat(new string[]
				{
					text,
					"_",
					string.Format("{0:000}", this.ReSortType(data)),
					"_",
					string.Format("{0:0000}", GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].ID),
					"_",
					string.Format("{0:000}", this.mSoldierIconArray[i].mSerial2),
					"_",
					string.Format("{0:0000000000}", this.mSoldierIconArray[i].mSerial),
					"_",
					string.Format("{0:000}", this.mSoldierIconArray[i].mSerial3),
					"_Soldier"
				});
				// Shows the level from the save item's Lv and EMK.
				this.mSoldierIconArray[i].ShowLV(GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].Lv, GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].EMK);
			}
		}
		if (this.mSoldierIconEmpty != null)
		{
			// The 0000 prefix puts the empty icon ahead of every soldier, since soldiers start
			// with 0001 or 0002. The 0003 prefix puts the extend icon after all of them.
			this.mSoldierIconEmpty.gameObject.name = "0000_0000_0000000000_Soldier";
		}
		if (this.mSoldierIconExtend != null)
		{
			this.mSoldierIconExtend.gameObject.name = "0003_0000_0000000000_Soldier";
		}
		this.mGridPanel.Reposition();
	}

	private void SortNameByID()
	{
		// The flag is read once, before the loop, and then applies to every icon.
		bool sH03SpecialData = GMark.Is(GManData.mPlayer.GameMark, GMark.Value.SH03SpecialData);
		for (int i = 0; i < this.mSoldierIconArray.Length; i++)
		{
			if (this.mSoldierIconArray[i] != null)
			{
				string text = string.Empty;
				if (this.mSoldierIconArray[i].mUsed)
				{
					text = string.Format("{0:0000}", 1);
				}
				else
				{
					text = string.Format("{0:0000}", 2);
				}
				// When the flag is set, every icon uses its real item ID in the ID field.
				if (sH03SpecialData)
				{
					this.mSoldierIconArray[i].gameObject.name = string.Concat(new string[]
					{
						text,
						"_",
						string.Format("{0:0000}", GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].ID),
						"_",
						string.Format("{0:000}", this.mSoldierIconArray[i].mSerial2),
						"_",
						string.Format("{0:0000000000}", this.mSoldierIconArray[i].mSerial),
						"_",
						string.Format("{0:000}", this.mSoldierIconArray[i].mSerial3),
						"_Soldier"
					});
				}
				else if (GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].ID == 10028)
				{
					// When the flag is not set, item ID 10028 writes 0000 in the ID field. Within
					// its used/unused group that places it before any other ID.
					this.mSoldierIconArray[i].gameObject.name = string.Concat(new string[]
					{
						text,
						"_",
						string.Format("{0:0000}", 0),
						"_",
						string.Format("{0:000}", this.mSoldierIconArray[i].mSerial2),
						"_",
						string.Format("{0:0000000000}", this.mSoldierIconArray[i].mSerial),
						"_",
						string.Format("{0:000}", this.mSoldierIconArray[i].mSerial3),
						"_Soldier"
					});
				}
				else
				{
					this.mSoldierIconArray[i].gameObject.name = string.Concat(new string[]
					{
						text,
						"_",
						string.Format("{0:0000}", GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].ID),
						"_",
						string.Format("{0:000}", this.mSoldierIconArray[i].mSerial2),
						"_",
						string.Format("{0:0000000000}", this.mSoldierIconArray[i].mSerial),
						"_",
						string.Format("{0:000}", this.mSoldierIconArray[i].mSerial3),
						"_Soldier"
					});
				}
				this.mSoldierIconArray[i].ShowLV(GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].Lv, GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].EMK);
			}
		}
		if (this.mSoldierIconEmpty != null)
		{
			this.mSoldierIconEmpty.gameObject.name = "0000_0000_0000000000_Soldier";
		}
		if (this.mSoldierIconExtend != null)
		{
			this.mSoldierIconExtend.gameObject.name = "0003_0000_0000000000_Soldier";
		}
		this.mGridPanel.Reposition();
	}

	/// <summary>
	/// Reverses the order by subtracting each serial from its maximum: 255 for the three-digit
	/// fields and 4294967295 for the ten-digit one. Example: mSerial 20 gives 4294967275 and
	/// mSerial 10 gives 4294967285, so serial 20 comes first.
	/// </summary>
	private void SortNameBySerial()
	{
		for (int i = 0; i < this.mSoldierIconArray.Length; i++)
		{
			if (this.mSoldierIconArray[i] != null)
			{
				string text = string.Empty;
				if (this.mSoldierIconArray[i].mUsed)
				{
					text = string.Format("{0:0000}", 1);
				}
				else
				{
					text = string.Format("{0:0000}", 2);
				}

					// This key has no type or ID field, only the used flag and the three reversed
					// serials.
					this.mSoldierIconArray[i].gameObject.name = string.Concat(new string[]
					{
						text,
						"_",
						string.Format("{0:000}", 255 - (int)this.mSoldierIconArray[i].mSerial2),
						"_",
						string.Format("{0:0000000000}", 4294967295UL - this.mSoldierIconArray[i].mSerial),
						"_",
						string.Format("{0:000}", 255 - (int)this.mSoldierIconArray[i].mSerial3),
						"_Soldier"
					});
				this.mSoldierIconArray[i].ShowLV(GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].Lv, GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].EMK);
			}
		}
		if (this.mSoldierIconEmpty != null)
		{
			// The empty and extend names use the same shorter field layout as the soldier keys in
			// this mode.
			this.mSoldierIconEmpty.gameObject.name = "0000_0000000000_Soldier";
		}
		if (this.mSoldierIconExtend != null)
		{
			this.mSoldierIconExtend.gameObject.name = "0003_0000000000_Soldier";
		}
		this.mGridPanel.Reposition();
	}

	/// <summary>
	/// The key puts element (EME) after the used flag, then the monster ID and the serials.
	/// </summary>
	private void SortNameByElement()
	{
		for (int i = 0; i < this.mSoldierIconArray.Length; i++)
		{
			if (this.mSoldierIconArray[i] != null)
			{
				string text = string.Empty;
				if (this.mSoldierIconArray[i].mUsed)
				{
					text = string.Format("{0:0000}", 1);
				}
				else
				{
					text = string.Format("{0:0000}", 2);
				}
				TFileMonsterDataC data = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].ID);
				this.mSoldierIconArray[i].gameObject.name = string.Concat(new string[]
				{
					text,
					"_",
					string.Format("{0:0000}", data.EME),
					"_",
					string.Format("{0:0000}", data.ID),
					"_",
					string.Format("{0:000}", this.mSoldierIconArray[i].mSerial2),
					"_",
					string.Format("{0:0000000000}", this.mSoldierIconArray[i].mSerial),
					"_",
					string.Format("{0:000}", this.mSoldierIconArray[i].mSerial3),
					"_Soldier"
				});
				this.mSoldierIconArray[i].ShowLV(GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].Lv, GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].EMK);
			}
		}
		if (this.mSoldierIconEmpty != null)
		{
			this.mSoldierIconEmpty.gameObject.name = "0000_0000_0000_0000000000_Soldier";
		}
		if (this.mSoldierIconExtend != null)
		{
			this.mSoldierIconExtend.gameObject.name = "0003_0000_0000_0000000000_Soldier";
		}
		this.mGridPanel.Reposition();
	}

	/// <summary>
	/// Same key layout as the element sort, with GRP in place of EME. Each icon shows its group
	/// instead of its level.
	/// </summary>
	private void SortNameByGroup()
	{
		for (int i = 0; i < this.mSoldierIconArray.Length; i++)
		{
			if (this.mSoldierIconArray[i] != null)
			{
				string text = string.Empty;
				if (this.mSoldierIconArray[i].mUsed)
				{
					text = string.Format("{0:0000}", 1);
				}
				else
				{
					text = string.Format("{0:0000}", 2);
				}
				TFileMonsterDataC data = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].ID);
				this.mSoldierIconArray[i].gameObject.name = string.Concat(new string[]
				{
					text,
					"_",
					string.Format("{0:0000}", data.GRP),
					"_",
					string.Format("{0:0000}", data.ID),
					"_",
					string.Format("{0:000}", this.mSoldierIconArray[i].mSerial2),
					"_",
					string.Format("{0:0000000000}", this.mSoldierIconArray[i].mSerial),
					"_",
					string.Format("{0:000}", this.mSoldierIconArray[i].mSerial3),
					"_Soldier"
				});
				this.mSoldierIconArray[i].ShowGroup(data.GRP);
			}
		}
		if (this.mSoldierIconEmpty != null)
		{
			this.mSoldierIconEmpty.gameObject.name = "0000_0000_0000_0000000000_Soldier";
		}
		if (this.mSoldierIconExtend != null)
		{
			this.mSoldierIconExtend.gameObject.name = "0003_0000_0000_0000000000_Soldier";
		}
		this.mGridPanel.Reposition();
	}

	/// <summary>
	/// HP comes from Puzzle.CalcStats fed the monster's HP, MHP, HPM and MLV with the item's Lv,
	/// Mark and HpBonus; the final argument is 0 here and 1 in the attack sort.
	/// </summary>
	private void SortNameByHP()
	{
		for (int i = 0; i < this.mSoldierIconArray.Length; i++)
		{
			if (this.mSoldierIconArray[i] != null)
			{
				string text = string.Empty;
				int num = 0;
				if (this.mSoldierIconArray[i].mUsed)
				{
					text = string.Format("{0:0000}", 1);
				}
				else
				{
					text = string.Format("{0:0000}", 2);
				}
				TSaveItem tSaveItem = GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex];
				TFileMonsterDataC data = TFileMonster.Self.mMonster.FindData(tSaveItem.ID);
				num = Puzzle.CalcStats(Convert.ToInt32(data.HP), Convert.ToInt32(data.MHP), Convert.ToInt32(data.HPM), Convert.ToInt32(tSaveItem.Lv), Convert.ToInt32(data.MLV), tSaveItem.Mark, tSaveItem.HpBonus, 0);
				// Equipment slot 1 holds a 1-based index into EItemAy, with 0 meaning empty. The
				// equipped item's AValue is added to the HP.
				if (tSaveItem.EquipAy[1] != 0)
				{
					TFileEquipDataC data2 = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[tSaveItem.EquipAy[1] - 1].ID);
					num += data2.AValue;
				}
				// 100000 - num makes higher HP sort first. Example: HP 1500 gives 098500 and HP
				// 900 gives 099100.
				this.mSoldierIconArray[i].gameObject.name = string.Concat(new string[]
				{
					text,
					"_",
					string.Format("{0:000000}", 100000 - num),
					"_",
					string.Format("{0:0000}", data.ID),
					"_",
					string.Format("{0:000}", this.mSoldierIconArray[i].mSerial2),
					"_",
					string.Format("{0:0000000000}", this.mSoldierIconArray[i].mSerial),
					"_",
					string.Format("{0:000}", this.mSoldierIconArray[i].mSerial3),
					"_Soldier"
				});
				this.mSoldierIconArray[i].ShowHP(num);
			}
		}
		if (this.mSoldierIconEmpty != null)
		{
			// The 100000 field equals the key of a soldier with 0 HP, but the 0000 and 0003
			// prefixes already place these two icons before or after all soldiers.
			this.mSoldierIconEmpty.gameObject.name = "0000_100000_0000_0000000000_Soldier";
		}
		if (this.mSoldierIconExtend != null)
		{
			this.mSoldierIconExtend.gameObject.name = "0003_100000_0000_0000000000_Soldier";
		}
		this.mGridPanel.Reposition();
	}

	/// <summary>
	/// Mirrors the HP sort with ATB, MAT, ATM and AtkBonus, a final CalcStats argument of 1,
	/// equipment slot 0, and ShowATK for the display.
	/// </summary>
	private void SortNameByATK()
	{
		for (int i = 0; i < this.mSoldierIconArray.Length; i++)
		{
			if (this.mSoldierIconArray[i] != null)
			{
				string text = string.Empty;
				int num = 0;
				if (this.mSoldierIconArray[i].mUsed)
				{
					text = string.Format("{0:0000}", 1);
				}
				else
				{
					text = string.Format("{0:0000}", 2);
				}
				TSaveItem tSaveItem = GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex];
				TFileMonsterDataC data = TFileMonster.Self.mMonster.FindData(tSaveItem.ID);
				num = Puzzle.CalcStats(Convert.ToInt32(data.ATB), Convert.ToInt32(data.MAT), Convert.ToInt32(data.ATM), Convert.ToInt32(tSaveItem.Lv), Convert.ToInt32(data.MLV), tSaveItem.Mark, tSaveItem.AtkBonus, 1);
				if (tSaveItem.EquipAy[0] != 0)
				{
					TFileEquipDataC data2 = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[tSaveItem.EquipAy[0] - 1].ID);
					num += data2.AValue;
				}
				// 100000 - num makes higher attack sort first.
				this.mSoldierIconArray[i].gameObject.name = string.Concat(new string[]
				{
					text,
					"_",
					string.Format("{0:000000}", 100000 - num),
					"_",
					string.Format("{0:0000}", data.ID),
					"_",
					string.Format("{0:000}", this.mSoldierIconArray[i].mSerial2),
					"_",
					string.Format("{0:0000000000}", this.mSoldierIconArray[i].mSerial),
					"_",
					string.Format("{0:000}", this.mSoldierIconArray[i].mSerial3),
					"_Soldier"
				});
				this.mSoldierIconArray[i].ShowATK(num);
			}
		}
		if (this.mSoldierIconEmpty != null)
		{
			this.mSoldierIconEmpty.gameObject.name = "0000_100000_0000_0000000000_Soldier";
		}
		if (this.mSoldierIconExtend != null)
		{
			this.mSoldierIconExtend.gameObject.name = "0003_100000_0000_0000000000_Soldier";
		}
		this.mGridPanel.Reposition();
	}
}
