/*
 * Drives the soldier list's selection state and sorting. Each icon in mSoldierIconArray points
 * through mIndex into GManData.mPlayer.ItemAy, and monster stats come from TFileMonster by item
 * ID. The Check* methods turn on used, darkened, disabled or badge states from saved teams, cost
 * limits, lock marks and evolution rules, and they only ever add state, so ResetIconState is what
 * clears it between passes. mSelected and mSelectedList hold the current choice; the
 * UpdatePanel2Info_* methods total exp, cost or sell value over that choice into the info labels.
 * Sorting works by writing zero-padded keys into the GameObject names and then calling
 * mGridPanel.Reposition.
 */
using UnityEngine;
using ArrayList = System.Collections.ArrayList;
using System.Collections;

public partial class MSoldierListUI : MBaseUI
{
    /// <summary>
    /// Builds a sort key for each icon and writes it into its GameObject name, then repositions the
    /// grid. Every number is zero-padded to a fixed width, so comparing the names as strings gives
    /// the same order as comparing the numbers.
    /// </summary>
    void SortNameByAwakeSkill()
    {
        string tSortkey;
        int tAwake = 0;
        TFileMonsterDataC tData;
        TSaveItem data;
        TAwakeSkillData awakeData;
        int state = 0;
        // Null slots in the icon array are skipped, and they keep whatever name they had.
        for (int i = 0; i < mSoldierIconArray.Length; i++)
        {
            
            if (mSoldierIconArray[i] != null)
            {
                tSortkey = string.Empty;
                // The first key segment puts icons already in use ("0001") ahead of free ones
                // ("0002").
                if (mSoldierIconArray[i].mUsed)
                    tSortkey = "" + string.Format("{0:0000}", 1);
                else
                    tSortkey = "" + string.Format("{0:0000}", 2);

                data = GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex];
                tData = TFileMonster.Self.mMonster.FindData(data.ID);
                // The awake total is the sum of the three bonus stats. For example, HpBonus 2,
                // AtkBonus 1 and RhpBonus 0 give 3.
                tAwake = data.HpBonus + data.AtkBonus + data.RhpBonus;
                awakeData = TAwakeSkill.Self.mData.FindData(tData.ID);
                // A zero NpcID means the monster has no awake-skill entry, which gives state 3.
                // Otherwise the state is 1 when the total is strictly above the first skill's
                // AwakeNum and 2 when it is at or below it.
                if (awakeData.NpcID != 0)
                {
                    if (awakeData.Skill[0].AwakeNum < tAwake)
                        state = 1;
                    else
                        state = 2;
                }
                else
                    state = 3;

                // The segments are, in order: used flag, state, 10000 minus the awake total (so
                // higher totals sort first; a total of 3 gives "09997"), monster ID, mSerial2,
                // mSerial and mSerial3. The same state value also drives ShowAwakeSkill.
                mSoldierIconArray[i].gameObject.name = tSortkey + "_" +
                                                       string.Format("{0:0000}", state) + "_" +
                                                       string.Format("{0:00000}", 10000 - tAwake) + "_" +
                                                       string.Format("{0:0000}", tData.ID) + "_" +
                                                       string.Format("{0:000}", mSoldierIconArray[i].mSerial2) + "_" +
                                                       string.Format("{0:0000000000}", mSoldierIconArray[i].mSerial) + "_" +
                                                       string.Format("{0:000}", mSoldierIconArray[i].mSerial3) + "_" +
                                                       "Soldier";
                mSoldierIconArray[i].ShowAwakeSkill(state);
            }
        }

        // The empty-slot icon's name starts with "0000", so it sorts ahead of every soldier. The
        // extend icon's "0003" puts it after both the used and the free soldiers.
        if (mSoldierIconEmpty != null)
            mSoldierIconEmpty.gameObject.name = "0000_0000_0000_0000000000_Soldier";

        if (mSoldierIconExtend != null)
            mSoldierIconExtend.gameObject.name = "0003_0000_0000_0000000000_Soldier";

