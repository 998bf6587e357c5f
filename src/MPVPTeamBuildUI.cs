using UnityEngine;
using System.Collections;

/// <summary>
/// PvP team screen. Tabs "Tab_1".."Tab_3" show the three PvP teams (five soldiers, no soldier kind
/// twice, within the leadership), "Tab_4" the deck team of the castle battles (ten soldiers, within
/// one and a half times the leadership). Slots "Soldier_1".."Soldier_10" open the soldier list for
/// that slot, the right title button for the whole team; "ClearBtn" empties all but the leader.
/// PvP team changes are sent when the screen is left (ChangeTeamFinish), deck team changes at once.
/// Opened from the castle's friend choice, "StartWarBtn" and "StartAutoWarBtn" enter the castle
/// battle with the team shown.
/// </summary>
public class MPVPTeamBuildUI : MBaseUI
{
	const int cPVPTeamCount = 3;
	const int cDBTeamSize = 10;

	/// <summary>
	/// Which team is shown: one of the PvP teams or the deck team.
	/// </summary>
	public ePVPTeam mState = ePVPTeam.PVPTeam;
	/// <summary>
	/// The PvP team shown (0 to 2).
	/// </summary>
	public int mNowShowTeamIdx;
	/// <summary>
	/// The PvP teams as edited; slots hold soldier index + 1, 0 is empty.
	/// </summary>
	public TTeamDataType2[] mTempPVPTeamAy;
	/// <summary>
	/// Cleared when soldiers change elsewhere, so the pictures are rebuilt.
	/// </summary>
	public bool mIsBuild;
	/// <summary>
	/// Soldier picked on the soldier list for the chosen slot, -1 to empty it.
	/// </summary>
	public int mItemIdx = -1;
	public UIButtonMessage mStartAutoWarBtn;

	ushort[] mTempDBTeam;
	GameObject[] mSoldierPicAy;
	TextMesh mCostNum;
	TextMesh mPowerNum;
	UIButtonMessage mStartWarBtn;
	int mSelectIdx;
	bool mFromFriendSelect;

	public void Init()
	{
		mSoldierPicAy = new GameObject[cDBTeamSize];
		for (int i = 0; i < cDBTeamSize; i++)
		{
			mSoldierPicAy[i] = this.FindChild("Soldier_" + (i + 1)).gameObject;
			BoxCollider aBox = mSoldierPicAy[i].AddComponent<BoxCollider>();
			aBox.size = new Vector3(110f, 110f, 1f);
			UIButtonMessage aBtn = mSoldierPicAy[i].AddComponent<UIButtonMessage>();
			aBtn.trigger = UIButtonMessage.Trigger.OnClick;
			aBtn.target = gameObject;
			aBtn.functionName = "ChoiceMonster";
			mSoldierPicAy[i].AddComponent<MItem>().mIdx = i;
		}
		for (int i = 0; i <= cPVPTeamCount; i++)
		{
			UIButtonMessage aTab = SetButton("Tab_" + (i + 1), "ChangeTeamEvent",
				i < cPVPTeamCount ? TUITextManager.Self.GetUIText(200216) + (i + 1) : TUITextManager.Self.GetUIText(200217));
			aTab.AddComponent<MItem>().mIdx = i;
		}
		SetButton("ClearBtn", "ClearBtnEvent", TUITextManager.Self.GetUIText(10019));
		mStartWarBtn = SetButton("StartWarBtn", "StartWarEvent", TUITextManager.Self.GetUIText(100001));
		mStartAutoWarBtn = SetButton("StartAutoWarBtn", "StartAutoWarEvent", string.Empty);

		TextMesh aWord = this.GetComponent<TextMesh>("Word_Cost");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = (TUITextManager.Self.GetUIText(200220) + ":").ToHtmlColor("#FFFF99");
		aWord = this.GetComponent<TextMesh>("Word_Power");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = (TUITextManager.Self.GetUIText(200228) + ":").ToHtmlColor("#99CC33");
		mCostNum = this.GetComponent<TextMesh>("Word_Cost_Num");
		TDynamicTextManager.Self.AddFont(mCostNum);
		mPowerNum = this.GetComponent<TextMesh>("Word_Power_Num");
		TDynamicTextManager.Self.AddFont(mPowerNum);

		mTempPVPTeamAy = new TTeamDataType2[cPVPTeamCount];
		ResetPVPTeamData();
		ResetDBTeamData();
		mNowShowTeamIdx = GManData.mPlayer.PvPTeamIDX < cPVPTeamCount ? GManData.mPlayer.PvPTeamIDX : 0;
		mIsBuild = false;
		mStartWarBtn.gameObject.SetActive(false);
		mStartAutoWarBtn.gameObject.SetActive(false);
	}

