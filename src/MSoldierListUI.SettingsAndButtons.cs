/*
 * Sets up the soldier list screen for whichever screen opened it, chosen by mListMode, and handles
 * the list's buttons. UpdateSetting runs a sequence of icon resets, selection and team checks, and
 * panel refreshes that depends on the mode. SetBackBtn points the shared back button at the screen
 * to return to. SetShowHide writes each icon's mNeedShow flag from mShowMode, and Update then
 * shows flagged icons inside mIconArea and hides the rest. The handlers cycle mSortMode and
 * re-sort, empty mSelectedList in the modes that collect selections, and open the filter or sort
 * screens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MSoldierListUI : MBaseUI
{
    /// <summary>
    /// entrance of build UI
    /// </summary>                
    public void UpdateSetting()
    {
        // Each mode runs its own sequence. The Check calls come after ResetIconState, so their
        // marks are applied to icons that have just been reset, and any panel 2 update comes last.
        // A mode without a case here changes nothing.
        switch (this.mListMode)
        {
            // This is the entry from the soldier menu for power mixing. The selection is cleared,
            // icons are reset, team members and locks are marked, and the box count is refreshed.
            case eListMode.SoldierMenuToSoldierList_PowerMix:
                {
                    SwitchEmpty(false, string.Empty);
                    SwitchExtend(true);
                    ClearSelection();
                    ResetIconState();
                    CheckTeamMemberMarkOnly();
                    CheckSoldierLockPic();
                    UpdateBoxNum();

                    // The power-mix manager is read only when its Self is set. Its main and sub
                    // slots are cleared so they don't keep choices from an earlier visit.
                    if (TSoldierPowerMixManager.Self != null)
                    {
                        TSoldierPowerMixManager.Self.mUI.ClearMain();
                        TSoldierPowerMixManager.Self.mUI.ClearSub();
                    }
                }
                break;
            // Same steps as the power-mix entry from the soldier menu, including clearing the
            // power-mix manager's slots.
            case eListMode.SoldierToolToSoldierList:
                {
                    SwitchEmpty(false, string.Empty);
                    SwitchExtend(true);
                    ClearSelection();
                    ResetIconState();
                    CheckTeamMemberMarkOnly();
                    CheckSoldierLockPic();
                    UpdateBoxNum();

                    if (TSoldierPowerMixManager.Self != null)
                    {
                        TSoldierPowerMixManager.Self.mUI.ClearMain();
                        TSoldierPowerMixManager.Self.mUI.ClearSub();
                    }
                }
                break;
            // Same as the power-mix entry from the soldier menu, except that CheckSoldierLockPic
            // is not called.
            case eListMode.SoldierInfoListToSoldierList:
                {
                    SwitchEmpty(false, string.Empty);
                    SwitchExtend(true);
                    ClearSelection();
                    ResetIconState();
                    CheckTeamMemberMarkOnly();
                    UpdateBoxNum();

                    if (TSoldierPowerMixManager.Self != null)
                    {
                        TSoldierPowerMixManager.Self.mUI.ClearMain();
                        TSoldierPowerMixManager.Self.mUI.ClearSub();
                    }
                }
                break;
            // ClearSelection is not called here, so the selection made earlier survives
            // ResetIconState, and CheckMultiSelected marks it again.
            case eListMode.PowerMixToSoldierList:
                {
                    SwitchEmpty(false, string.Empty);
                    SwitchExtend(true);
                    ResetIconState();
                    CheckTeamMemberMarkOnly();
                    CheckMultiSelected();
                    CheckSoldierLockPic();
                }
                break;
            // The sub choice for power mix also keeps the current selection. It adds the
            // team-member check and the OverExtend, FlashExtend and SpiritExtend checks, then the
            // lock checks, before the panel 2 info is updated.
            case eListMode.PowerMixToSoldierList_ChooseSub:
                {
                    SwitchEmpty(false, string.Empty);
                    SwitchExtend(false);
                    ResetIconState();
                    CheckTeamMember();
                    CheckOverExtend();
                    CheckFlashExtend();
                    CheckSpiritExtend();
                    CheckSingleSelected();
                    CheckMultiSelectedMarkOnly();
                    CheckSoldierLockDark();
                    CheckSoldierLockPic();
                    UpdatePanel2Info_PowerMixChooseSub();
                }
                break;
            // Only this mode and its PVP counterpart call SwitchEmpty with true and a screen key.
            // TTeamBuildManager.Self and mNowShowTeamIdx are used without checks, so the
            // team-build screen must already hold a valid index into mTempTeamDataAy.
            case eListMode.TeamBuildToSoldierList:
                {
                    SwitchEmpty(true, "SoldierListToTeamBuild");
                    SwitchExtend(false);
                    ClearSelection();
                    ResetIconState();
                    CheckTeamMemberForOneTeam(TTeamBuildManager.Self.mUI.mTempTeamDataAy[TTeamBuildManager.Self.mUI.mNowShowTeamIdx]);
                }
                break;
            // Same as TeamBuildToSoldierList, but SwitchEmpty is called with false and no screen
            // key.
            case eListMode.TeamBuildToSoldierListForLeader:
                {
                    SwitchEmpty(false, string.Empty);
                    SwitchExtend(false);
                    ClearSelection();
                    ResetIconState();
                    CheckTeamMemberForOneTeam(TTeamBuildManager.Self.mUI.mTempTeamDataAy[TTeamBuildManager.Self.mUI.mNowShowTeamIdx]);
                }
                break;
            // The single and multi selection marks are set first. The change-team check then runs
            // against the team being shown, and the panel 2 info is updated last.
            case eListMode.TeamBuildToSoldierListForTeam:
                {
                    SwitchEmpty(false, string.Empty);
                    SwitchExtend(false);
                    ClearSelection();
                    ResetIconState();
                    CheckSingleSelected();
                    CheckMultiSelectedMarkOnly();
                    CheckTeamMemberForChangeTeam(TTeamBuildManager.Self.mUI.mTempTeamDataAy[TTeamBuildManager.Self.mUI.mNowShowTeamIdx]);
                    UpdatePanel2Info_TeamBuild();
                }
                break;

            // The team checked depends on the PVP team-build state. While editing
            // (OpenTeamUI_Edit), the temporary team at mNowShowTeamIdx is used. Otherwise the
            // player's DBattleTeam is used. The two cases below make the same choice.
            case eListMode.PVPTeamBuildToSoldierList:
                {
                    SwitchEmpty(true, "SoldierListToPVPTeamBuild");
                    SwitchExtend(false);
                    ClearSelection();
                    ResetIconState();
                    if (TPVPTeamBuildManager.Self.mUI.mState == TPVPTeamBuildUIState.OpenTeamUI_Edit)
                        CheckPVPTeamMemberForOneTeam(TPVPTeamBuildManager.Self.mUI.mTempPVPTeamAy[TPVPTeamBuildManager.Self.mUI.mNowShowTeamIdx].DataAy);
                    else
                        CheckPVPTeamMemberForOneTeam(GManData.mPlayer.DBattleTeam);

                }
                break;
            case eListMode.PVPTeamBuildToSoldierListForLeader:
                {
                    SwitchEmpty(false, string.Empty);
                    SwitchExtend(false);
                    ClearSelection();
                    ResetIconState();
                    if (TPVPTeamBuildManager.Self.mUI.mState == TPVPTeamBuildUIState.OpenTeamUI_Edit)
                        CheckPVPTeamMemberForOneTeam(TPVPTeamBuildManager.Self.mUI.mTempPVPTeamAy[TPVPTeamBuildManager.Self.mUI.mNowShowTeamIdx].DataAy);
                    else
                        CheckPVPTeamMemberForOneTeam(GManData.mPlayer.DBattleTeam);
                }
                break;
            // Mirrors TeamBuildToSoldierListForTeam: selection marks first, then the change-team
            // check against the team chosen by the PVP state, then the PVP panel update.
            case eListMode.PVPTeamBuildToSoldierListForTeam:
                {
                    SwitchEmpty(false, string.Empty);
                    SwitchExtend(false);
                    ClearSelection();
                    ResetIconState();
                    CheckSingleSelected();
                    CheckMultiSelectedMarkOnly();
                    if (TPVPTeamBuildManager.Self.mUI.mState == TPVPTeamBuildUIState.OpenTeamUI_Edit)
                        CheckTeamMemberForChangePVPTeam(TPVPTeamBuildManager.Self.mUI.mTempPVPTeamAy[TPVPTeamBuildManager.Self.mUI.mNowShowTeamIdx].DataAy);
                    else
                        CheckTeamMemberForChangePVPTeam(GManData.mPlayer.DBattleTeam);
                    UpdatePanel2Info_PVPTeamForTeam();
                }
                break;
            // Selling from the soldier menu starts from a cleared selection. It uses
            // CheckTeamMember and CheckSoldierLockDark in place of the mark-only team check used
            // by the browsing modes.
            case eListMode.SoldierMenuToSoldierList_SellSoldier:
                {
                    SwitchEmpty(false, string.Empty);
                    SwitchExtend(false);
                    ClearSelection();
                    ResetIconState();
                    CheckTeamMember();
                    CheckSoldierLockDark();
                    CheckSoldierLockPic();
                    UpdateBoxNum();
                    UpdatePanel2Info_SellSoldier();
                }
                break;
            // Neither ClearSelection nor ResetIconState runs here, so each icon keeps its current
            // state when the large-sell list is set up again.
            case eListMode.LargeSellToSoldierListForSell:
                {
                    SwitchEmpty(false, string.Empty);
                    SwitchExtend(false);
                    CheckTeamMember();
                    CheckSoldierLockDark();
                    CheckSoldierLockPic();
                    UpdateBoxNum();
                    UpdatePanel2Info_LargeSellSoldier();
                }
                break;

            // Follows the other soldier-menu entries, but clears the soldier-soul manager's UI in
            // place of the power-mix slots.
            case eListMode.SoldierMenuToSoldierList_SoldierSoul:
                {
                    SwitchEmpty(false, string.Empty);
                    SwitchExtend(true);
                    ClearSelection();
                    ResetIconState();
                    CheckTeamMemberMarkOnly();
                    CheckSoldierLockPic();
                    UpdateBoxNum();

                    // The cast to object makes this a plain reference comparison and skips any
                    // overloaded == the type may define.
                    if ((object)OpenSoldierSoulManager.Self != null)
                    {
                        OpenSoldierSoulManager.Self.mUI.Clear();
                    }
                }
                break;
            // Uses the same sequence as the power-mix sub choice, keeping the selection, and ends
            // with the soul-mix panel update.
            case eListMode.SoldierSoulMixToSoldierList:
                {
                    SwitchEmpty(false, string.Empty);
                    SwitchExtend(false);
                    ResetIconState();
                    CheckTeamMember();
                    CheckOverExtend();
                    CheckFlashExtend();
                    CheckSpiritExtend();
                    CheckSingleSelected();
                    CheckMultiSelectedMarkOnly();
                    CheckSoldierLockDark();
                    CheckSoldierLockPic();
                    UpdatePanel2Info_SoldierSoulMixChoose();
                }
                break;
        }
    }

    /// <summary>
    /// 设置返回按钮
    /// </summary>
    public void SetBackBtn()
    {
        // Every mode that UpdateSetting handles has a case here. The first argument is the key of
        // the screen to go back to, the GameObject is this list, and the text id sets the button
        // label.
        switch (this.mListMode)
        {
            case eListMode.SoldierMenuToSoldierList_PowerMix:
                TMainUIManger.Self.BackBtn("SoldierListToSoldierMenu", this.gameObject, TUITextManager.Self.GetUIText(10025));
                break;
            case eListMode.SoldierToolToSoldierList:
                TMainUIManger.Self.BackBtn("SoldierListToSoldierMenu", this.gameObject, TUITextManager.Self.GetUIText(10025));
                break;
            case eListMode.SoldierInfoListToSoldierList:
                TMainUIManger.Self.BackBtn("SoldierListToSoldierMenu", this.gameObject, TUITextManager.Self.GetUIText(10025));
                break;
            case eListMode.PowerMixToSoldierList:
                TMainUIManger.Self.BackBtn("SoldierListToSoldierMenu", this.gameObject, TUITextManager.Self.GetUIText(10025));
                break;
            // The power-mix sub choice goes back to the screen that asked for it, under a
            // different label from most cases.
            case eListMode.PowerMixToSoldierList_ChooseSub:
                TMainUIManger.Self.BackBtn("SoldierListToPowerMix_ChooseSub", this.gameObject, TUITextManager.Self.GetUIText(10036));
                break;
            case eListMode.TeamBuildToSoldierList:
                TMainUIManger.Self.BackBtn("SoldierListToTeamBuildForBack", this.gameObject, TUITextManager.Self.GetUIText(10025));
                break;
            case eListMode.TeamBuildToSoldierListForLeader:
                TMainUIManger.Self.BackBtn("SoldierListToTeamBuildForBack", this.gameObject, TUITextManager.Self.GetUIText(10025));
                break;
            case eListMode.TeamBuildToSoldierListForTeam:
                TMainUIManger.Self.BackBtn("SoldierListToTeamBuildForBack", this.gameObject, TUITextManager.Self.GetUIText(10025));
                break;
            case eListMode.PVPTeamBuildToSoldierList:
                TMainUIManger.Self.BackBtn("SoldierListToPVPTeamBuildForBack", this.gameObject, TUITextManager.Self.GetUIText(10025));
                break;
            case eListMode.PVPTeamBuildToSoldierListForLeader:
                TMainUIManger.Self.BackBtn("SoldierListToPVPTeamBuildForBack", this.gameObject, TUITextManager.Self.GetUIText(10025));
                break;
            case eListMode.PVPTeamBuildToSoldierListForTeam:
                TMainUIManger.Self.BackBtn("SoldierListToPVPTeamBuildForBack", this.gameObject, TUITextManager.Self.GetUIText(10025));
                break;
            case eListMode.SoldierMenuToSoldierList_SellSoldier:
                TMainUIManger.Self.BackBtn("SoldierListToSoldierMenu", this.gameObject, TUITextManager.Self.GetUIText(10177));
                break;
            // Large sell has its own return key and label id.
            case eListMode.LargeSellToSoldierListForSell:
                TMainUIManger.Self.BackBtn("SoldierListToLargeSellForBack", this.gameObject, TUITextManager.Self.GetUIText(39));
                break;
            case eListMode.SoldierMenuToSoldierList_SoldierSoul:
                TMainUIManger.Self.BackBtn("SoldierListToSoldierMenu", this.gameObject, TUITextManager.Self.GetUIText(10025));
                break;
            // Soul-mix choice goes back through its own key and uses the same label id as the
            // power-mix sub choice.
            case eListMode.SoldierSoulMixToSoldierList:
                TMainUIManger.Self.BackBtn("SoldierListToSoldierSoulMix_ChooseOK", this.gameObject, TUITextManager.Self.GetUIText(10036));
                break;

        }
    }

    /// <summary>
    /// show/hide the icons on Scroll
    /// </summary>
    public void SetShowHide()
    {
        // Outside the two material-choice modes, a None show mode falls back to mLastShowMode. In
        // those two modes None is kept, none of the branches below match, and every mNeedShow flag
        // stays as it was.
        if ((this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub) && (this.mListMode != eListMode.SoldierSoulMixToSoldierList))
            if (this.mShowMode == eListShowMode.None) this.mShowMode = this.mLastShowMode;

        // 因为沒按鈕可以切換
        if (this.mListMode == eListMode.LargeSellToSoldierListForSell) return;

        // attention !! determine whether the icon 'needshow' themselves is needed here
        if (this.mShowMode == eListShowMode.All)    // show all
        {
            // Null slots are skipped. Every other icon is flagged to show, but its active state
            // changes only when Update next runs.
            for (int i = 0; i < this.mSoldierIconArray.Length; i++)
            {
                if (this.mSoldierIconArray[i] != null)
                {
                    this.mSoldierIconArray[i].mNeedShow = true;
                }
            }

            // Each branch also sets the right-hand title from its own UI text id.
            TMainUIManger.Self.mUI.mRight2Title.text = TUITextManager.Self.GetUIText(200572);
        }
        else if (this.mShowMode == eListShowMode.Soldier)   // show soldier only
        {
            TFileMonsterDataC tDataSoldier;
            for (int i = 0; i < this.mSoldierIconArray.Length; i++)
            {
                if (this.mSoldierIconArray[i] != null)
                {
                    // Each icon's mIndex points into the player's ItemAy, and the monster table
                    // entry for that item's ID supplies GRP. For example, GRP 3 is shown in this
                    // mode and GRP 6 is hidden. GRP 0 or any value above 8 is hidden here and in
                    // the Exp branch.
                    tDataSoldier = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].ID);
                    if (tDataSoldier.GRP >= 1 && tDataSoldier.GRP <= 4)
                    {
                        this.mSoldierIconArray[i].mNeedShow = true;
                    }
                    else
                    {
                        this.mSoldierIconArray[i].mNeedShow = false;
                    }
                }
            }

            TMainUIManger.Self.mUI.mRight2Title.text = TUITextManager.Self.GetUIText(200573);
        }
        else if (this.mShowMode == eListShowMode.Exp) // show exp item only
        {
            TFileMonsterDataC tDataExp;

            for (int i = 0; i < this.mSoldierIconArray.Length; i++)
            {
                if (this.mSoldierIconArray[i] != null)
                {
                    tDataExp = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[this.mSoldierIconArray[i].mIndex].ID);
                    // The Exp range is 5 through 8 inclusive. Together with the soldier range of 1
                    // through 4, it covers 1 to 8 with no overlap.
                    if (tDataExp.GRP >= 5 && tDataExp.GRP <= 8)
                    {
                        this.mSoldierIconArray[i].mNeedShow = true;
                    }
                    else
                    {
                        this.mSoldierIconArray[i].mNeedShow = false;
                    }
                }
            }
            TMainUIManger.Self.mUI.mRight2Title.text = TUITextManager.Self.GetUIText(200574);
        }
    }



    /// <summary>
    /// enable/disable icons when dragging
    /// </summary>
    public void Update()
    {
        // empty
        if (this.mSoldierIconArray == null) return;

        // when dragging
        if (this.mDragPanel.transform.localPosition.y < this.mUpLimit) return;
        // Together with the check above, the loop runs only while the panel's local y is between
        // mUpLimit and mDownLimit inclusive. Outside that range no icon's active state is changed
        // this frame.
        if (this.mDragPanel.transform.localPosition.y > this.mDownLimit) return;

        // check to enable/disable icons 
        for (int i = 0; i < this.mSoldierIconArray.Length; i++)
        {
            // Empty slots in the icon array are skipped.
            if (this.mSoldierIconArray[i] == null) continue;

            // An icon is active only if its world position is inside mIconArea and SetShowHide
            // flagged it. Icons outside the area are deactivated whatever their flag.
            if (mIconArea.Contains(this.mSoldierIconArray[i].transform.position))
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
            else
            {
                this.mSoldierIconArray[i].gameObject.SetActive(false);
            }
        }
    }


    #region "Handler"
    /// <summary>
    /// sort soldiers
    /// </summary>
    /// <param name="iGO"></param>
    public void ChangeBtnEvent(GameObject iGO)
    {
        // Each press moves mSortMode one step along ID, Serial, Element, Group, HP, Atk, RHP,
        // SenTouRyoku and then, outside the material-choice modes, SortForPowerMix, before
        // wrapping to ID. Outside the two material-choice modes, mLastSortMode is set to the new
        // mode. SortName re-sorts after every handled case.
        switch (this.mSortMode)
        {
            case eListSortMode.SortByID:
                this.mSortMode = eListSortMode.SortBySerial;
                if (this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != eListMode.SoldierSoulMixToSoldierList)
                    this.mLastSortMode = eListSortMode.SortBySerial;
                this.SortName();
                break;
            case eListSortMode.SortBySerial:
                this.mSortMode = eListSortMode.SortByElement;
                if (this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != eListMode.SoldierSoulMixToSoldierList)
                    this.mLastSortMode = eListSortMode.SortByElement;
                this.SortName();
                break;
            case eListSortMode.SortByElement:
                this.mSortMode = eListSortMode.SortByGroup;
                if (this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != eListMode.SoldierSoulMixToSoldierList)
                    this.mLastSortMode = eListSortMode.SortByGroup;
                this.SortName();
                break;
            case eListSortMode.SortByGroup:
                this.mSortMode = eListSortMode.SortByHP;
                if (this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != eListMode.SoldierSoulMixToSoldierList)
                    this.mLastSortMode = eListSortMode.SortByHP;
                this.SortName();
                break;
            case eListSortMode.SortByHP:
                this.mSortMode = eListSortMode.SortByAtk;
                if (this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != eListMode.SoldierSoulMixToSoldierList)
                    this.mLastSortMode = eListSortMode.SortByAtk;
                this.SortName();
                break;
            case eListSortMode.SortByAtk:
                this.mSortMode = eListSortMode.SortByRHP;
                if (this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != eListMode.SoldierSoulMixToSoldierList)
                    this.mLastSortMode = eListSortMode.SortByRHP;
                this.SortName();
                break;
            case eListSortMode.SortByRHP:
                this.mSortMode = eListSortMode.SortBySenTouRyoku;
                if (this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != eListMode.SoldierSoulMixToSoldierList)
                    this.mLastSortMode = eListSortMode.SortBySenTouRyoku;
                this.SortName();
                break;
            case eListSortMode.SortBySenTouRyoku:
                // In the two material-choice modes this step skips SortForPowerMix and goes
                // straight back to SortByID.
                if (this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != eListMode.SoldierSoulMixToSoldierList)
                {
                    this.mSortMode = eListSortMode.SortForPowerMix;
                }
                else
                {
                    this.mSortMode = eListSortMode.SortByID;
                    this.mLastSortMode = eListSortMode.SortByID;
                }
                this.SortName();
                break;
            case eListSortMode.SortForPowerMix:
                this.mSortMode = eListSortMode.SortByID;
                if (this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != eListMode.SoldierSoulMixToSoldierList)
                    this.mLastSortMode = eListSortMode.SortByID;
                this.SortName();
                break;
            // For SortMoney, SortParts, SortExp, Lock and Dominance, mSortMode stays the same and
            // the list is sorted again. Outside the material-choice modes, mLastSortMode is set to
            // SortByID.
            case eListSortMode.SortMoney:
                this.mSortMode = eListSortMode.SortMoney;
                if (this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != eListMode.SoldierSoulMixToSoldierList)
                    this.mLastSortMode = eListSortMode.SortByID;
                this.SortName();
                break;
            case eListSortMode.SortParts:
                this.mSortMode = eListSortMode.SortParts;
                if (this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != eListMode.SoldierSoulMixToSoldierList)
                    this.mLastSortMode = eListSortMode.SortByID;
                this.SortName();
                break;

            case eListSortMode.SortExp:
                this.mSortMode = eListSortMode.SortExp;
                if (this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != eListMode.SoldierSoulMixToSoldierList)
                    this.mLastSortMode = eListSortMode.SortByID;
                this.SortName();
                break;
            case eListSortMode.Lock:
                this.mSortMode = eListSortMode.Lock;
                if (this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != eListMode.SoldierSoulMixToSoldierList)
                    this.mLastSortMode = eListSortMode.SortByID;
                this.SortName();
                break;
            case eListSortMode.Dominance:
                this.mSortMode = eListSortMode.Dominance;
                if (this.mListMode != eListMode.PowerMixToSoldierList_ChooseSub && this.mListMode != eListMode.SoldierSoulMixToSoldierList)
                    this.mLastSortMode = eListSortMode.SortByID;
                this.SortName();
                break;
        }
    }

    /// <summary>
    /// batch operation
    /// </summary>
    /// <param name="iGO"></param>
    public void ClearBtnEvent(GameObject iGO)
    {
        // mSelectedList holds indices into mSoldierIconArray. In each case the darken and use
        // marks are removed from every listed icon before the list is emptied, so the marks and
        // the list stay in step. Modes without a case here do nothing.
        int i;
        switch (mListMode)
        {
            case eListMode.PowerMixToSoldierList_ChooseSub:
                for (i = 0; i < this.mSelectedList.Count; i++)
                {
                    this.mSoldierIconArray[this.mSelectedList[i]].SwitchDarken(false);
                    this.mSoldierIconArray[this.mSelectedList[i]].SwitchUseIcon(false);
                }
                this.mSelectedList.Clear();
                UpdatePanel2Info_PowerMixChooseSub();
                break;

            case eListMode.SoldierMenuToSoldierList_SellSoldier:
                for (i = 0; i < this.mSelectedList.Count; i++)
                {
                    this.mSoldierIconArray[this.mSelectedList[i]].SwitchDarken(false);
                    this.mSoldierIconArray[this.mSelectedList[i]].SwitchUseIcon(false);
                }
                this.mSelectedList.Clear();
                UpdatePanel2Info_SellSoldier();
                break;
            // The team modes also call UpdateCheckChangeTeam after the list is emptied, so that
            // check runs on an empty selection before the panel is refreshed.
            case eListMode.TeamBuildToSoldierListForTeam:
                for (i = 0; i < this.mSelectedList.Count; i++)
                {
                    this.mSoldierIconArray[this.mSelectedList[i]].SwitchDarken(false);
                    this.mSoldierIconArray[this.mSelectedList[i]].SwitchUseIcon(false);
                }
                this.mSelectedList.Clear();
                UpdateCheckChangeTeam(); // clear
                UpdatePanel2Info_TeamBuild();
                break;
            case eListMode.PVPTeamBuildToSoldierListForTeam:
                for (i = 0; i < this.mSelectedList.Count; i++)
                {
                    this.mSoldierIconArray[this.mSelectedList[i]].SwitchDarken(false);
                    this.mSoldierIconArray[this.mSelectedList[i]].SwitchUseIcon(false);
                }
                this.mSelectedList.Clear();
                UpdateCheckChangeTeam(); // clear
                UpdatePanel2Info_PVPTeamForTeam();
                break;
            // Like the other cases, this one clears mSelectedList after removing the highlights,
            // and it refreshes the large-sell panel.
            case eListMode.LargeSellToSoldierListForSell:
                for (i = 0; i < this.mSelectedList.Count; i++)
                {
                    this.mSoldierIconArray[this.mSelectedList[i]].SwitchDarken(false);
                    this.mSoldierIconArray[this.mSelectedList[i]].SwitchUseIcon(false);
                }
                this.mSelectedList.Clear();
                UpdatePanel2Info_LargeSellSoldier();
                break;
            // The soul-mix choice is cleared the same way and then refreshes its own panel.
            case eListMode.SoldierSoulMixToSoldierList:
                for (i = 0; i < this.mSelectedList.Count; i++)
                {
                    this.mSoldierIconArray[this.mSelectedList[i]].SwitchDarken(false);
                    this.mSoldierIconArray[this.mSelectedList[i]].SwitchUseIcon(false);
                }
                this.mSelectedList.Clear();
                UpdatePanel2Info_SoldierSoulMixChoose();
                break;
        }


    }

    /// <summary>
    /// last check, then go to filter UI
    /// </summary>
    private void FilterBtnEvent()
    {
        // The static filter mode is set to Soldier before the shared sort and filter screen opens.
        // That screen opens only when the main UI manager exists.
        MSoldierFilterUI.mFilterUIMode = eFilterUIMode.Soldier;
        if (TMainUIManger.Self != null)
        {
            TMainUIManger.Self.mUI.ToSortFilterUI();
        }
    }

    /// <summary>
    /// build Sorting UI 
    /// </summary>
    /// <returns></returns>
    private IEnumerator BuildSoldierSorUI()
    {
        // Open(true, 1) and Open(false, 1) are called before and after the wait for
        // TSoldierSortManager.Init. OpenSoldierSorUI runs only after Init has finished, because it
        // uses TSoldierSortManager.Self.mUI.
        TConnectManager.Self.Open(true, 1);
        yield return StartCoroutine(TSoldierSortManager.Init());
        TConnectManager.Self.Open(false, 1);
        OpenSoldierSorUI();
    }

    /// <summary>
    /// open the Sorting UI
    /// </summary>
    private void OpenSoldierSorUI()
    {
        // TSoldierSortManager.Self must already be set. BuildSoldierSorUI waits for Init before
        // calling this.
        TSoldierSortManager.Self.mUI.ToSoldierSort();
    }
    #endregion
}
