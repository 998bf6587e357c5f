using UnityEngine;
using System.Collections;

/// <summary>
/// Battle confirmation: shows the team going into battle (five soldiers and the helper), its fight
/// power and the stage's energy cost. "LeftBtn"/"RightBtn" page through the five teams; "OkBtn"
/// makes the shown team the fighting team and, once the server confirms the switch (mIsGoWar), the
/// battle is entered (GMsgSoliderItem.Rec_ChangeTeam_Msg).
/// </summary>
public class MWarConfirmUI : MBaseUI
{
	/// <summary>
	/// Set while the team switch sent by OkBtn is the first step of entering the battle.
	/// </summary>
	public bool mIsGoWar = false;
	/// <summary>
	/// The team shown (0 to 4).
	/// </summary>
	public int mNowShowTeamIdx;

	GameObject[] mSoldierPicAy;
	GameObject mFriendPic;
	TextMesh mTeamName;
	TextMesh mPowerNum;
	TextMesh mEnergyNum;

	const int cTeamCount = 5;

	/// <summary>
	/// Fight power of the soldier in slot iIndex of PvE team iTeamIdx, equipment included; slots
	/// after the team's five are the helper's. An empty slot has none.
	/// </summary>
	public static float GetPvETeamFightPower(int iTeamIdx, int iIndex)
	{
		ushort[] aTeam = GManData.mPlayer.TeamDataAy[iTeamIdx].DataAy;
		TFMonsterData aData;
		if (iIndex < aTeam.Length)
		{
			if (aTeam[iIndex] == 0)
			{
				return 0f;
			}
			aData = (TFMonsterData)GManData.mPlayer.ItemAy[aTeam[iIndex] - 1];
		}
		else
		{
			aData = GManData.mHelpFriendSoldier.FMonster;
		}
		if (aData.ID == 0)
		{
			return 0f;
		}
		return GManData.GetTeamFightPower(new TFMonsterData[] { aData });
	}

	public void Init()
	{
		TextMesh aWord = this.GetComponent<TextMesh>("Word_Title_Power");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = (TUITextManager.Self.GetUIText(200228) + ":").ToHtmlColor("#99CC33");
		aWord = this.GetComponent<TextMesh>("Word_Title_Energy");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = (TUITextManager.Self.GetUIText(10008) + ":").ToHtmlColor("#66ff00");

		mTeamName = this.GetComponent<TextMesh>("Word_TeamName");
		TDynamicTextManager.Self.AddFont(mTeamName);
		mPowerNum = this.GetComponent<TextMesh>("Word_Power_Num");
		TDynamicTextManager.Self.AddFont(mPowerNum);
		mEnergyNum = this.GetComponent<TextMesh>("Word_Energy_Num");
		TDynamicTextManager.Self.AddFont(mEnergyNum);

		mSoldierPicAy = new GameObject[cTeamCount];
		for (int i = 0; i < cTeamCount; i++)
		{
			mSoldierPicAy[i] = this.FindChild("Soldier_" + (i + 1)).gameObject;
		}
		mFriendPic = this.FindChild("Friend").gameObject;

		SetButton("LeftBtn", "PrevTeamEvent", string.Empty);
		SetButton("RightBtn", "NextTeamEvent", string.Empty);
		SetButton("OkBtn", "GoWarEvent", TUITextManager.Self.GetUIText(100001));

		mIsGoWar = false;
		mNowShowTeamIdx = GManData.mPlayer.FightTeamIDX;
	}

	void SetButton(string iPath, string iFunctionName, string iText)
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
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	#region flow
	/// <summary>
	/// Entered from the helper choice: shows the fighting team with the chosen helper.
	/// </summary>
	public void FriendHelpToWarConfirm()
	{
		TMainUIManger.Self.mUI.mIsTeamBuild = false;
		TMainUIManger.Self.mUI.mNowUI = this;
		mIsGoWar = false;
		mNowShowTeamIdx = GManData.mPlayer.FightTeamIDX;
		gameObject.SetActive(true);
		Show();
		MGameSys.DoStartCoroutine(SetTeamContent());
		TMainUIManger.Self.BackBtn("WarConfirmToFriendHelp", gameObject, TUITextManager.Self.GetUIText(200229) + (mNowShowTeamIdx + 1));
	}