	UIButtonMessage SetButton(string iPath, string iFunctionName, string iText)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
		if (iText != string.Empty)
		{
			TextMesh aWord = this.GetComponent<TextMesh>(iPath + "/Word");
			TDynamicTextManager.Self.AddFont(aWord);
			aWord.text = iText;
		}
		return aBtn;
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	#region team data
	static ushort[] GetPlayerPVPTeam(int iIdx)
	{
		switch (iIdx)
		{
			case 1: return GManData.mPlayer.PvPTeam2;
			case 2: return GManData.mPlayer.PvPTeam3;
			default: return GManData.mPlayer.PvPTeam;
		}
	}

	/// <summary>
	/// The team shown, as edited.
	/// </summary>
	ushort[] GetShowTeam()
	{
		return mState == ePVPTeam.DBattleTeam ? mTempDBTeam : mTempPVPTeamAy[mNowShowTeamIdx].DataAy;
	}

	/// <summary>
	/// Drops the PvP team edits (the server refused them).
	/// </summary>
	public void ResetPVPTeamData()
	{
		for (int i = 0; i < cPVPTeamCount; i++)
		{
			mTempPVPTeamAy[i] = new TTeamDataType2((ushort[])GetPlayerPVPTeam(i).Clone());
		}
		RefreshIfShown();
	}

	/// <summary>
	/// Drops the deck team edits (the server refused them).
	/// </summary>
	public void ResetDBTeamData()
	{
		mTempDBTeam = (ushort[])GManData.mPlayer.DBattleTeam.Clone();
		RefreshIfShown();
	}

	/// <summary>
	/// The server stored PvP team iIdx: the edit becomes the player's team.
	/// </summary>
	public void ChangePVPTeamData(int iIdx)
	{
		ushort[] aTeam = GetPlayerPVPTeam(iIdx);
		ushort[] aTemp = mTempPVPTeamAy[iIdx].DataAy;
		for (int i = 0; i < aTeam.Length && i < aTemp.Length; i++)
		{
			aTeam[i] = aTemp[i];
		}
	}

	/// <summary>
	/// The server stored the deck team.
	/// </summary>
	public void ChangeDBTeamData()
	{
		for (int i = 0; i < GManData.mPlayer.DBattleTeam.Length && i < mTempDBTeam.Length; i++)
		{
			GManData.mPlayer.DBattleTeam[i] = mTempDBTeam[i];
		}
	}

	/// <summary>
	/// The server switched the PvP team in use to the one shown.
	/// </summary>
	public void ChangePVPTeamShowIdxData()
	{
		GManData.mPlayer.PvPTeamIDX = (byte)mNowShowTeamIdx;
	}

	/// <summary>
	/// The soldier list picked a whole team (soldier indexes, leader first).
	/// </summary>
	public void ChangeTeamData(int[] iIdxAy)
	{
		ushort[] aTeam = GetShowTeam();
		for (int i = 0; i < aTeam.Length; i++)
		{
			aTeam[i] = i < iIdxAy.Length ? (ushort)(iIdxAy[i] + 1) : (ushort)0;
		}
		OnDBTeamEdited();
	}

