/*
 * Moves the soldier list screen to and from the other soldier screens, and runs the sell flows,
 * the display-mode toggle and the filter-and-sort layout of the icon grid. Most transitions make
 * sure the target manager exists, fill its UI from the current selection, activate it, register it
 * with TMainUIManger's RetrunBack under a name string, and hide this list. Selections are held as
 * positions in mSoldierIconArray, and each icon's mIndex is the index into
 * GManData.mPlayer.ItemAy. SoldierSort reads the filter bits and the two sort keys from
 * TSoldierSortManager when that manager exists. It darkens the icons that fail the filters, orders
 * both groups with Compare and lays the grid out five per row. The Save/Reset helpers keep
 * separate scroll positions and clip ranges for single and multiple selection.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public partial class MSoldierListUI : MBaseUI
{
    #region 武将列表跳转到武将融合
    /// <summary>
    /// Coroutine that fills the fusion screen's sub-material slots from the multi-selection in
    /// selection order, copies the totals gathered here, then swaps screens.
    /// </summary>
    public IEnumerator CallSoldierListToPowerMix_ChooseSub()
    {
        // The fusion manager is created on first use, with the connect overlay shown while its
        // Init coroutine runs.
        if (TSoldierPowerMixManager.Self == null)
        {
            TConnectManager.Self.Open(true, 1);
            yield return MGameSys.DoStartCoroutine(TSoldierPowerMixManager.Init());
            TConnectManager.Self.Close();
        }

        // Slots are cleared first so that a shorter selection leaves no stale entries. Slot i gets
        // the i-th selected icon's player item index.
        TSoldierPowerMixManager.Self.mUI.ClearSub();
        for (int i = 0; i < mSelectedList.Count; i++)
        {
            // mSelectedList holds positions in mSoldierIconArray, not item indices. The icon's
            // mIndex turns a position into an ItemAy index.
            int aIndex = mSoldierIconArray[mSelectedList[i]].mIndex;
            yield return MGameSys.DoStartCoroutine(TSoldierPowerMixManager.Self.mUI.SetSoldierInfo_Sub(aIndex, i));
        }

        // Must run after every slot is filled, because the exp and cost totals handed over next
        // come from this list's own fields.
        UpdatePanel2Info_PowerMixChooseSub();
        TSoldierPowerMixManager.Self.mUI.SetMixExp(mTotalEatExp);
        TSoldierPowerMixManager.Self.mUI.SetCost(mTotalEatCost);
        TSoldierPowerMixManager.Self.mObj.SetActive(true);
        TMainUIManger.Self.mUI.RetrunBack(TSoldierPowerMixManager.Self.mObj, "SoldierListToPowerMix_ChooseSub");

        UnShow();
    }
    #endregion


    #region 武将列表跳转到武将魂合成
    /// <summary>
    /// Same pattern as the fusion jump, but it fills the soul-mix screen's choose slots and then
    /// refreshes that screen's main soldier display.
    /// </summary>
    public IEnumerator CallSoldierListToSoldierSoulMix_ChooseOK()
    {
        if (SoldierSoulMixManager.Self == null)
        {
            TConnectManager.Self.Open(true, 1);
            yield return MGameSys.DoStartCoroutine(SoldierSoulMixManager.Init());
            TConnectManager.Self.Close();
        }

        // Clearing before filling keeps slot numbering aligned with mSelectedList order.
        SoldierSoulMixManager.Self.mUI.ClearChoose();
        for (int i = 0; i < mSelectedList.Count; i++)
        {
            int aIndex = mSoldierIconArray[mSelectedList[i]].mIndex;
            yield return MGameSys.DoStartCoroutine(SoldierSoulMixManager.Self.mUI.SetSelectSoldier(aIndex, i));

        }

        // Re-applies the soul-mix screen's own current item and index, so its main display is
        // redrawn after the choose slots change.
        yield return MGameSys.DoStartCoroutine(SoldierSoulMixManager.Self.mUI.SetSoldierInfo(SoldierSoulMixManager.Self.mUI.mItem, SoldierSoulMixManager.Self.mUI.mIndex));


        UpdatePanel2Info_SoldierSoulMixChoose();
        // Activated only after all slot coroutines have finished, so the screen is never shown
        // half filled.
        SoldierSoulMixManager.Self.mUI.gameObject.SetActive(true);

        // 为了ChooseBack显示效果
        TMainUIManger.Self.mUI.RetrunBack(SoldierSoulMixManager.Self.mUI.gameObject, "SoldierListToSoldierSoulMix");
        UnShow();
    }
    #endregion

    #region 武将列表跳转到武将融合
    /// <summary>
    /// Button handler on the soldier detail view. It stores the single-select scroll state, so the
    /// list can restore it later, before starting the coroutine.
    /// </summary>
    public void SoldierInfoToPowerMixPro(GameObject iGO)
    {
        SaveListPos_Single();
        GMsgCommon.Send_PlayerAction_Msg(StatusIcon.Training);
        MGameSys.DoStartCoroutine(SoldierInfoToPowerMixPro_Coroutine());
    }

    /// <summary>
    /// Sets the highlighted soldier (mSelected) as the main soldier of the fusion-pro screen, then
    /// hides both the detail view and this list.
    /// </summary>
    public IEnumerator SoldierInfoToPowerMixPro_Coroutine()
    {
        if (TSoldierPowerMixManager.Self == null)
        {
            TConnectManager.Self.Open(true, 1);
            yield return MGameSys.DoStartCoroutine(TSoldierPowerMixManager.Init());
            TConnectManager.Self.Close();
        }

        // The black frame is turned off before the new screen opens.
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        // mSelected is an icon position, so it also goes through mIndex.
        int aIndex = mSoldierIconArray[mSelected].mIndex;
        yield return MGameSys.DoStartCoroutine(TSoldierPowerMixManager.Self.mMixProUI.SetSoldierMainIndex(aIndex));
        TSoldierPowerMixManager.Self.mMixProObj.SetActive(true);
        TSoldierInfoManager.Self.mUI.UnShow();
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TSoldierPowerMixManager.Self.mMixProObj, "SoldierInfoToPowerMixPro");
    }
    #endregion

    #region 武将融合返回武将列表
    /// <summary>
    /// Re-opens this list in PowerMixToSoldierList mode. mFunctionName is set before InitListMode,
    /// so the mode setup sees the new name.
    /// </summary>
    public void PowerMixProToSoldierList()
    {
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        TMainUIManger.Self.mUI.mNowUI = this;
        mFunctionName = "SoldierListToSoldierInfo_PowerMix";
        // InitListMode comes before Show so that Show builds the list under the new mode.
        InitListMode(eListMode.PowerMixToSoldierList);

        Show();
        mClearBtn.gameObject.SetActive(true);
    }
    #endregion

    #region 武将列表跳转到武将档
    /// <summary>
    /// Opens the detail view for the tapped icon's item in three-button mode. Only the two
    /// team-build modes get a choose button wired back to this object.
    /// </summary>
    public void SoldierListToSoldierInfo(GameObject iGO)
    {
        MSoldierIcon aIcon = iGO.GetComponent<MSoldierIcon>();
        TSoldierInfoManager.Self.mObj.SetActive(true);
        // The detail fill runs as a coroutine that is not awaited, so Show on the next line can
        // run before the info is complete.
        MGameSys.DoStartCoroutine(TSoldierInfoManager.Self.mUI.SetSoldierInfo(GManData.mPlayer.ItemAy[aIcon.mIndex], string.Empty, MSoldierInfoUI.SoldierInfoMode.ThreeButton));
        TSoldierInfoManager.Self.mUI.Show();
        // In any other list mode the choose button keeps whatever event it had before.
        if (mListMode == eListMode.TeamBuildToSoldierList)
            TSoldierInfoManager.Self.mUI.SetChooseBtnEvent(base.gameObject, "SoldierListToTeamBuild");
        else if (mListMode == eListMode.PVPTeamBuildToSoldierList)
            TSoldierInfoManager.Self.mUI.SetChooseBtnEvent(base.gameObject, "SoldierListToPVPTeamBuild");

    }
    #endregion

    #region 武将导航到各种武将列表

    // 武将导航POPUP  到  武将列表
    public void SoldierMenuToSoldierList()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        MGameSys.DoStartCoroutine(SoldierMenuToSoldierList_Coroutine());
    }

    /// <summary>
    /// Sends the return from the detail list to the list mode that was active. Modes not listed
    /// fall through to the fusion entry.
    /// </summary>
    public void SoldierInfoListToSoldierList()
    {
        switch (mListMode)
        {
            case eListMode.PowerMixToSoldierList_ChooseSub:
                SoldierMenuToSoldierList_PowerMix();
                break;
            case eListMode.SoldierToolToSoldierList:
                SoldierToolToSoldierList();
                break;
            case eListMode.SoldierInfoListToSoldierList:
                SoldierInfoListToSoldierList_Routine();
                break;
            case eListMode.TeamBuildToSoldierList:
                TeamBuildToSoldierList();
                break;
            case eListMode.TeamBuildToSoldierListForLeader:
                TeamBuildToSoldierListForLeader();
                break;
            case eListMode.TeamBuildToSoldierListForTeam:
                TeamBuildToSoldierListForTeam();
                break;
            case eListMode.PVPTeamBuildToSoldierList:
                PVPTeamBuildToSoldierList();
                break;
            case eListMode.PVPTeamBuildToSoldierListForLeader:
                PVPTeamBuildToSoldierListForLeader();
                break;
            case eListMode.PVPTeamBuildToSoldierListForTeam:
                PVPTeamBuildToSoldierListForTeam();
                break;
            case eListMode.LargeSellToSoldierListForSell:
                LargeSellToSoldierListForSell();
                break;
            // Includes PowerMixToSoldierList_ChooseSub and any other unlisted mode, which both end
            // up in SoldierMenuToSoldierList_PowerMix.
            default:
                SoldierMenuToSoldierList_PowerMix();
                break;
        }
    }
    #endregion

    #region 武将列表到强化

    /// <summary>
    /// Stores the single-select scroll state before leaving, so the position can be restored when
    /// the list is shown again.
    /// </summary>
    public void SoldierListToSoldierTool()
    {
        SaveListPos_Single();
        TSoldierToolManager.Self.mUI.gameObject.SetActive(true);
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        TSoldierInfoManager.Self.mUI.UnShow();
        TSoldierListManager.Self.mUI.UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TSoldierToolManager.Self.mUI.gameObject, "SoldierListToSoldierTool");
    }
    #endregion

    #region 武将列表到个性化Overview界面
    /// <summary>
    /// Same as the strengthen jump, but it targets the detail-list overview and does not touch the
    /// soldier detail view.
    /// </summary>
    public void SoldierListToSoldierInfoList()
    {
        SaveListPos_Single();
        TSoldierInfoListManager.Self.mUI.gameObject.SetActive(true);
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        TSoldierListManager.Self.mUI.UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TSoldierInfoListManager.Self.mUI.gameObject, "SoldierListToSoldierInfoList");
       
    }

    #endregion

    #region 武将导航到武将列表
    /// <summary>
    /// Shows the list from the soldier menu popup.
    /// </summary>
    public IEnumerator SoldierMenuToSoldierList_Coroutine()
    {
        // Yields one frame before anything is activated.
        yield return true;

        gameObject.SetActive(true);

        // Opens the connect overlay with the first argument false. Nothing in this method closes
        // it.
        TConnectManager.Self.Open(false, 1);
        MNpcManager.Self.Visible(false);
        Show();
    }
    #endregion

    #region 武将列表返回到武将导航POPUP
    /// <summary>
    /// Back button to the soldier menu popup.
    /// </summary>
    public void SoldierListToSoldierMenu(GameObject iGO)
    {
        // The black frame is cleared only when a soldier detail view exists and is active. The
        // null check guards the case where that manager was never created.
        if ((TSoldierInfoManager.Self != null) && TSoldierInfoManager.Self.mObj.activeSelf)
            TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        TSoldierMenuManager.Self.mObj.SetActive(true);
        TMainUIManger.Self.mUI.RetrunBack(TSoldierMenuManager.Self.mObj, "SoldierListToSoldierMenu");
        UnShow();
    }
    #endregion

    #region 更改队长便捷页面
    /// <summary>
    /// Picks a soldier for the team-build screen. The item index is stored here and, when the
    /// team-build manager exists, also on its UI. The detail view's choose button is then wired to
    /// "SoldierListToTeamBuild".
    /// </summary>
    void SelectOneToCangeSoldier(GameObject iGO)
    {
        MSoldierIcon aIcon = iGO.GetComponent<MSoldierIcon>();
        // Stored narrowed to ushort.
        mSelectedItemIdx = (ushort)aIcon.mIndex;
        if (null != TTeamBuildManager.Self)
            TTeamBuildManager.Self.mUI.mItemIdx = aIcon.mIndex;
        TSoldierInfoManager.Self.mObj.SetActive(true);
        MGameSys.DoStartCoroutine(TSoldierInfoManager.Self.mUI.SetSoldierInfo(GManData.mPlayer.ItemAy[aIcon.mIndex], string.Empty, MSoldierInfoUI.SoldierInfoMode.ThreeButton));
        TSoldierInfoManager.Self.mUI.Show();
        TSoldierInfoManager.Self.mUI.SetChooseBtnEvent(base.gameObject, "SoldierListToTeamBuild");

    }

    /// <summary>
    /// PVP twin of SelectOneToCangeSoldier. It writes to the PVP team-build UI and wires
    /// "SoldierListToPVPTeamBuild".
    /// </summary>
    void SelectOneToCangeSoldierPVP(GameObject iGO)
    {
        MSoldierIcon aIcon = iGO.GetComponent<MSoldierIcon>();
        mSelectedItemIdx = (ushort)aIcon.mIndex;
        if (null != TPVPTeamBuildManager.Self)
            TPVPTeamBuildManager.Self.mUI.mItemIdx = aIcon.mIndex;
        TSoldierInfoManager.Self.mObj.SetActive(true);
        MGameSys.DoStartCoroutine(TSoldierInfoManager.Self.mUI.SetSoldierInfo(GManData.mPlayer.ItemAy[aIcon.mIndex], string.Empty, MSoldierInfoUI.SoldierInfoMode.ThreeButton));
        TSoldierInfoManager.Self.mUI.Show();
        TSoldierInfoManager.Self.mUI.SetChooseBtnEvent(base.gameObject, "SoldierListToPVPTeamBuild");
    }
    #endregion

    #region 显示魂列表

    /// <summary>
    /// Opens the list in soul mode. The function name is set before InitListMode, as in the fusion
    /// return.
    /// </summary>
    public void SoldierMenuToSoldierList_SoldierSoul()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mFunctionName = "SoldierListToOpenSoldierSoul";
        InitListMode(eListMode.SoldierMenuToSoldierList_SoldierSoul);
        Show();
        mClearBtn.gameObject.SetActive(true);
    }
    #endregion

    #region 武将抹杀列表

    /// <summary>
    /// Entry to the sell list from the menu. The confirm and clear buttons are bound by method name
    /// to this object, so the names must match SellSoldier and ClearBtnEvent exactly.
    /// </summary>
    public void SoldierMenuToSoldierList_SellSoldier()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mComfirmBtn.functionName = "SellSoldier";
        mComfirmBtn.target = gameObject;
        mClearBtn.functionName = "ClearBtnEvent";
        mClearBtn.target = gameObject;
        InitListMode(eListMode.SoldierMenuToSoldierList_SellSoldier);
        // Sorting is reset to serial order only on this entry path, and it is set after
        // InitListMode, so it overrides whatever InitListMode chose.
        mSortMode = eListSortMode.SortBySerial;
        Show();

        mClearBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Re-entry after a sale. It rebinds the same buttons but keeps the current sort mode and does
    /// not re-enable the clear button.
    /// </summary>
    public void SellSoldierToSoldierList_SellSoldier()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mComfirmBtn.functionName = "SellSoldier";
        mComfirmBtn.target = gameObject;
        mClearBtn.functionName = "ClearBtnEvent";
        mClearBtn.target = gameObject;
        InitListMode(eListMode.SellSoldierToSoldierList_SellSoldier);
        Show();
    }

    /// <summary>
    /// Confirm button handler. An empty selection does nothing. Otherwise the multi-select scroll
    /// state is saved and the confirmation popup is filled.
    /// </summary>
    public void SellSoldier()
    {
        if (mSelectedList.Count <= 0)
        {
            return;
        }
        // Saved before the confirmation opens, so the list can return to the same scroll position
        // afterwards.
        SaveListPos_Multi();
        MGameSys.DoStartCoroutine(SellSoldierToSellSoldierComfirm());
    }

    /// <summary>
    /// Bulk sell. It shows a two-button box whose text is the hint format filled with the selected
    /// count and mTotalSellGet, followed by a second notice line. Only the confirm callback sends
    /// anything.
    /// </summary>
    public void LargeSellSoldier()
    {
        if (mSelectedList.Count <= 0)
        {
            return;
        }

        // Format arguments: {0} is the number of selected icons and {1} is the total sell value
        // already gathered.
        string aString = string.Format(TUITextManager.Self.GetUIText(UIText.Soldier_Sell_Hint_1), mSelectedList.Count, mTotalSellGet) + "\n" + TUITextManager.Self.GetUIText(UIText.Soldier_Sell_Done_5);
        TInfoBoxData aBoxData = new TInfoBoxData(eBoxType.TwoBtn, TUITextManager.Self.GetUIText(UIText.System_Notice), TUITextManager.Self.GetUIText(UIText.System_Cancel), string.Empty, aString, LargeSellSoldierConfirm, null, true, true, true, string.Empty, null);
        MInfoBox.Self.ShowBox(aBoxData);
    }

    /// <summary>
    /// Callback of the bulk-sell box.
    /// </summary>
    private void LargeSellSoldierConfirm()
    {
        // The count is recorded before the message goes out, so the reply handling can read how
        // many soldiers were sent.
        mLargeSellNum = mSelectedList.Count;
        GMsgSell.Send_LargeSellSolier_Msg();
    }

    /// <summary>
    /// Fills the sell confirmation popup, one slot per selected icon in selection order, then binds
    /// its OK button.
    /// </summary>
    public IEnumerator SellSoldierToSellSoldierComfirm()
    {
        TSoldierSellComfirmManager.Self.mUI.Clear();
        for (int i = 0; i < mSelectedList.Count; i++)
        {
            // Each slot fill is awaited, so slots fill strictly in order.
            yield return MGameSys.DoStartCoroutine(TSoldierSellComfirmManager.Self.mUI.SetSoldier(i, mSoldierIconArray[mSelectedList[i]].mIndex));
        }

        // OK is bound by name to SoldierListToSellSoldier on this object.
        TSoldierSellComfirmManager.Self.mUI.SetOkBtnEvent(gameObject, "SoldierListToSellSoldier");
        TSoldierSellComfirmManager.Self.mUI.Show();
    }

    /// <summary>
    /// OK handler of the confirmation popup. It hides the popup, registers this object with
    /// RetrunBack under "GoSellSoldier" and hides the list.
    /// </summary>
    public void SoldierListToSellSoldier()
    {
        TSoldierSellComfirmManager.Self.mUI.UnShow();
        TMainUIManger.Self.mUI.RetrunBack(gameObject, "GoSellSoldier");

        UnShowVisible();
    }

    /// <summary>
    /// Sends the sell message. It takes no arguments, so the message content comes from state
    /// outside this method.
    /// </summary>
    public void GoSellSoldier()
    {
        GMsgSell.Send_SellSolier_Msg();
    }
    #endregion

    #region Show完成
    /// <summary>
    /// Called when showing completes.
    /// </summary>
    public void ShowFinish()
    {
        // Passing false to RestrictWithinBounds.
        mDragPanel.RestrictWithinBounds(false);

        // Runs only while the new-user-guide mark is not set. Step Run2_5 moves to Run2_6 and
        // Run2_7 moves to Run3_2. Any other step is left as it is.
        if (GMark.Is(GManData.mPlayer.GameMark, (int)eGameMark.NewUserGuide) == false)
        {
            if (MNewUserGuide.Self.mStep == MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_5)
            {
                MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_6;
            }
            else if (MNewUserGuide.Self.mStep == MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_7)
            {
                MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run3_2;
            }
        }
    }
    #endregion

    // 判断两个ITEM是否全等
    private bool IsIdentical(TSaveItem iItem1, TSaveItem iItem2)
    {
        // Field-by-field equality of two saved items: ID, level, stats, skill levels, bonuses,
        // marks, stack count and equipment. It returns false at the first difference.
        if (iItem1.ID != iItem2.ID)
        {
            return false;
        }
        if (iItem1.Lv != iItem2.Lv)
        {
            return false;
        }
        if (iItem1.AST2 != iItem2.AST2)
        {
            return false;
        }
        if (iItem1.Experience != iItem2.Experience)
        {
            return false;
        }
        if (iItem1.NSkillLv != iItem2.NSkillLv)
        {
            return false;
        }
        if (iItem1.ASkillLv != iItem2.ASkillLv)
        {
            return false;
        }
        if (iItem1.HPLv != iItem2.HPLv)
        {
            return false;
        }
        if (iItem1.RHPLv != iItem2.RHPLv)
        {
            return false;
        }
        if (iItem1.ATKLv != iItem2.ATKLv)
        {
            return false;
        }
        if (iItem1.FWP != iItem2.FWP)
        {
            return false;
        }
        if (iItem1.EMK != iItem2.EMK)
        {
            return false;
        }
        // Equipment arrays are compared only when both exist, by length and then element by
        // element.
        if (iItem1.EquipAy != null && iItem2.EquipAy != null)
        {
            if (iItem1.EquipAy.Length != iItem2.EquipAy.Length)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < iItem1.EquipAy.Length; i++)
                {
                    if (iItem1.EquipAy[i] != iItem2.EquipAy[i])
                    {
                        return false;
                    }
                }
            }
        }
        else
        {
            // If either EquipAy is null the items count as different, even when both are null.
            return false;
        }
        if (iItem1.Mark != iItem2.Mark)
        {
            return false;
        }
        if (iItem1.Mark2 != iItem2.Mark2)
        {
            return false;
        }
        if (iItem1.NumStack != iItem2.NumStack)
        {
            return false;
        }
        if (iItem1.HpBonus != iItem2.HpBonus)
        {
            return false;
        }
        if (iItem1.AtkBonus != iItem2.AtkBonus)
        {
            return false;
        }
        if (iItem1.RhpBonus != iItem2.RhpBonus)
        {
            return false;
        }
        return true;
    }

    #region 武将界面显示格式按键响应
    /// <summary>
    /// Cycles the display filter All → Soldier → Exp → All and updates the title text to match. It
    /// then rebuilds the scroll frame, limits and hit area for the new child count, and re-sorts.
    /// </summary>
    public void ChangeShowModeEvent()
    {
        // Any other mShowMode value leaves the mode unchanged, but the layout below still runs.
        switch (mShowMode)
        {
            case eListShowMode.All:
                TMainUIManger.Self.mUI.mRight2Title.text = TUITextManager.Self.GetUIText(ListShowWordText.SoldierOnly);
                mShowMode = eListShowMode.Soldier;
                // In the fusion sub-choose and soul-mix modes the cycle changes only the current
                // mode, so mLastShowMode keeps the value from the other lists.
                if ((mListMode != eListMode.PowerMixToSoldierList_ChooseSub) && (mListMode != eListMode.SoldierSoulMixToSoldierList))
                {
                    mLastShowMode = eListShowMode.Soldier;
                }
                break;
            case eListShowMode.Soldier:
                TMainUIManger.Self.mUI.mRight2Title.text = TUITextManager.Self.GetUIText(ListShowWordText.ExpOnly);
                mShowMode = eListShowMode.Exp;
                if ((mListMode != eListMode.PowerMixToSoldierList_ChooseSub) && (mListMode != eListMode.SoldierSoulMixToSoldierList))
                {
                    mLastShowMode = eListShowMode.Exp;
                }
                break;
            case eListShowMode.Exp:
                TMainUIManger.Self.mUI.mRight2Title.text = TUITextManager.Self.GetUIText(ListShowWordText.ExpAndSoldier);
                mShowMode = eListShowMode.All;
                if ((mListMode != eListMode.PowerMixToSoldierList_ChooseSub) && (mListMode != eListMode.SoldierSoulMixToSoldierList))
                {
                    mLastShowMode = eListShowMode.All;
                }
                break;
        }
        // Must run before the limits below, because it decides which grid children exist for the
        // row count.
        SetShowHide();
        mDragPanelFrame.transform.localPosition = new Vector3(-16, 0, 0);
        // Scroll position and clip range return to the same defaults that ResetListPos_Single and
        // ResetListPos_Multi use for each select mode.
        switch (mSelectMode)
        {
            case eListSelectMode.Single:
                mDragPanelFrame.GetComponent<UIPanel>().clipRange = new Vector4(0, -50, 650, 600);
                break;
            case eListSelectMode.Multiple:
                mDragPanelFrame.GetComponent<UIPanel>().clipRange = new Vector4(0, 12, 650, 476);
                break;
        }
        // Rows = childCount / maxPerLine + 1, in integer division. mDownLimit is the height of the
        // rows beyond the first five. Example: 40 children, 5 per line gives 9 rows, so mDownLimit
        // = 4 × cellHeight. With 23 children it is 0.
        mUpLimit = 0;
        if (mSoldierIconArray != null)
        {
            // The box collider spans the same row count: its size is rows × cellHeight high and
            // its centre sits half that below y = 60.
            mDownLimit = mUpLimit + mGridPanel.cellHeight * (mGridPanel.transform.childCount / mGridPanel.maxPerLine + 1 - 5);
        }
        (mGridPanelFrame.collider as BoxCollider).center = new Vector3(225, 60 - mGridPanel.cellHeight * (mGridPanel.transform.childCount / mGridPanel.maxPerLine + 1) / 2, 0);
        (mGridPanelFrame.collider as BoxCollider).size = new Vector3(800, mGridPanel.cellHeight * (mGridPanel.transform.childCount / mGridPanel.maxPerLine + 1), 1);
        // Re-sorts and then resets the drag panel, so the list starts at the top after the change.
        SortName();
        mDragPanel.ResetPosition();
    }

    /// <summary>
    /// Default single-select scroll position and clip range, the same values that
    /// ChangeShowModeEvent applies.
    /// </summary>
    private void ResetListPos_Single()
    {
        mSingleSelectListPos = new Vector3(-16, 0, 0);
        mSingleSelectListClipRange = new Vector4(0, -50, 650, 600);
    }

    private void ResetListPos_Multi()
    {
        mMultiSelectListPos = new Vector3(-16, 0, 0);
        mMultiSelectListClipRange = new Vector4(0, 12, 650, 476);
    }

    /// <summary>
    /// Snapshot of the current drag-frame position and clip range, taken before leaving the list.
    /// SoldierSort restores the single-select copy each time it lays out.
    /// </summary>
    private void SaveListPos_Single()
    {
        mSingleSelectListPos = mDragPanelFrame.transform.localPosition;
        mSingleSelectListClipRange = mDragPanelFrame.GetComponent<UIPanel>().clipRange;
    }

    private void SaveListPos_Multi()
    {
        mMultiSelectListPos = mDragPanelFrame.transform.localPosition;
        mMultiSelectListClipRange = mDragPanelFrame.GetComponent<UIPanel>().clipRange;
    }

    #endregion

    #region 武将列表排序按功能分类

    /// <summary>
    /// Icon at the single-selection position mSelected.
    /// </summary>
    public MSoldierIcon GetSelectSoldier()
    {
        return mSoldierIconArray[mSelected];
    }
    #endregion

    #region 武将列表排序
    /// <summary>
    /// Filters and orders the icons. Icons whose element matches any set element bit move on, and
    /// of those, icons whose kind matches any set kind bit form the lit group. The rest form the
    /// darkened group. Both groups are ordered by Compare, laid out lit first, and the grid is
    /// positioned.
    /// </summary>
    public void SoldierSort()
    {
        // The names run the other way round: aTmpSoldierAyHide ends up as the lit icons
        // (SwitchDarken(false)) and aTmpSoldierAyUnHide as the darkened ones.
        List<MSoldierIcon> aTmpSoldierAyHide = new List<MSoldierIcon>();
        List<MSoldierIcon> aTmpSoldierAyUnHide = new List<MSoldierIcon>();
        List<MSoldierIcon> aTmpSoldierAyRemainder = new List<MSoldierIcon>();
        // Null slots in mSoldierIconArray are skipped.
        for (int a = 0; a < mSoldierIconArray.Length; a++)
        {
            if (mSoldierIconArray[a] != null)
            {
                aTmpSoldierAyUnHide.Add(mSoldierIconArray[a]);
            }
        }

        TFileMonsterDataC tmpData;

        // Tracks whether any element bit was set. With no bits set the element filter passes
        // everything.
        bool isSelect = false;
        for (int aElementLoop = 0; aElementLoop < mSoldierElementCount; aElementLoop++)
        {
            byte aElementSelectMark = 0;
            if (TSoldierSortManager.Self != null)
            {
                aElementSelectMark = TSoldierSortManager.Self.mUI.SortMark.Element;
            }
            // Without TSoldierSortManager the mark stays 0, no bits match, and both filters pass
            // every icon, so the whole list is lit.
            if (GMark.Is(aElementSelectMark, aElementLoop))
            {
                isSelect = true;
                int aElementLeftCount = 0;
                // In-place filtering: the loop runs the original Count times, and the index
                // advances only when an icon stays. Example: [A,B,C] with B matching: A stays
                // (index 1), B is removed (index still 1), C stays.
                for (int i = aTmpSoldierAyUnHide.Count, a = 0; a < i; a++)
                {
                    bool aIsMeetTerm = false;

                    tmpData = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[aTmpSoldierAyUnHide[aElementLeftCount].mIndex].ID);
                    // Bit positions 0 through 4 map to EME values 2, 3, 1, 5 and 4 in that order.
                    // Icons with any other EME never pass a set element bit.
                    if (aElementLoop == 0 && tmpData.EME == 2)
                    {
                        aIsMeetTerm = true;
                    }
                    else if (aElementLoop == 1 && tmpData.EME == 3)
                    {
                        aIsMeetTerm = true;
                    }
                    else if (aElementLoop == 2 && tmpData.EME == 1)
                    {
                        aIsMeetTerm = true;
                    }
                    else if (aElementLoop == 3 && tmpData.EME == 5)
                    {
                        aIsMeetTerm = true;
                    }
                    else if (aElementLoop == 4 && tmpData.EME == 4)
                    {
                        aIsMeetTerm = true;
                    }
                    // Matches move to the remainder list. The removal is why the index does not
                    // advance in that case.
                    if (aIsMeetTerm)
                    {
                        aTmpSoldierAyRemainder.Add(aTmpSoldierAyUnHide[aElementLeftCount]);
                        aTmpSoldierAyUnHide.RemoveAt(aElementLeftCount);
                    }
                    else
                    {
                        aElementLeftCount++;
                    }
                }
            }
        }
        // No element bit set means every icon passes the element filter.
        if (!isSelect)
        {
            for (int i = 0; i < aTmpSoldierAyUnHide.Count; i++)
            {
                aTmpSoldierAyRemainder.Add(aTmpSoldierAyUnHide[i]);
            }
            aTmpSoldierAyUnHide.Clear();
        }

        // The second filter works the same way, over the icons that passed the element filter.
        bool isSelect2 = false;
        for (int aKindLoop = 0; aKindLoop < mSoldierKindCount; aKindLoop++)
        {
            byte aKindSelectMark = 0;
            if (TSoldierSortManager.Self != null)
            {
                aKindSelectMark = TSoldierSortManager.Self.mUI.SortMark.Kind;
            }
            if (GMark.Is(aKindSelectMark, aKindLoop))
            {
                isSelect2 = true;
                int aKindLeftCount = 0;
                for (int i = aTmpSoldierAyRemainder.Count, a = 0; a < i; a++)
                {
                    bool aIsMeetTerm = false;

                    tmpData = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[aTmpSoldierAyRemainder[aKindLeftCount].mIndex].ID);
                    // Kind bit 0 takes GRP up to 4. Bits 1 to 4 take GRP 5, 7, 6 and 8 in that
                    // order.
                    if (aKindLoop == 0 && tmpData.GRP <= 4)
                    {
                        aIsMeetTerm = true;
                    }
                    else if (aKindLoop == 1 && tmpData.GRP == 5)
                    {
                        aIsMeetTerm = true;
                    }
                    else if (aKindLoop == 2 && tmpData.GRP == 7)
                    {
                        aIsMeetTerm = true;
                    }
                    else if (aKindLoop == 3 && tmpData.GRP == 6)
                    {
                        aIsMeetTerm = true;
                    }
                    else if (aKindLoop == 4 && tmpData.GRP == 8)
                    {
                        aIsMeetTerm = true;
                    }

                    if (aIsMeetTerm)
                    {
                        aTmpSoldierAyHide.Add(aTmpSoldierAyRemainder[aKindLeftCount]);
                        aTmpSoldierAyRemainder.RemoveAt(aKindLeftCount);
                    }
                    else
                    {
                        aKindLeftCount++;
                    }
                }
            }
        }

        // No kind bit set means every remaining icon passes.
        if (!isSelect2)
        {
            for (int i = 0; i < aTmpSoldierAyRemainder.Count; i++)
            {
                aTmpSoldierAyHide.Add(aTmpSoldierAyRemainder[i]);
            }
            aTmpSoldierAyRemainder.Clear();
        }

        // Icons that passed the element filter but failed the kind filter join the darkened group.
        for (int i = 0; i < aTmpSoldierAyRemainder.Count; i++)
        {
            aTmpSoldierAyUnHide.Add(aTmpSoldierAyRemainder[i]);
        }

        // Each group is sorted on its own, so sort order never moves an icon across the lit/dark
        // boundary.
        aTmpSoldierAyHide.Sort(Compare);
        aTmpSoldierAyUnHide.Sort(Compare);

        // Lit icons get SwitchDarken(false) and the others get true.
        for (int a = 0; a < aTmpSoldierAyHide.Count; a++)
        {
            aTmpSoldierAyHide[a].SwitchDarken(false);
        }

        for (int a = 0; a < aTmpSoldierAyUnHide.Count; a++)
        {
            aTmpSoldierAyUnHide[a].SwitchDarken(true);
        }

        // Final order: lit icons first, then darkened ones. SwitchShowNumber runs only on these,
        // not on the extend or empty icons added after.
        List<MSoldierIcon> aTmpSoldierAy = new List<MSoldierIcon>();
        for (int a = 0; a < aTmpSoldierAyHide.Count; a++)
        {
            aTmpSoldierAy.Add(aTmpSoldierAyHide[a]);
        }
        for (int a = 0; a < aTmpSoldierAyUnHide.Count; a++)
        {
            aTmpSoldierAy.Add(aTmpSoldierAyUnHide[a]);
        }

        for (int a = 0; a < aTmpSoldierAy.Count; a++)
        {
            SwitchShowNumber(aTmpSoldierAy[a]);
        }

        // The extend icon always goes last.
        if (mSoldierIconExtend != null)
        {
            aTmpSoldierAy.Add(mSoldierIconExtend);
        }

        // An active empty icon is put first and moves every soldier one cell along.
        if (mSoldierIconEmpty != null && (mSoldierIconEmpty.gameObject.activeSelf))
        {
            aTmpSoldierAy.Insert(0, mSoldierIconEmpty);
        }

        // Five per row, 120 units apart. Example: position 7 goes to (240, -120), the third column
        // of the second row.
        for (int a = 0; a < aTmpSoldierAy.Count; a++)
        {
            aTmpSoldierAy[a].gameObject.LocalPostion(new Vector3(120 * (a % 5), -120 * (a / 5), 0));
        }

        // Always restores the single-select snapshot, whatever the select mode.
        mDragPanelFrame.transform.localPosition = mSingleSelectListPos;

        mDragPanelFrame.GetComponent<UIPanel>().clipRange = mSingleSelectListClipRange;
    }

    // 进行两两比较
    private int Compare(MSoldierIcon iSoldier1, MSoldierIcon iSoldier2)
    {
        // Comparison for List.Sort over two keys, First and then Second. A tie on both returns 0.
        // Without the sort manager the keys default to 0 and SortBySerial.
        byte aFirst = 0;
        if (TSoldierSortManager.Self != null)
        {
            aFirst = TSoldierSortManager.Self.mUI.SortMark.First;
        }
        // The default second key is cast from eSoldierSortMode, so the enum values must line up
        // with the case numbers below.
        byte aSecond = (byte)eSoldierSortMode.SortBySerial;
        if (TSoldierSortManager.Self != null)
        {
            aSecond = TSoldierSortManager.Self.mUI.SortMark.Second;
        }
        byte aMode = 0;
        // Pass 0 uses the first key and pass 1 the second. A key value with no case adds no
        // ordering.
        for (int b = 0; b < 2; b++)
        {
            if (b == 0)
            {
                aMode = aFirst;
            }
            else
            {
                aMode = aSecond;
            }
            switch (aMode)
            {
                // Mode 0 puts higher mSerial2 first, then higher mSerial, then higher mSerial3.
                case 0:
                    if (iSoldier1.mSerial2 > iSoldier2.mSerial2)
                    {
                        return -1;
                    }
                    if (iSoldier1.mSerial2 < iSoldier2.mSerial2)
                    {
                        return 1;
                    }
                    if (iSoldier1.mSerial > iSoldier2.mSerial)
                    {
                        return -1;
                    }
                    if (iSoldier1.mSerial < iSoldier2.mSerial)
                    {
                        return 1;
                    }
                    if (iSoldier1.mSerial3 > iSoldier2.mSerial3)
                    {
                        return -1;
                    }
                    if (iSoldier1.mSerial3 < iSoldier2.mSerial3)
                    {
                        return 1;
                    }
                    break;
                // Element (1) and group (2) sort ascending. Modes 3 to 8 and 10 sort descending,
                // so larger values come first.
                case 1:
                    if (GetElement(iSoldier1) < GetElement(iSoldier2))
                    {
                        return -1;
                    }
                    if (GetElement(iSoldier1) > GetElement(iSoldier2))
                    {
                        return 1;
                    }
                    break;
                case 2:
                    if (GetGroup(iSoldier1) < GetGroup(iSoldier2))
                    {
                        return -1;
                    }
                    if (GetGroup(iSoldier1) > GetGroup(iSoldier2))
                    {
                        return 1;
                    }
                    break;
                case 3:
                    if (GetAtk(iSoldier1) > GetAtk(iSoldier2))
                    {
                        return -1;
                    }
                    if (GetAtk(iSoldier1) < GetAtk(iSoldier2))
                    {
                        return 1;
                    }
                    break;
                case 4:
                    if (GetHp(iSoldier1) > GetHp(iSoldier2))
                    {
                        return -1;
                    }
                    if (GetHp(iSoldier1) < GetHp(iSoldier2))
                    {
                        return 1;
                    }
                    break;
                case 5:
                    if (GetRHp(iSoldier1) > GetRHp(iSoldier2))
                    {
                        return -1;
                    }
                    if (GetRHp(iSoldier1) < GetRHp(iSoldier2))
                    {
                        return 1;
                    }
                    break;
                case 6:
                    if (GetDominance(iSoldier1) > GetDominance(iSoldier2))
                    {
                        return -1;
                    }
                    if (GetDominance(iSoldier1) < GetDominance(iSoldier2))
                    {
                        return 1;
                    }
                    break;
                case 7:
                    if (GetLv(iSoldier1) > GetLv(iSoldier2))
                    {
                        return -1;
                    }
                    if (GetLv(iSoldier1) < GetLv(iSoldier2))
                    {
                        return 1;
                    }
                    break;
                case 8:
                    if (GetStar(iSoldier1) > GetStar(iSoldier2))
                    {
                        return -1;
                    }
                    if (GetStar(iSoldier1) < GetStar(iSoldier2))
                    {
                        return 1;
                    }
                    break;
                case 9:
                    // Mode 9 depends on the list mode: fusion sub-choose puts the highest
                    // GetBestMix first, and every other mode sorts ascending by GetType.
                    if (TSoldierListManager.Self.mUI.mListMode == eListMode.PowerMixToSoldierList_ChooseSub)
                    {
                        if (GetBestMix(iSoldier1) > GetBestMix(iSoldier2))
                        {
                            return -1;
                        }
                        if (GetBestMix(iSoldier1) < GetBestMix(iSoldier2))
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        if (GetType(iSoldier1) < GetType(iSoldier2))
                        {
                            return -1;
                        }
                        if (GetType(iSoldier1) > GetType(iSoldier2))
                        {
                            return 1;
                        }
                    }
                    break;
                case 10:
                    if (GetFightStrength(iSoldier1) > GetFightStrength(iSoldier2))
                    {
                        return -1;
                    }
                    if (GetFightStrength(iSoldier1) < GetFightStrength(iSoldier2))
                    {
                        return 1;
                    }
                    break;
            }
        }
        // Equal on both keys. List.Sort is unstable, so such icons can change order between calls.
        return 0;
    }

    /// <summary>
    /// Chooses the stat each icon shows under its portrait from the sort keys, then sets the number
    /// flag from SortMark.Special.
    /// </summary>
    private void SwitchShowNumber(MSoldierIcon iSoldier)
    {
        byte aFirst = 0;
        byte aSecond = (byte)eSoldierSortMode.SortBySerial;
        byte aSpecial = 0;
        if (TSoldierSortManager.Self != null)
        {
            aFirst = TSoldierSortManager.Self.mUI.SortMark.First;
            aSecond = TSoldierSortManager.Self.mUI.SortMark.Second;
            aSpecial = TSoldierSortManager.Self.mUI.SortMark.Special;
        }

        // The first key picks the stat. Modes 0 and 7 to 9 show the level.
        switch (aFirst)
        {
            case 0:
                iSoldier.ShowLV(GetLv(iSoldier));
                break;
            case 1:
                // When the first key is element (1), which has no number to show, the second key
                // decides. Element, level, star and type all fall back to the level.
                switch (aSecond)
                {
                    case 0:
                        iSoldier.ShowLV(GetLv(iSoldier));
                        break;
                    case 2:
                        iSoldier.ShowGroup(GetGroup(iSoldier));
                        break;
                    case 3:
                        iSoldier.ShowATK(GetAtk(iSoldier));
                        break;
                    case 4:
                        iSoldier.ShowHP(GetHp(iSoldier));
                        break;
                    case 5:
                        iSoldier.ShowRHP(GetRHp(iSoldier));
                        break;
                    case 6:
                        iSoldier.ShowDominance(GetDominance(iSoldier));
                        break;
                    case 1:
                    case 7:
                    case 8:
                    case 9:
                        iSoldier.ShowLV(GetLv(iSoldier));
                        break;
                    case 10:
                        iSoldier.ShowSenTouRyoku(GetFightStrength(iSoldier));
                        break;
                }

                break;
            case 2:
                iSoldier.ShowGroup(GetGroup(iSoldier));
                break;
            case 3:
                iSoldier.ShowATK(GetAtk(iSoldier));
                break;
            case 4:
                iSoldier.ShowHP(GetHp(iSoldier));
                break;
            case 5:
                iSoldier.ShowRHP(GetRHp(iSoldier));
                break;
            case 6:
                iSoldier.ShowDominance(GetDominance(iSoldier));
                break;
            case 7:
            case 8:
            case 9:
                iSoldier.ShowLV(GetLv(iSoldier));
                break;
            case 10:
                iSoldier.ShowSenTouRyoku(GetFightStrength(iSoldier));
                break;
        }

        // Runs after every first-key branch, including key values with no case, which leave the
        // shown stat unchanged.
        iSoldier.ShowUpNumber(aSpecial);
    }

    /// <summary>
    /// Element value (EME) from the monster data record for the icon's item ID. Compare calls this
    /// once per comparison, so the lookup runs on every call.
    /// </summary>
    private int GetElement(MSoldierIcon iSoldier)
    {
        return TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[iSoldier.mIndex].ID).EME;
    }

    /// <summary>
    /// Group value (GRP) from the same monster data lookup, used for ascending order in mode 2.
    /// </summary>
    private int GetGroup(MSoldierIcon iSoldier)
    {
        return TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[iSoldier.mIndex].ID).GRP;
    }

    #endregion
}