        mGridPanel.Reposition();
    }

    /// <summary>
    /// Maps a sort-menu index to a sort mode and re-sorts through SortName. Most cases set both
    /// mSortMode and mLastSortMode. An index outside 0–16 changes neither mode, but SortName still
    /// runs.
    /// </summary>
    public void ChangeSortMode(int iIndex)
    {
        switch (iIndex)
        {
           case 0:         //sortbytype
                mSortMode = eListSortMode.SortByType;
                mLastSortMode = eListSortMode.SortByType;
                break;
           case 1:             //sortbyserial
                mSortMode = eListSortMode.SortBySerial;
                mLastSortMode = eListSortMode.SortBySerial;
                break;
           case 2:             //sortbyelement
                mSortMode = eListSortMode.SortByElement;
                mLastSortMode = eListSortMode.SortByElement;
                break;
           case 3:             //sortbygroup
                mSortMode = eListSortMode.SortByGroup;
                mLastSortMode = eListSortMode.SortByGroup;
                break;
           case 4:                 //sortbyhp
                mSortMode = eListSortMode.SortByHP;
                mLastSortMode = eListSortMode.SortByHP;
                break;
           case 5:                 //sortbyatk
                mSortMode = eListSortMode.SortByAtk;
                mLastSortMode = eListSortMode.SortByAtk;
                break;
           case 6:                 //sortbyrhp
                mSortMode = eListSortMode.SortByRHP;
                mLastSortMode = eListSortMode.SortByRHP;
                break;
           case 7:                 //sortbysentourtyoku
                mSortMode = eListSortMode.SortBySenTouRyoku;
                mLastSortMode = eListSortMode.SortBySenTouRyoku;
                break;
           case 8:                 //SortByWake
                mSortMode = eListSortMode.SortByWake;
                mLastSortMode = eListSortMode.SortByWake;
                break;
           case 9:                 //SortMoney
                mSortMode = eListSortMode.SortMoney;
                mLastSortMode = eListSortMode.SortMoney;
                break;
           case 10:            //SortParts
                mSortMode = eListSortMode.SortParts;
                mLastSortMode = eListSortMode.SortParts;
                break;
           case 11:            //SortExp
                mSortMode = eListSortMode.SortExp;
                mLastSortMode = eListSortMode.SortExp;
                break;
           case 12:            //Lock
                mSortMode = eListSortMode.Lock;
                mLastSortMode = eListSortMode.Lock;
                break;
           case 13:                //Dominance
                mSortMode = eListSortMode.Dominance;
                mLastSortMode = eListSortMode.Dominance;
				break;
		   // While the list is choosing power-mix material, index 14 sets only the temporary
		   // SortForPowerMix mode and leaves mLastSortMode as it was. In every other list mode the
		   // same index means sort by ID.
		   case 14:
				if(TSoldierListManager.Self.mUI.mListMode == MSoldierListUI.eListMode.PowerMixToSoldierList_ChooseSub)
					mSortMode = eListSortMode.SortForPowerMix;
				else
				{
					mSortMode = eListSortMode.SortByID;
					mLastSortMode = eListSortMode.SortByID;
				}
				break;
           case 15:   //SortByAwakeSkill
                mSortMode = eListSortMode.SortByAwakeSkill;
                mLastSortMode = eListSortMode.SortByAwakeSkill;
                break;
           case 16:   //SortOfSoldierList
                mSortMode = eListSortMode.SortForSoldierList;
                mLastSortMode = eListSortMode.SortForSoldierList;
                break;
        }
        SortName();
    }

	/// <summary>
	/// Marks every icon that belongs to any of the five regular teams, the current PvP team or the
	/// DBattle team. Such an icon is shown as used and darkened, and its button is disabled.
	/// </summary>
	public void CheckTeamMember()
	{
		for(int i = 0; i < 5; i++)
		{
			for(int j = 0; j < 5; j++)
			{
				// A team with no DataAy array is skipped for each of its five slots.
				if(GManData.mPlayer.TeamDataAy[i].DataAy == null)
					continue;
				for(int k = 0; k < mSoldierIconArray.Length;k++)
				{
					if(mSoldierIconArray[k] == null)
						continue;
					// Team slots store the item index plus one, so subtracting 1 gives the ItemAy
					// position that is compared with the icon's mIndex.
					if(GManData.mPlayer.TeamDataAy[i].DataAy[j] - 1 == mSoldierIconArray[k].mIndex)
					{
						mSoldierIconArray[k].SwitchUsed(true);
						mSoldierIconArray[k].SwitchDarken(true);
						mSoldierIconArray[k].mBtnMsg.enabled = false;
					}
				}
			}
		}

		ushort[] tTeam;
		// PvPTeamIDX 1 selects PvPTeam2, 2 selects PvPTeam3, and any other value falls back to
		// PvPTeam. Only that one PvP team is marked here.
		if(GManData.mPlayer.PvPTeamIDX == 1)
			tTeam = GManData.mPlayer.PvPTeam2;
		else if(GManData.mPlayer.PvPTeamIDX == 2)
			tTeam = GManData.mPlayer.PvPTeam3;
		else
			tTeam = GManData.mPlayer.PvPTeam;

		for(int i = 0; i < tTeam.Length; i++)
		{
			for(int j = 0; j < mSoldierIconArray.Length; j++)
			{
				if(mSoldierIconArray[j] == null)
					continue;
				if(tTeam[i] - 1 == mSoldierIconArray[j].mIndex)
				{
					mSoldierIconArray[j].SwitchUsed(true);
					mSoldierIconArray[j].SwitchDarken(true);
					mSoldierIconArray[j].mBtnMsg.enabled = false;
				}
			}
		}

		// The DBattle team is read for C_SellMax slots. If it is null the loop stops at once.
		for(int i = 0; i < C_SellMax; i++)
		{
			if(GManData.mPlayer.DBattleTeam == null)
				break;
			for(int j = 0; j < mSoldierIconArray.Length; j++)
			{
				if(mSoldierIconArray[j] == null)
					continue;
				if(GManData.mPlayer.DBattleTeam[i] - 1 == mSoldierIconArray[j].mIndex)
				{
					mSoldierIconArray[j].SwitchUsed(true);
					mSoldierIconArray[j].SwitchDarken(true);
					mSoldierIconArray[j].mBtnMsg.enabled = false;
				}
			}
		}
	}
    /// <summary>
    /// First darkens and disables every icon whose cost (GVR) is above mLimitCos, without marking
    /// it used. Then it marks the given PvP team's members as used.
    /// </summary>
    void CheckPVPTeamMemberForOneTeam(ushort[] iPVPTeamAy)
    {
        for (int j = 0; j < mSoldierIconArray.Length; j++)
        {
            if (mSoldierIconArray[j] == null)
                continue;
            TFileMonsterDataC tData = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[mSoldierIconArray[j].mIndex].ID);
            if (mLimitCos < tData.GVR)
            {
                mSoldierIconArray[j].SwitchUsed(false);
                mSoldierIconArray[j].SwitchDarken(true);
                mSoldierIconArray[j].mBtnMsg.enabled = false;
            }
        }

        // The null test in the loop condition means a null team array skips the member pass
        // completely.
        for (int i = 0; iPVPTeamAy != null && i < iPVPTeamAy.Length; i++)
        {
            if (iPVPTeamAy == null)
                continue;
            for (int j = 0; j < mSoldierIconArray.Length; j++)
            {
                if (mSoldierIconArray[j] == null)
                    continue;
                if (iPVPTeamAy[i] - 1 == mSoldierIconArray[j].mIndex)
                {
                    mSoldierIconArray[j].SwitchUsed(true);
                    mSoldierIconArray[j].SwitchDarken(true);
                    mSoldierIconArray[j].mBtnMsg.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Fills mSelectedList with the team's non-empty slots, each converted back to an ItemAy index.
    /// It then redraws either as a full team or under the remaining cost limit.
    /// </summary>
    void CheckTeamMemberForChangePVPTeam(ushort[] iTeamAy)
    {
        for (int i = 0; i < iTeamAy.Length; i++)
        {
            if(iTeamAy[i] == 0)
                continue;

            // Entries are appended to whatever mSelectedList already holds, so callers are
            // expected to clear it first.
            mSelectedList.Add(iTeamAy[i] - 1);
        }
        // A team is full at 5 members for PvP and at C_SellMax members for DBattle. In any other
        // build state the list is filled but no icons are refreshed.
        if (TPVPTeamBuildManager.Self.mUI.mState == ePVPTeam.PVPTeam)
        {
            if (mSelectedList.Count == 5)
            {
                FinishFiveChangeTeam();
            }
            else
            {
                UpdateCheckChangeTeam();
            }
        }
        else if (TPVPTeamBuildManager.Self.mUI.mState == ePVPTeam.DBattleTeam)
        {
            if (mSelectedList.Count == C_SellMax)
            {
                FinishFiveChangeTeam();
            }
            else
            {
                UpdateCheckChangeTeam();
            }
        }
    }

    /// <summary>
    /// Returns true, after showing message 200733, when the item at iIndex has the same monster ID
    /// as any member of the PvP team currently shown. Team index 0 skips the check and always
    /// returns false.
    /// </summary>
    bool CheckPVPTeamSameIDForOneSelect(int iIndex)
    {
        bool Result = false;
        if (TPVPTeamBuildManager.Self.mUI.mNowShowTeamIdx != 0)
        {
            ushort[] tUshort = TPVPTeamBuildManager.Self.mUI.mTempPVPTeamAy[TPVPTeamBuildManager.Self.mUI.mNowShowTeamIdx].DataAy;

            for (int i = 0; i < tUshort.Length; i++)
            {
                if (tUshort[i] == 0)
                    continue;

                // The comparison is by monster ID, not by item, so two different items of the same
                // monster count as a clash. So does the item at iIndex if it is already in that
                // team.
                if (GManData.mPlayer.ItemAy[tUshort[i] - 1].ID == GManData.mPlayer.ItemAy[iIndex].ID)
                {
                    MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200733), string.Empty);
                    Result = true;
                    break;
                }
            }
        }
        return Result;
    }

    /// <summary>
    /// Does the same duplicate-monster check as the one-select version, but against the members
    /// picked in mSelectedList instead of the saved team.
    /// </summary>
    bool CheckPVPTeamSameIDForTeam(int iIndex)
    {
        bool Result = false;
        if (TPVPTeamBuildManager.Self.mUI.mNowShowTeamIdx != 0)
        {
            for (int i = 0; i < mSelectedList.Count; i++)
            {
                if (GManData.mPlayer.ItemAy[mSelectedList[i]].ID == GManData.mPlayer.ItemAy[iIndex].ID)
                {
                    MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200733), string.Empty);
                    Result = true;
                    break;
                }
            }
        }
        return Result;
    }

    /// <summary>
    /// Used once the team is full. Every icon is darkened and disabled, and then only the selected
    /// members are enabled again, so the only action left is to deselect one of them.
    /// </summary>
    void FinishFiveChangeTeam()
    {
        for (int i = 0; i < mSoldierIconArray.Length; i++)
        {
            if (mSoldierIconArray[i] == null)
                continue;

            mSoldierIconArray[i].SwitchUsed(false);
            mSoldierIconArray[i].SwitchDarken(true);
            mSoldierIconArray[i].mBtnMsg.enabled = false;
        }

        for (int i = 0; i < mSelectedList.Count; i++)
        {
            for (int j = 0; j < mSoldierIconArray.Length; j++)
            {
                if (mSoldierIconArray[j] == null)
                    continue;

                if (mSelectedList[i] == mSoldierIconArray[j].mIndex)
                {
                    mSoldierIconArray[j].SwitchDarken(true);
                    // Each selected icon is labelled with its position in mSelectedList, starting
                    // at 1, which shows the pick order.
                    mSoldierIconArray[j].SwitchUseIcon(true, (i + 1).ToString(), false);
                    mSoldierIconArray[j].mBtnMsg.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Recomputes which icons can still be added under the cost budget, and then shows the current
    /// picks with their order numbers.
    /// </summary>
    void UpdateCheckChangeTeam()
    {
        int Cost = 0;
        int LimitCost = 0;
        for (int k = 0; k < mSelectedList.Count; k++)
        {
            TFileMonsterDataC tData = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[mSelectedList[k]].ID);
            // Cost is the sum of GVR over all selected items.
            Cost += tData.GVR;
        }

        if (TPVPTeamBuildManager.Self != null)
        {
            if (TPVPTeamBuildManager.Self.mUI.mState == ePVPTeam.DBattleTeam)
            {
                // DBattle teams get one and a half times LeadPower. For example, LeadPower 100
                // gives 150, and after picks costing 120 the remaining budget is 30, so any icon
                // with GVR above 30 is darkened and disabled.
                LimitCost = Extension.ToInt(GManData.mPlayer.LeadPower * 1.5f) - Cost;
            }
            else
            {
                LimitCost = GManData.mPlayer.LeadPower - Cost;
            }
        }
        else
        {
            LimitCost = GManData.mPlayer.LeadPower - Cost;
        }
        // Every icon is set one way or the other here, which clears leftover darken and disable
        // states from the previous pass.
        for (int j = 0; j < mSoldierIconArray.Length; j++)
        {
            if (mSoldierIconArray[j] == null)
                continue;
            TFileMonsterDataC tData = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[mSoldierIconArray[j].mIndex].ID);
            if (LimitCost < tData.GVR)
            {
                mSoldierIconArray[j].SwitchUsed(false);
                mSoldierIconArray[j].SwitchDarken(true);
                mSoldierIconArray[j].mBtnMsg.enabled = false;
            }
            else
            {
                mSoldierIconArray[j].SwitchUsed(false);
                mSoldierIconArray[j].SwitchDarken(false);
                mSoldierIconArray[j].mBtnMsg.enabled = true;
            }
        }

        // This pass runs after the budget pass so that the selected icons, which the budget pass
        // may have darkened or enabled, end up marked and clickable.
        for (int i = 0; i < mSelectedList.Count; i++)
        {
            for (int j = 0; j < mSoldierIconArray.Length; j++)
            {
                if (mSoldierIconArray[j] == null)
                    continue;
                if (mSelectedList[i] == mSoldierIconArray[j].mIndex)
                {
                    mSoldierIconArray[j].SwitchDarken(true);
                    mSoldierIconArray[j].SwitchUseIcon(true, (i + 1).ToString(), false);
                    mSoldierIconArray[j].mBtnMsg.enabled = true;
                }
            }
        }
    }

	/// <summary>
	/// Does the same as the PvP version for a regular team, with a fixed size of 5 and no check of
	/// the build state.
	/// </summary>
	void CheckTeamMemberForChangeTeam(TTeamDataType2 iData)
	{
		for(int i = 0; i < iData.DataAy.Length; i++)
		{
           if(iData.DataAy[i] == 0)
                continue;

            mSelectedList.Add(iData.DataAy[i] - 1);
        }
        if (mSelectedList.Count == 5)
        {
            FinishFiveChangeTeam();
        }
        else
        {
            UpdateCheckChangeTeam();
        }
	}

    /// <summary>
    /// Darkens and disables icons over the mLimitCos cost limit, then marks the members of the
    /// given regular team as used. Only the first five slots are read.
    /// </summary>
    void CheckTeamMemberForOneTeam(TTeamDataType2 iData)
    {
        for (int j = 0; j < mSoldierIconArray.Length; j++)
        {
            if (mSoldierIconArray[j] == null)
                continue;
            TFileMonsterDataC tData = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[mSoldierIconArray[j].mIndex].ID);
            if (mLimitCos < tData.GVR)
            {
                mSoldierIconArray[j].SwitchUsed(false);
                mSoldierIconArray[j].SwitchDarken(true);
                mSoldierIconArray[j].mBtnMsg.enabled = false;
            }
        }

        for (int i = 0; i < 5; i++)
        {
            if (iData.DataAy == null)
                continue;
            for (int j = 0; j < mSoldierIconArray.Length; j++)
            {
                if (mSoldierIconArray[j] == null)
                    continue;
                if (iData.DataAy[i] - 1 == mSoldierIconArray[j].mIndex)
                {
                    mSoldierIconArray[j].SwitchUsed(true);
                    mSoldierIconArray[j].SwitchDarken(true);
                    mSoldierIconArray[j].mBtnMsg.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Sets only the used mark for members of the five regular teams, all three PvP teams and the
    /// DBattle team. It leaves darkening and button state alone.
    /// </summary>
    public void CheckTeamMemberMarkOnly()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if(GManData.mPlayer.TeamDataAy[i].DataAy == null)
                    continue;
                for (int k = 0; k < mSoldierIconArray.Length; k++)
                {
                    if (mSoldierIconArray[k] == null)
                        continue;
                    if (GManData.mPlayer.TeamDataAy[i].DataAy[j] - 1 == mSoldierIconArray[k].mIndex)
                    {
                        mSoldierIconArray[k].SwitchUsed(true);
                    }
                }
            }
        }

        ushort[] tTeam = GManData.mPlayer.PvPTeam2;
        for (int i = 0; i < tTeam.Length; i++)
        {
            for (int j = 0; j < mSoldierIconArray.Length; j++)
            {
                if (mSoldierIconArray[j] == null)
                    continue;
                if (tTeam[i] - 1 == mSoldierIconArray[j].mIndex)
                {
                    mSoldierIconArray[j].SwitchUsed(true);
                }
            }
        }

        tTeam = GManData.mPlayer.PvPTeam3;
        for (int i = 0; i < tTeam.Length; i++)
        {
            for (int j = 0; j < mSoldierIconArray.Length; j++)
            {
                if (mSoldierIconArray[j] == null)
                    continue;
                if (tTeam[i] - 1 == mSoldierIconArray[j].mIndex)
                {
                    mSoldierIconArray[j].SwitchUsed(true);
                }
            }
        }

        tTeam = GManData.mPlayer.PvPTeam;
        for (int i = 0; i < tTeam.Length; i++)
        {
            for (int j = 0; j < mSoldierIconArray.Length; j++)
            {
                if (mSoldierIconArray[j] == null)
                    continue;
                if (tTeam[i] - 1 == mSoldierIconArray[j].mIndex)
                {
                    mSoldierIconArray[j].SwitchUsed(true);
                }
            }
        }

        for (int i = 0; i < C_SellMax; i++)
        {
            if (GManData.mPlayer.DBattleTeam == null)
                break;
            for (int j = 0; j < mSoldierIconArray.Length; j++)
            {
                if (mSoldierIconArray[j] == null)
                    continue;
                if (GManData.mPlayer.DBattleTeam[i] - 1 == mSoldierIconArray[j].mIndex)
                {
                    mSoldierIconArray[j].SwitchUsed(true);
                }
            }
        }
    }

    /// <summary>
    /// mSelected is a position in mSoldierIconArray, and -1 means nothing is selected. The selected
    /// icon is darkened and its button disabled so it can't be picked again.
    /// </summary>
    public void CheckSingleSelected()
    {
        if (mSelected == -1)
            return;
        mSoldierIconArray[mSelected].SwitchDarken(true);
        mSoldierIconArray[mSelected].mBtnMsg.enabled = false;
    }
    /// <summary>
    /// Here each entry of mSelectedList is treated as a position in mSoldierIconArray, not as an
    /// ItemAy index.
    /// </summary>
    public void CheckMultiSelected()
    {
        if (mSelectedList.Count == 0)
            return;
        for (int i = 0; i < mSelectedList.Count; i++)
        {
            mSoldierIconArray[mSelectedList[i]].SwitchDarken(true);
            mSoldierIconArray[mSelectedList[i]].mBtnMsg.enabled = false;
        }
    }
    /// <summary>
    /// Darkens the picks and numbers them in pick order, starting at 1, but leaves their buttons
    /// enabled.
    /// </summary>
    public void CheckMultiSelectedMarkOnly()
    {
        if (mSelectedList.Count == 0)
            return;
        for (int i = 0; i < mSelectedList.Count; i++)
        {
            mSoldierIconArray[mSelectedList[i]].SwitchDarken(true);
            mSoldierIconArray[mSelectedList[i]].SwitchUseIcon(true, (i + 1).ToString(), false);
        }
    }
    /// <summary>
    /// Puts the 100012 badge on other unused icons with the same SEM as the selected monster and a
    /// non-zero EMK. An icon whose EMK bits are all already set in the selected item's EMK gets no
    /// badge.
    /// </summary>
    public void CheckOverExtend()
    {
        //同组进化检查
        if (mSelected < 0)
            return;
        if (mSelected >= mSoldierIconArray.Length)
            return;
        // The two range checks above keep mSelected inside the array before it is used to find the
        // base item.
        int tID = GManData.mPlayer.ItemAy[mSoldierIconArray[mSelected].mIndex].ID;
        TFileMonsterDataC tData2;
        TFileMonsterDataC tData1 = TFileMonster.Self.mMonster.FindData(tID);

        for (int i = 0; i < mSoldierIconArray.Length; i++)
        {
            if (i == mSelected)
                continue;
            if (mSoldierIconArray[i] == null)
                continue;
            tID = GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].ID;
            tData2 = TFileMonster.Self.mMonster.FindData(tID);

            if (tData1.SEM != tData2.SEM)
                continue;
            if (GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].EMK == 0)
                continue;
            //如果要进化的怪的历代所有者和当前怪的历代所有者能一一去重，说明当前怪已经有要进化怪的历代经验，就不显示进化光效了
            if( (GManData.mPlayer.ItemAy[mSoldierIconArray[mSelected].mIndex].EMK | GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].EMK) == GManData.mPlayer.ItemAy[mSoldierIconArray[mSelected].mIndex].EMK )
                continue;
            if (mSoldierIconArray[i].mUsed)
                continue;

            // Bit example: if the selected EMK is 0b0101, a candidate with 0b0100 ORs back to
            // 0b0101 and is skipped, while one with 0b0010 gives 0b0111 and gets the badge.
            mSoldierIconArray[i].SwitchInfoIcon(true, TUITextManager.Self.GetUIText(100012), true);
        }
    }
    /// <summary>
    /// Puts the 10301 up badge on each other unused icon that shares the selected monster's SEM, or
    /// that is group 8 (GRP) with the same EME.
    /// </summary>
    public void CheckSpiritExtend()
    {
        //同组进化检查
        if (mSelected < 0)
            return;
        if (mSelected >= mSoldierIconArray.Length)
            return;
        int tID = GManData.mPlayer.ItemAy[mSoldierIconArray[mSelected].mIndex].ID;
        TFileMonsterDataC tData2;
        TFileMonsterDataC tData1 = TFileMonster.Self.mMonster.FindData(tID);

        for (int i = 0; i < mSoldierIconArray.Length; i++)
        {
            if (i == mSelected)
                continue;
            if (mSoldierIconArray[i] == null)
                continue;
            tID = GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].ID;
            tData2 = TFileMonster.Self.mMonster.FindData(tID);

            if (mSoldierIconArray[i].mUsed)
                continue;

            if (tData1.SEM == tData2.SEM)
            {
                mSoldierIconArray[i].SwitchUpIcon(true, TUITextManager.Self.GetUIText(10301), true);
            }
            else if( tData2.GRP == 8 && tData1.EME == tData2.EME )
            {
                mSoldierIconArray[i].SwitchUpIcon(true, TUITextManager.Self.GetUIText(10301), true);
            }
        }
    }

    public void CheckFlashExtend()
    {
        //同组进化检查
        if (mSelected < 0)
            return;
        if (mSelected >= mSoldierIconArray.Length)
            return;
        int tID = GManData.mPlayer.ItemAy[mSoldierIconArray[mSelected].mIndex].ID;
        TFileMonsterDataC tData2;
        TFileMonsterDataC tData1 = TFileMonster.Self.mMonster.FindData(tID);

        // If the selected item itself has mark flag 1, no badges are shown. Candidates must have
        // that flag, share its SEM and be unused.
        if (GMark.Is(GManData.mPlayer.ItemAy[mSoldierIconArray[mSelected].mIndex].Mark, 1))
            return;

        for (int i = 0; i < mSoldierIconArray.Length; i++)
        {
            if (i == mSelected)
                continue;
            if (mSoldierIconArray[i] == null)
                continue;
            tID = GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].ID;
            tData2 = TFileMonster.Self.mMonster.FindData(tID);

            if (tData1.SEM != tData2.SEM)
                continue;
            if (!GMark.Is(GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].Mark, 1))
                continue;
            if (mSoldierIconArray[i].mUsed)
                continue;

            mSoldierIconArray[i].SwitchInfoIcon(true, TUITextManager.Self.GetUIText(100012), true);
        }
    }

    /// <summary>
    /// Puts the 100011 badge on every icon whose level is strictly above its monster's NLLV. An
    /// icon exactly at NLLV gets no badge.
    /// </summary>
    public void CheckPromote()
    {
        //检查是否达到转职条件
        TSaveItem tData;
        TFileMonsterDataC tMonster;

        for (int i = 0; i < mSoldierIconArray.Length; i++)
        {
            if (mSoldierIconArray[i] == null)
                continue;
            tData = GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex];
            tMonster = TFileMonster.Self.mMonster.FindData(tData.ID);
            if (tData.Lv <= tMonster.NLLV)
                continue;
            mSoldierIconArray[i].SwitchInfoIcon(true, TUITextManager.Self.GetUIText(100011), true);
        }
    }

    /// <summary>
    /// Darkens and disables every icon whose item has mark flag 0 set, so those items can't be
    /// chosen.
    /// </summary>
    void CheckSoldierLockDark()
    {
        for (int i = 0; i < mSoldierIconArray.Length; i++)
        {
            if (mSoldierIconArray[i]  == null)
                continue;
            if (GMark.Is(GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].Mark, 0))
            {
                mSoldierIconArray[i].SwitchDarken(true);
                mSoldierIconArray[i].mBtnMsg.enabled = false;
            }
        }
    }

    /// <summary>
    /// Turns the lock picture on or off for each icon to match mark flag 0. Unlike the darken
    /// check, it also clears the picture on unmarked icons.
    /// </summary>
    public void CheckSoldierLockPic()
    {
        for (int i = 0; i < mSoldierIconArray.Length; i++)
        {
            if (mSoldierIconArray[i] == null)
                continue;
            if (GMark.Is(GManData.mPlayer.ItemAy[mSoldierIconArray[i].mIndex].Mark, 0))
                mSoldierIconArray[i].SwitchLock(true);
            else
                mSoldierIconArray[i].SwitchLock(false);
        }
    }

    /// <summary>
    /// Returns each icon to neutral: not used, not darkened, no badges, unlocked, button enabled
    /// and mNeedShow set. The Check* methods only add state, so this has to run before them to
    /// clear stale markings.
    /// </summary>
    public void ResetIconState()
    {
        for (int i = 0; i < mSoldierIconArray.Length; i++)
        {
            if (mSoldierIconArray[i] != null)
            {
                mSoldierIconArray[i].SwitchUsed(false);
                mSoldierIconArray[i].SwitchDarken(false);
                mSoldierIconArray[i].SwitchInfoIcon(false, string.Empty, false);
                mSoldierIconArray[i].SwitchUpIcon(false, string.Empty, false);
                mSoldierIconArray[i].UnLock();
                mSoldierIconArray[i].mBtnMsg.enabled = true;
                mSoldierIconArray[i].mNeedShow = true;
            }
        }
    }

    public void ClearSelection()
    {
        ClearSingleSelection();
        ClearMultiSelection();
    }
    public void ClearSingleSelection()
    {
        // -1 is the "nothing selected" value that CheckSingleSelected and
        // UpdatePanel2Info_SoldierSoulMixChoose test for.
        mSelected = -1;
    }
    public void ClearMultiSelection()
    {
        mSelectedList.Clear();
    }

    /// <summary>
    /// Shows the current and maximum item counts in two places, as "now / max".
    /// </summary>
    public void UpdateBoxNum()
    {
        mSoldierCountLabel.text = TUITextManager.Self.GetUIText(10013);
        mSoldierCountMaxLabel.text = GManData.mNowItemNum.ToString() + " / " + GManData.mMaxItemNum.ToString();
        mInfoPanelLabel_2_1.text = "<color=#000000>" + TUITextManager.Self.GetUIText(10040) + ":</color>";
        mInfoPanelLabel_2_2.text = GManData.mNowItemNum.ToString() + " / " + GManData.mMaxItemNum.ToString();
    }

    /// <summary>
    /// Totals the exp and cost of feeding every selected icon into the base at mSelected. mSelected
    /// isn't checked for -1 here, so a base must already be chosen.
    /// </summary>
    public void UpdatePanel2Info_PowerMixChooseSub()
    {
        mTotalEatExp = 0;
        mTotalEatCost = 0;

        TSaveItem tBase = GManData.mPlayer.ItemAy[mSoldierIconArray[mSelected].mIndex];
        TFileMonsterDataC tBaseData = TFileMonster.Self.mMonster.FindData(tBase.ID);

        for (int i = 0; i < mSelectedList.Count; i++)
        {
            TSaveItem tSelect = GManData.mPlayer.ItemAy[mSoldierIconArray[mSelectedList[i]].mIndex];
            TFileMonsterDataC tSelectData = TFileMonster.Self.mMonster.FindData(tSelect.ID);
            // The same-EME flag passed to CalcEatExperience tells it whether the material shares
            // the base's EME.
            mTotalEatExp += Puzzle.CalcEatExperience(tSelect.Lv, tSelectData.BEE, (tBaseData.EME == tSelectData.EME), 0);
            if (tSelectData.GRP != 8)
            {
                // The per-material fee is computed from the base's level and STAR, not the
                // material's. Group 8 materials add no fee.
                mTotalEatCost += Puzzle.CalcEatCost(tBase.Lv, tBaseData.STAR, 0);
            }
            if (((tSelectData.SEM == tBaseData.SEM) && (tSelectData.SEM != 0)) || ((tSelectData.GRP == 8) && (tSelectData.EME == tBaseData.EME)))
            {
                // A material with the same non-zero SEM, or group 8 with the same EME, adds 1000
                // per bonus point. For example, bonuses of 2 + 1 + 0 add 3000.
                mTotalEatCost += ((tSelect.HpBonus + tSelect.AtkBonus + tSelect.RhpBonus) * 1000);
            }
            // A material with the same non-zero SEM also adds its EEE to the exp total.
            if ((tSelectData.SEM == tBaseData.SEM) && (tBaseData.SEM != 0))
            {
                mTotalEatExp += tSelectData.EEE;
            }
        }

        mInfoPanelLabel_3_1.text = "<color=#000000>" + TUITextManager.Self.GetUIText(10039) + ":</color>";
        mInfoPanelLabel_3_2.text = mTotalEatExp.ToString();
        mInfoPanelLabel_1_1.text = "<color=#000000>" + TUITextManager.Self.GetUIText(10038) + ":</color>";
        mInfoPanelLabel_1_2.text = mTotalEatCost.ToString();
    }

    /// <summary>
    /// Cost is the number of selected items times a rate chosen by the highest awake option set.
    /// mAwakeUse[6] makes it free, [5] charges 30000, [4] charges 20000, and otherwise it is 10000.
    /// For example, 3 items with [5] set cost 90000.
    /// </summary>
    public void UpdatePanel2Info_SoldierSoulMixChoose()
    {
        mTotalEatExp = 0;
        mTotalEatCost = 0;
        if (mSelected == -1)
            return;
        TSaveItem tBase = GManData.mPlayer.ItemAy[mSoldierIconArray[mSelected].mIndex];
        TFileMonsterDataC tBaseData = TFileMonster.Self.mMonster.FindData(tBase.ID);

        for (int i = 0; i < mSelectedList.Count; i++)
        {
            mTotalEatCost++;
        }
        if (SoldierSoulMixManager.Self.mUI.mAwakeUse[6])
            mTotalEatCost *= 0;
        else if (SoldierSoulMixManager.Self.mUI.mAwakeUse[5])
            mTotalEatCost *= 30000;
        else if (SoldierSoulMixManager.Self.mUI.mAwakeUse[4])
            mTotalEatCost *= 20000;
        else
            mTotalEatCost *= 10000;
        // The exp line is blanked because this mode shows only a cost.
        mInfoPanelLabel_3_1.text = "<color=#000000>" + ":</color>";
        mInfoPanelLabel_3_2.text = string.Empty;
        mInfoPanelLabel_1_1.text = "<color=#000000>" + TUITextManager.Self.GetUIText(10038) + ":</color>";
        mInfoPanelLabel_1_2.text = mTotalEatCost.ToString();
    }

    /// <summary>
    /// The sell value is SEC times level summed over the picks; for example, SEC 50 at level 10
    /// adds 500. The count label is shown against a fixed 10.
    /// </summary>
    public void UpdatePanel2Info_SellSoldier()
    {
        mTotalSellGet = 0;
        for (int i = 0; i < mSelectedList.Count; i++)
        {
            // Entries of mSelectedList are icon positions here, mapped to items through mIndex.
            int tSelectedIndex = mSelectedList[i];
            int tIconIndex = mSoldierIconArray[tSelectedIndex].mIndex;
            TSaveItem tItem = GManData.mPlayer.ItemAy[tIconIndex];
            TFileMonsterDataC tData = TFileMonster.Self.mMonster.FindData(tItem.ID);
            mTotalSellGet += (tData.SEC * tItem.Lv);
        }

        mInfoPanelLabel_3_1.text = "<color=#000000>" + TUITextManager.Self.GetUIText(10189) + ":</color>";
        mInfoPanelLabel_3_2.text = mTotalSellGet.ToString();
        mInfoPanelLabel_1_1.text = "<color=#000000>" + TUITextManager.Self.GetUIText(10190) + ":</color>";
        mInfoPanelLabel_1_2.text = mSelectedList.Count.ToString() + " / 10";
    }
}