	/// <summary>
	/// True while the shown team has no leader, which may not be left like that.
	/// </summary>
	public bool CheckSoldierID()
	{
		if (!gameObject.activeSelf)
		{
			return false;
		}
		return GetShowTeam()[0] == 0;
	}

	/// <summary>
	/// Sends the PvP teams that were edited and the choice of the PvP team in use.
	/// </summary>
	public void ChangeTeamFinish()
	{
		// Kinds the server files the three PvP teams under.
		byte[] aKindAy = new byte[] { 5, 7, 8 };
		for (int i = 0; i < cPVPTeamCount; i++)
		{
			ushort[] aTeam = GetPlayerPVPTeam(i);
			ushort[] aTemp = mTempPVPTeamAy[i].DataAy;
			for (int j = 0; j < aTemp.Length && j < aTeam.Length; j++)
			{
				if (aTemp[j] != aTeam[j])
				{
					GMsgSoliderItem.Send_PVPTeamBuild_Msg(aKindAy[i], aTemp);
					break;
				}
			}
		}
		if (mState == ePVPTeam.PVPTeam && mNowShowTeamIdx != GManData.mPlayer.PvPTeamIDX)
		{
			GMsgSoliderItem.Send_ChangePVPTeam_Msg((byte)mNowShowTeamIdx);
		}
	}

	/// <summary>
	/// The deck team is stored as soon as it changes.
	/// </summary>
	void OnDBTeamEdited()
	{
		if (mState != ePVPTeam.DBattleTeam)
		{
			return;
		}
		for (int i = 0; i < mTempDBTeam.Length; i++)
		{
			if (mTempDBTeam[i] != GManData.mPlayer.DBattleTeam[i])
			{
				GMsgSoliderItem.Send_PVPTeamBuild_Msg(6, mTempDBTeam);
				return;
			}
		}
	}
	#endregion

	#region flow
	/// <summary>
	/// Opened from the soldier menu: the PvP team in use is shown.
	/// </summary>
	public void SoldierMenuToPVPTeamBuild()
	{
		mFromFriendSelect = false;
		mState = ePVPTeam.PVPTeam;
		mNowShowTeamIdx = GManData.mPlayer.PvPTeamIDX < cPVPTeamCount ? GManData.mPlayer.PvPTeamIDX : 0;
		ShowTeamUI();
	}

	/// <summary>
	/// Opened from the castle's friend choice: fighting a friend uses the PvP team in use, the
	/// castle battle the deck team.
	/// </summary>
	public void FriendSelectToPVPTeamBuild()
	{
		mFromFriendSelect = true;
		if (MFriendSelect.sFriendSelectedIdx >= 0)
		{
			mState = ePVPTeam.PVPTeam;
			mNowShowTeamIdx = GManData.mPlayer.PvPTeamIDX < cPVPTeamCount ? GManData.mPlayer.PvPTeamIDX : 0;
		}
		else
		{
			mState = ePVPTeam.DBattleTeam;
		}
		ShowTeamUI();
	}

	/// <summary>
	/// Back from the soldier list with one soldier picked for the chosen slot.
	/// </summary>
	void ChangeToMonster()
	{
		ushort[] aTeam = GetShowTeam();
		if (mItemIdx < 0)
		{
			// The leader cannot be taken out.
			if (mSelectIdx != 0)
			{
				aTeam[mSelectIdx] = 0;
			}
		}
		else
		{
			ushort aData = (ushort)(mItemIdx + 1);
			bool aHave = false;
			for (int i = 0; i < aTeam.Length; i++)
			{
				if (aTeam[i] == aData)
				{
					aHave = true;
				}
			}
			if (!aHave)
			{
				aTeam[mSelectIdx] = aData;
			}
		}
		OnDBTeamEdited();
		ShowTeamUI();
	}