	void WarConfirmToFriendHelp()
	{
		TFriendHelpManager.Self.mUI.gameObject.SetActive(true);
		UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TFriendHelpManager.Self.mUI.gameObject, "WarConfirmToFriendHelp");
	}

	/// <summary>
	/// Makes the shown team the fighting team; the battle starts when the server confirms it.
	/// </summary>
	void GoWarEvent()
	{
		if (mIsGoWar)
		{
			return;
		}
		// A team without a leader cannot fight.
		if (GManData.mPlayer.TeamDataAy[mNowShowTeamIdx].DataAy[0] == 0)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200131), string.Empty, null);
			return;
		}
		mIsGoWar = true;
		GMsgSoliderItem.Send_ChangeTeam_Msg((byte)mNowShowTeamIdx);
	}

	void PrevTeamEvent()
	{
		ShowTeam((mNowShowTeamIdx + cTeamCount - 1) % cTeamCount);
	}

	void NextTeamEvent()
	{
		ShowTeam((mNowShowTeamIdx + 1) % cTeamCount);
	}

	void ShowTeam(int iIdx)
	{
		if (mIsGoWar)
		{
			return;
		}
		mNowShowTeamIdx = iIdx;
		TMainUIManger.Self.mUI.mTilte.text = TUITextManager.Self.GetUIText(200229) + (mNowShowTeamIdx + 1);
		MGameSys.DoStartCoroutine(SetTeamContent());
	}
	#endregion

	#region data
	/// <summary>
	/// Goes back to the fighting team (after a failed switch or a team change elsewhere).
	/// </summary>
	public void ResetData()
	{
		mNowShowTeamIdx = GManData.mPlayer.FightTeamIDX;
		if (gameObject.activeInHierarchy)
		{
			MGameSys.DoStartCoroutine(SetTeamContent());
		}
	}

	/// <summary>
	/// The server accepted the switch: the shown team becomes the fighting team.
	/// </summary>
	public void ChangeTeamShowIdxData()
	{
		GManData.ChangeTeam(mNowShowTeamIdx);
	}

	IEnumerator SetTeamContent()
	{
		int aTeamIdx = mNowShowTeamIdx;
		ushort[] aTeam = GManData.mPlayer.TeamDataAy[aTeamIdx].DataAy;
		mTeamName.text = (TUITextManager.Self.GetUIText(200229) + (aTeamIdx + 1)).ToHtmlColor("#FFFF99");

		float aPower = 0f;
		for (int i = 0; i < mSoldierPicAy.Length; i++)
		{
			if (i >= aTeam.Length || aTeam[i] == 0)
			{
				yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPicAy[i]));
				continue;
			}
			TSaveItem aItem = GManData.mPlayer.ItemAy[aTeam[i] - 1];
			ushort aWeapon = aItem.EquipAy[0] > 0 ? GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1].ID : (ushort)0;
			ushort aSubWeapon = aItem.Equip2 > 0 ? GManData.mPlayer.EItemAy[aItem.Equip2 - 1].ID : (ushort)0;
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPicAy[i], (int)aItem.ID, true, true, aItem.Lv,
				aWeapon, aSubWeapon, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));
			aPower += GetPvETeamFightPower(aTeamIdx, i);
		}

		TFMonsterData aFriend = GManData.mHelpFriendSoldier.FMonster;
		if (aFriend.ID == 0)
		{
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mFriendPic));
		}
		else
		{
			yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mFriendPic, aFriend.ID, true, true, aFriend.LV,
				aFriend.EDataAy[0].ID, aFriend.Equip2.ID, aFriend.FWP, aFriend.EMK, aFriend.Mark, aFriend.Mark2, aFriend.HpBonus + aFriend.AtkBonus + aFriend.RhpBonus));
			aPower += GetPvETeamFightPower(aTeamIdx, aTeam.Length);
		}
		mPowerNum.text = ((int)aPower).ToString().ToHtmlColor("#ffffff");
		mEnergyNum.text = GetEnergyCost().ToString().ToHtmlColor("#66ff00");
	}

	/// <summary>
	/// Energy the chosen stage costs (YY stages have their own table).
	/// </summary>
	static int GetEnergyCost()
	{
		if (TFileWar.sNowWarID >= 30000 && TFileWar.sNowWarID < 40000)
		{
			return TFileYYWar.Self.mWar.FindData(TFileWar.sNowWarID).ENG;
		}
		return TFileWar.Self.FindWar(TFileWar.sNowWarID).ENG;
	}
	#endregion
}