	/// <summary>
	/// Back from the soldier list (team picked, or nothing changed).
	/// </summary>
	void SoldierListToPVPTeamBuild()
	{
		ShowTeamUI();
	}

	void ShowTeamUI()
	{
		TMainUIManger.Self.mUI.mNowUI = this;
		gameObject.SetActive(true);
		Show();
		MGameSys.DoStartCoroutine(SetTeamContent());
		string aTitle = mState == ePVPTeam.DBattleTeam ? TUITextManager.Self.GetUIText(200217)
			: TUITextManager.Self.GetUIText(200216) + (mNowShowTeamIdx + 1);
		TMainUIManger.Self.BackBtn("PVPTeamBuildBack", gameObject, aTitle, "ChoiceTeamMonster", gameObject, TUITextManager.Self.GetUIText(200215), 0);

		bool aSiege = mFromFriendSelect && MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE;
		mStartWarBtn.gameObject.SetActive(aSiege);
		mStartAutoWarBtn.gameObject.SetActive(aSiege);
	}

	void PVPTeamBuildBack()
	{
		if (CheckSoldierID())
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200128), string.Empty, null);
			return;
		}
		ChangeTeamFinish();
		UnShow();
		if (mFromFriendSelect)
		{
			TFriendSelectManager.Self.mUI.gameObject.SetActive(true);
			TMainUIManger.Self.mUI.RetrunBack(TFriendSelectManager.Self.mUI.gameObject, "LobbyToFriendSelect");
		}
		else
		{
			TSoldierMenuManager.Self.mObj.SetActive(true);
			TMainUIManger.Self.mUI.RetrunBack(TSoldierMenuManager.Self.mObj, "SoldierListToSoldierMenu");
		}
	}

	void ChangeTeamEvent(GameObject iObj)
	{
		if (mFromFriendSelect)
		{
			return;
		}
		int aIdx = iObj.GetComponent<MItem>().mIdx;
		if (aIdx < cPVPTeamCount)
		{
			mState = ePVPTeam.PVPTeam;
			mNowShowTeamIdx = aIdx;
		}
		else
		{
			mState = ePVPTeam.DBattleTeam;
		}
		ShowTeamUI();
	}

	/// <summary>
	/// Opens the soldier list for one slot; slot 0 is the leader.
	/// </summary>
	void ChoiceMonster(GameObject iObj)
	{
		mSelectIdx = iObj.GetComponent<MItem>().mIdx;
		ushort[] aTeam = GetShowTeam();
		if (mSelectIdx >= aTeam.Length)
		{
			return;
		}
		int aOffset = 0;
		if (aTeam[mSelectIdx] != 0)
		{
			aOffset = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[aTeam[mSelectIdx] - 1].ID).GVR;
		}
		mItemIdx = -1;
		TSoldierListManager.Self.mUI.gameObject.SetActive(true);
		UnShow();
		TSoldierListManager.Self.mUI.SetCos(GetLimitCost() - GetTeamCost(aTeam) + aOffset);
		TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mUI.gameObject,
			mSelectIdx == 0 ? "PVPTeamBuildToSoldierListForLeader" : "PVPTeamBuildToSoldierList");
	}

	/// <summary>
	/// Opens the soldier list to pick the whole team.
	/// </summary>
	void ChoiceTeamMonster()
	{
		TSoldierListManager.Self.mUI.gameObject.SetActive(true);
		UnShow();
		TSoldierListManager.Self.mUI.SetCos(GetLimitCost());
		TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mUI.gameObject, "PVPTeamBuildToSoldierListForTeam");
	}

	void ClearBtnEvent()
	{
		ushort[] aTeam = GetShowTeam();
		for (int i = 1; i < aTeam.Length; i++)
		{
			aTeam[i] = 0;
		}
		OnDBTeamEdited();
		MGameSys.DoStartCoroutine(SetTeamContent());
	}

	/// <summary>
	/// Auto castle battle: the battle plays itself.
	/// </summary>
	public void StartAutoWarEvent()
	{
		PuzzleConst.SiegePvEAuto = true;
		StartWarEvent();
	}

	/// <summary>
	/// Enters the castle battle at the player's castle stage with the team shown.
	/// </summary>
	void StartWarEvent()
	{
		if (GetShowTeam()[0] == 0)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200128), string.Empty, null);
			return;
		}
		ChangeTeamFinish();
		UnShow();
		TMainUIManger.Self.mUI.RetrunBack(null, string.Empty);
		SendIntoSiegeWar();
	}

	/// <summary>
	/// War IntoSiegeWar request: int castle stage (NPID); int friend ManID (0 without a friend).
	/// The reply is GMsgWar.Rec_IntoSiegeWar_Msg.
	/// </summary>
	static void SendIntoSiegeWar()
	{
		uint aFriend = 0;
		if (MFriendSelect.sFriendSelectedIdx >= 0 && MFriendSelect.sFriendSelectedIdx < MFriendSelect.sPVPShowData.Count)
		{
			aFriend = MFriendSelect.sPVPShowData[MFriendSelect.sFriendSelectedIdx].Friend.ManID;
		}
		TConnectManager.Self.Open(true);
		GSocket.Clear();
		TPacket.PushInt((int)GManData.mPlayer.NPID);
		TPacket.PushInt((int)aFriend);
		GSocket.SendMsg((byte)eServerMain.War, (byte)eMsg_War.IntoSiegeWar);
	}
	#endregion

	#region content
	int GetLimitCost()
	{
		return mState == ePVPTeam.DBattleTeam ? Extension.ToInt(GManData.mPlayer.LeadPower * 1.5f) : (int)GManData.mPlayer.LeadPower;
	}

	static int GetTeamCost(ushort[] iTeam)
	{
		int aCost = 0;
		for (int i = 0; i < iTeam.Length; i++)
		{
			if (iTeam[i] != 0)
			{
				aCost += TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[iTeam[i] - 1].ID).GVR;
			}
		}
		return aCost;
	}

	void RefreshIfShown()
	{
		if (mSoldierPicAy != null && gameObject.activeInHierarchy)
		{
			MGameSys.DoStartCoroutine(SetTeamContent());
		}
	}

	IEnumerator SetTeamContent()
	{
		ushort[] aTeam = GetShowTeam();
		TFMonsterData[] aDataAy = new TFMonsterData[aTeam.Length];
		for (int i = 0; i < mSoldierPicAy.Length; i++)
		{
			mSoldierPicAy[i].SetActive(i < aTeam.Length);
			if (i >= aTeam.Length)
			{
				continue;
			}
			if (aTeam[i] == 0)
			{
				aDataAy[i] = new TFMonsterData(0, 0);
				yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPicAy[i]));
				continue;
			}
			TSaveItem aItem = GManData.mPlayer.ItemAy[aTeam[i] - 1];
			aDataAy[i] = (TFMonsterData)aItem;
			ushort aWeapon = aItem.EquipAy[0] > 0 ? GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1].ID : (ushort)0;
			ushort aSubWeapon = aItem.Equip2 > 0 ? GManData.mPlayer.EItemAy[aItem.Equip2 - 1].ID : (ushort)0;
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPicAy[i], (int)aItem.ID, true, true, aItem.Lv,
				aWeapon, aSubWeapon, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));
		}
		mIsBuild = true;

		int aCost = GetTeamCost(aTeam);
		int aLimit = GetLimitCost();
		mCostNum.text = (aCost.ToString() + "/" + aLimit.ToString()).ToHtmlColor(aCost > aLimit ? "#FF0000" : "#FFFF99");
		mPowerNum.text = GManData.GetPVPTeamFightPower(aDataAy).ToString().ToHtmlColor("#99CC33");
	}
	#endregion
}
