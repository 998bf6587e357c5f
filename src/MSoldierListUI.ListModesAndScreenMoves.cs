/*
 * Fills the list screen's info panel, switches the soldier list between single and multiple
 * selection, rebuilds one soldier icon, and moves between the list and the team-build, PvP
 * team-build, large-sell, power-mix and soldier-soul screens. Each entry method sets the shared
 * state: it makes this UI current, stores mFunctionName, points the confirm and clear buttons at
 * one of this class's methods, then calls InitListMode and Show. Selections live in mSelectedList
 * as positions in mSoldierIconArray, and each icon's mIndex in turn indexes
 * GManData.mPlayer.ItemAy. Exit methods re-activate the target screen before UnShow and then
 * register it through RetrunBack.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class MSoldierListUI : MBaseUI
{
    #region ShowPanel Information

    //NewInfoPanel
    public void UpdatePanel2Info_LargeSellSoldier()
    {
        // mTotalSellGet is a field, not a local, so it must be zeroed here or each call would add
        // onto the last total.
        mTotalSellGet = 0;

        // Sums SEC times level over all selections; e.g. one soldier with SEC 100 at Lv 3 and one
        // with SEC 50 at Lv 2 give 300 + 100 = 400. An empty selection shows 0.
        for (int i = 0; i < mSelectedList.Count; i++)
        {
            // Two lookups: the selection entry is a position in mSoldierIconArray, and that icon's
            // mIndex is the slot in the player's ItemAy.
            int aVal = mSelectedList[i];
            int aIndex = mSoldierIconArray[aVal].mIndex;
            var aItem = GManData.mPlayer.ItemAy[aIndex];

            TFileMonsterDataC aMonster = TFileMonster.Self.mMonster.FindData(aItem.ID);
            mTotalSellGet += aMonster.SEC * aItem.Lv;
        }


        // Row 3 shows the sale total and row 1 shows the number of selected soldiers; row 2 is not
        // touched here.
        this.mInfoPanelLabel_3_1.text = "<color=#000000>"
            + TUITextManager.Self.GetUIText(10189) + ":" + "</color>";
        this.mInfoPanelLabel_3_2.text = mTotalSellGet.ToString();

        this.mInfoPanelLabel_1_1.text = "<color=#000000>"
            + TUITextManager.Self.GetUIText(10190) + ":" + "</color>";
        this.mInfoPanelLabel_1_2.text = mSelectedList.Count.ToString();
    }

    /// <summary>
    /// Totals HP, attack and RE over the selected soldiers, each stat being the monster's own value
    /// from Puzzle.CalcStats plus what one equipment slot adds.
    /// </summary>
    public void UpdatePanel2Info_TeamBuild()
    {
        int aHP = 0;
        int aAT = 0;
        int aRE = 0;
        for (int i = 0; i < mSelectedList.Count; i++)
        {
            // Same two-step lookup as the sell total: selection position, then icon mIndex, then
            // the ItemAy entry.
            var aItem = GManData.mPlayer.ItemAy[mSoldierIconArray[mSelectedList[i]].mIndex];

            TFileMonsterDataC aMonster = TFileMonster.Self.mMonster.FindData(aItem.ID);

            // HP comes from the monster table's HP, MHP and HPM values, scaled by the item's
            // level, its Mark and HpBonus.
            aHP += Puzzle.CalcStats(
            aMonster.HP, aMonster.MHP, aMonster.HPM,
            aItem.Lv, aMonster.MLV, aItem.Mark, aItem.HpBonus, (byte)Puzzle.eStatsType.HP);

            // A nonzero EquipAy entry is a 1-based index into EItemAy, so 0 means an empty slot
            // and the value must be reduced by one before indexing. Slot 1 adds to HP.
            if (aItem.EquipAy[1] != 0)
            {
                TSaveEItem aEItem1 = GManData.mPlayer.EItemAy[aItem.EquipAy[1] - 1];
                TFileEquipDataC aEquip1 = TEquip.Self.mData.FindData(aEItem1.ID);
                // The refine entry is looked up by the equipment's AddLv and passed to
                // CalcToolStats with the equipment table row and the saved equipment item.
                TWeaponRefineStatusAdd aWeaponRefineStatusAdd1 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aEItem1.AddLv);

                aHP += Puzzle.CalcToolStats(aEquip1, aWeaponRefineStatusAdd1, aEItem1);
            }

            // RE uses RhpBonus; its equipment bonus comes from slot 2.
            aRE += Puzzle.CalcStats(
                        aMonster.REB, aMonster.MRE, aMonster.REM,
                        aItem.Lv, aMonster.MLV, aItem.Mark, aItem.RhpBonus, (byte)Puzzle.eStatsType.RE);

            if (aItem.EquipAy[2] != 0)
            {
                TSaveEItem aEItem2 = GManData.mPlayer.EItemAy[aItem.EquipAy[2] - 1];
                TFileEquipDataC aEquip2 = TEquip.Self.mData.FindData(aEItem2.ID);
                TWeaponRefineStatusAdd aWeaponRefineStatusAdd2 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aEItem2.AddLv);

                aRE += Puzzle.CalcToolStats(aEquip2, aWeaponRefineStatusAdd2, aEItem2);
            }

            // Attack uses AtkBonus; its equipment bonus comes from slot 0.
            aAT += Puzzle.CalcStats(
            aMonster.ATB, aMonster.MAT, aMonster.ATM,
            aItem.Lv, aMonster.MLV, aItem.Mark, aItem.AtkBonus, (byte)Puzzle.eStatsType.AT);

            if (aItem.EquipAy[0] != 0)
            {
                TSaveEItem aEItem0 = GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1];
                TFileEquipDataC aEquip0 = TEquip.Self.mData.FindData(aEItem0.ID);
                TWeaponRefineStatusAdd aWeaponRefineStatusAdd0 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aEItem0.AddLv);
                int BonusValue = Puzzle.CalcToolStats(aEquip0, aWeaponRefineStatusAdd0, aEItem0);
               
                aAT += BonusValue;
            }
        }
        // Rows 1, 2 and 3 get HP, attack and RE in that order, each label in black through
        // ToHtmlColor. With nothing selected all three show 0.
        mInfoPanelLabel_1_1.text = TUITextManager.Self.GetUIText(200238).ToHtmlColor("#000000");
        mInfoPanelLabel_1_2.text = aHP.ToString();

        mInfoPanelLabel_2_1.text = TUITextManager.Self.GetUIText(200246).ToHtmlColor("#000000");
        mInfoPanelLabel_2_2.text = aAT.ToString();

        mInfoPanelLabel_3_1.text = TUITextManager.Self.GetUIText(200247).ToHtmlColor("#000000");
        mInfoPanelLabel_3_2.text = aRE.ToString();


    }

    /// <summary>
    /// Builds the same three totals from the same selection and data sources as
    /// UpdatePanel2Info_TeamBuild and writes them to the same labels.
    /// </summary>
    public void UpdatePanel2Info_PVPTeamForTeam()
    {
        int aHP = 0;
        int aAT = 0;
        int aRE = 0;
        for (int i = 0; i < mSelectedList.Count; i++)
        {
            var aItem = GManData.mPlayer.ItemAy[mSoldierIconArray[mSelectedList[i]].mIndex];

            TFileMonsterDataC aMonster = TFileMonster.Self.mMonster.FindData(aItem.ID);

            aHP += Puzzle.CalcStats(
            aMonster.HP, aMonster.MHP, aMonster.HPM,
            aItem.Lv, aMonster.MLV, aItem.Mark, aItem.HpBonus, (byte)Puzzle.eStatsType.HP);

            // Slot 1 feeds HP, slot 2 RE and slot 0 attack, each as a 1-based EItemAy index where
            // 0 means empty.
            if (aItem.EquipAy[1] != 0)
            {
                TSaveEItem aEItem1 = GManData.mPlayer.EItemAy[aItem.EquipAy[1] - 1];
                TFileEquipDataC aEquip1 = TEquip.Self.mData.FindData(aEItem1.ID);
                TWeaponRefineStatusAdd aWeaponRefineStatusAdd1 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aEItem1.AddLv);

                aHP += Puzzle.CalcToolStats(aEquip1, aWeaponRefineStatusAdd1, aEItem1);
            }

            aRE += Puzzle.CalcStats(
                        aMonster.REB, aMonster.MRE, aMonster.REM,
                        aItem.Lv, aMonster.MLV, aItem.Mark, aItem.RhpBonus, (byte)Puzzle.eStatsType.RE);

            if (aItem.EquipAy[2] != 0)
            {
                TSaveEItem aEItem2 = GManData.mPlayer.EItemAy[aItem.EquipAy[2] - 1];
                TFileEquipDataC aEquip2 = TEquip.Self.mData.FindData(aEItem2.ID);
                TWeaponRefineStatusAdd aWeaponRefineStatusAdd2 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aEItem2.AddLv);

                aRE += Puzzle.CalcToolStats(aEquip2, aWeaponRefineStatusAdd2, aEItem2);
            }

            aAT += Puzzle.CalcStats(
            aMonster.ATB, aMonster.MAT, aMonster.ATM,
            aItem.Lv, aMonster.MLV, aItem.Mark, aItem.AtkBonus, (byte)Puzzle.eStatsType.AT);

            if (aItem.EquipAy[0] != 0)
            {
                TSaveEItem aEItem0 = GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1];
                TFileEquipDataC aEquip0 = TEquip.Self.mData.FindData(aEItem0.ID);
                TWeaponRefineStatusAdd aWeaponRefineStatusAdd0 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aEItem0.AddLv);
                int BonusValue = Puzzle.CalcToolStats(aEquip0, aWeaponRefineStatusAdd0, aEItem0);

                aAT += BonusValue;
            }
        }
        mInfoPanelLabel_1_1.text = TUITextManager.Self.GetUIText(200238).ToHtmlColor("#000000");
        mInfoPanelLabel_1_2.text = aHP.ToString();

        mInfoPanelLabel_2_1.text = TUITextManager.Self.GetUIText(200246).ToHtmlColor("#000000");
        mInfoPanelLabel_2_2.text = aAT.ToString();

        mInfoPanelLabel_3_1.text = TUITextManager.Self.GetUIText(200247).ToHtmlColor("#000000");
        mInfoPanelLabel_3_2.text = aRE.ToString();


    }

    #endregion

    #region InitListModel

    /// <summary>
    /// Records the mode in mListMode and lays the list out for it. Modes entered from an outer menu
    /// reset both saved list positions. Modes reached by coming back from a sub-screen keep them.
    /// Modes in which several soldiers can be picked also put the second info frame into its normal
    /// mode.
    /// </summary>
    public void InitListMode(eListMode iMode)
    {
        mListMode = iMode;
        switch (iMode)
        {
            #region [怪物圖鑑]

            #region 從[SoldierMenu(SoldierMenu)]到<SoldierList>

            case eListMode.SoldierMenuToSoldierList_PowerMix:
                ResetListPos_Single();
                ResetListPos_Multi();
                InitSingleSelect();
                break;
            #endregion

            #region 從<SoldierInfo ICON(怪物ICON)>到<SoldierList>

            // These two modes call no ResetListPos method, so whatever list position is held is
            // kept.
            case eListMode.SoldierToolToSoldierList:
                InitSingleSelect();
                break;

            case eListMode.SoldierInfoListToSoldierList:
                InitSingleSelect();
                break;

            #endregion

            #region 從<PowerMix([超究武鬥派])>到<SoldierList>

            case eListMode.PowerMixToSoldierList:
                InitSingleSelect();
                break;
            #endregion

            #region 從<PowerMix([超究武鬥派])>到<SoldierList_ChooseSub>

            // Choosing sub soldiers for the power mix is a multiple-selection list, and the list
            // position is left as it was.
            case eListMode.PowerMixToSoldierList_ChooseSub:
                InitMultiSelect();
                mInfoPanelFrame2UI.NormalMode();
                break;
            #endregion

            #endregion

            #region 從[TeamBuild([隊伍設置])]到<SoldierList>
            case eListMode.TeamBuildToSoldierList:
                ResetListPos_Single();
                ResetListPos_Multi();
                InitSingleSelect();
                break;
            #endregion

            #region 從[TeamBuild([隊伍設置])]到<SoldierListForLeader(怪物選擇)>
            case eListMode.TeamBuildToSoldierListForLeader:
                ResetListPos_Single();
                ResetListPos_Multi();
                InitSingleSelect();
                break;
            #endregion

            #region 從[TeamBuild([隊伍設置])]到<SoldierListForTeam(怪物選擇)>
            // Picking a whole team uses multiple selection; the leader and single-slot modes above
            // use single selection.
            case eListMode.TeamBuildToSoldierListForTeam:
                ResetListPos_Single();
                ResetListPos_Multi();
                InitMultiSelect();
                mInfoPanelFrame2UI.NormalMode();
                break;
            #endregion

            #region 從[PVPTeamBuild([隊伍設置])]到<SoldierList>
            case eListMode.PVPTeamBuildToSoldierList:
                ResetListPos_Single();
                ResetListPos_Multi();
                InitSingleSelect();
                break;
            #endregion

            #region 從[PVPTeamBuild([隊伍設置])]到<SoldierListForLeader(怪物選擇)>
            case eListMode.PVPTeamBuildToSoldierListForLeader:
                ResetListPos_Single();
                ResetListPos_Multi();
                InitSingleSelect();
                break;
            #endregion

            #region 從[PVPTeamBuild([隊伍設置])]到<SoldierListForTeam(怪物選擇)>
            case eListMode.PVPTeamBuildToSoldierListForTeam:
                ResetListPos_Single();
                ResetListPos_Multi();
                InitMultiSelect();
                mInfoPanelFrame2UI.NormalMode();
                break;
            #endregion
            #region 從[SoldierMenu(SoldierMenu)]到<SoldierList-賣怪>
            case eListMode.SoldierMenuToSoldierList_SellSoldier:
                ResetListPos_Single();
                ResetListPos_Multi();
                InitMultiSelect();
                mInfoPanelFrame2UI.NormalMode();
                break;
            #endregion
            #region 從<大量賣出的編號選取介面>列出資料
            // Large-sell numbering also hides both right-hand buttons of the main UI while the
            // list is open.
            case eListMode.LargeSellToSoldierListForSell:
                ResetListPos_Single();
                ResetListPos_Multi();
                InitMultiSelect();
                mInfoPanelFrame2UI.NormalMode();

                TMainUIManger.Self.mUI.mRightBtn.gameObject.SetActive(false);
                TMainUIManger.Self.mUI.mRightBtn2.gameObject.SetActive(false);
                break;
            #endregion
            #region 從<SellSoldier-SoldierList>返回
            // Coming back from the sell screen rewrites mListMode to the menu sell mode, so any
            // later check of mListMode treats this the same as entering the sell list from the
            // menu. The list position is not reset.
            case eListMode.SellSoldierToSoldierList_SellSoldier:

                mListMode = eListMode.SoldierMenuToSoldierList_SellSoldier;
                InitMultiSelect();

                mInfoPanelFrame2UI.NormalMode();
                break;
            #endregion
            #region 怪物公會
            case eListMode.SoldierMenuToSoldierList_SoldierSoul:
                ResetListPos_Single();
                ResetListPos_Multi();
                InitSingleSelect();
                break;
            // Picking soldiers for the soul mix is multiple selection without a position reset,
            // while the soldier-soul entry from the menu above is single selection with a reset.
            case eListMode.SoldierSoulMixToSoldierList:
                InitMultiSelect();
                mInfoPanelFrame2UI.NormalMode();
                break;
            #endregion
        }
    }

    /// <summary>
    /// Single selection shows the info panel and the soldier count labels, then moves the scroll
    /// frame and sets its clip range to the single-select layout values.
    /// </summary>
    void InitSingleSelect()
    {
        mSelectMode = eListSelectMode.Single;
        mInfoPanelFrame.SetActive(true);
        mSoldierCountLabel.gameObject.SetActive(true);
        mSoldierCountMaxLabel.gameObject.SetActive(true);

        mDragPanelFrame.transform.localPosition = mSingleSelectListPos;
        mDragPanelFrame.GetComponent<UIPanel>().clipRange = mSingleSelectListClipRange;
    }

    /// <summary>
    /// Multiple selection hides the info panel and count labels and uses the multi-select position
    /// and clip range, giving the list a different visible area.
    /// </summary>
    void InitMultiSelect()
    {
        mSelectMode = eListSelectMode.Multiple;
        mInfoPanelFrame.SetActive(false);
        mSoldierCountLabel.gameObject.SetActive(false);
        mSoldierCountMaxLabel.gameObject.SetActive(false);

        mDragPanelFrame.transform.localPosition = mMultiSelectListPos;
        mDragPanelFrame.GetComponent<UIPanel>().clipRange = mMultiSelectListClipRange;
    }

    #endregion

    /// <summary>
    /// Rebuilds the icon for one ItemAy slot after that soldier changed. The picture is built under
    /// a temporary GameObject, and the new icon is taken from it. Each early exit destroys that
    /// container, and so does the end if no icon has this index.
    /// </summary>
    public IEnumerator UpdateOne(int iIndex)
    {
        GameObject aTemp = new GameObject("Temp");

        for (int i = 0; i < mSoldierIconArray.Length; i++)
        {
            // Slots can already be null from an earlier removal, so they are skipped.
            if (mSoldierIconArray[i] == null) continue;
            if (mSoldierIconArray[i].mIndex == iIndex)
            {
                Destroy(mSoldierIconArray[i].gameObject);

                // An ID of 0 means the slot is now empty: the old icon is gone, the array entry is
                // cleared and no new icon is built.
                if (GManData.mPlayer.ItemAy[iIndex].ID == 0)
                {
                    mSoldierIconArray[i] = null;

                    if (aTemp != null)
                    {
                        Destroy(aTemp);
                    }

                    yield break;
                }

                TSaveItem aItem = GManData.mPlayer.ItemAy[iIndex];
                // The four branches differ only in armsID and helmetID. Each is 0 when its slot is
                // empty, otherwise the ID of the EItemAy entry at the 1-based index minus one.
                // HpAtkAdd is the sum of the three bonus fields.
                if (aItem.EquipAy[0] <= 0 && aItem.Equip2 <= 0)
                {
                    yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(aTemp, aItem.ID, isLargePic: true, isBackGround: true, Lv: aItem.Lv,
                        armsID: 0, helmetID: 0, FWP: aItem.FWP, EMK: aItem.EMK, Mark: aItem.Mark, Mark2: aItem.Mark2, HpAtkAdd: aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));
                }
                else if (aItem.EquipAy[0] <= 0 && aItem.Equip2 > 0)
                {
                    yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(aTemp, aItem.ID, isLargePic: true, isBackGround: true, Lv: aItem.Lv,
                        armsID: 0, helmetID: GManData.mPlayer.EItemAy[aItem.Equip2 - 1].ID,
                        FWP: aItem.FWP, EMK: aItem.EMK, Mark: aItem.Mark, Mark2: aItem.Mark2, HpAtkAdd: aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));
                }
                else if (aItem.EquipAy[0] > 0 && aItem.Equip2 <= 0)
                {
                    yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(aTemp, aItem.ID, isLargePic: true, isBackGround: true,
                        Lv: aItem.Lv, armsID: GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1].ID, helmetID: 0, FWP: aItem.FWP, EMK: aItem.EMK,
                        Mark: aItem.Mark, Mark2: aItem.Mark2, HpAtkAdd: aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));
                }
                else
                {
                    yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(aTemp, aItem.ID, isLargePic: true, isBackGround: true, Lv: aItem.Lv,
                        armsID: GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1].ID, helmetID: GManData.mPlayer.EItemAy[aItem.Equip2 - 1].ID,
                        FWP: aItem.FWP, EMK: aItem.EMK, Mark: aItem.Mark, Mark2: aItem.Mark2, HpAtkAdd: aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));
                }

                // The picture builder is expected to create a child named SoldierFrame_1. Without
                // it the coroutine stops without creating a replacement icon.
                Transform aTrans = aTemp.FindChild("SoldierFrame_1");

                if (aTrans == null)
                {
                    if (aTemp != null)
                        Destroy(aTemp);

                    yield break;
                }

                GameObject aTempSoldier = aTrans.gameObject;
                // The new icon goes into the same array position i, so selection entries that
                // refer to that position still point at this soldier.
                MSoldierIcon aSoldierIcon = aTempSoldier.AddComponent<MSoldierIcon>();
                mSoldierIconArray[i] = aSoldierIcon;
                aTempSoldier.AddComponent<UIButtonMessage>();
                aTempSoldier.AddComponent<UIDragPanelContents>().draggablePanel = mDragPanel;

                aSoldierIcon.Initialize();
                aSoldierIcon.SetParent(mGridPanelFrame);
                // Clicks on the new icon are sent by NGUI's UIButtonMessage to OnIconClick on this
                // object, the same wiring as the other icons need.
                aSoldierIcon.mBtnMsg.target = gameObject;
                aSoldierIcon.mBtnMsg.functionName = "OnIconClick";
                aSoldierIcon.mBtnMsg.trigger = UIButtonMessage.Trigger.OnClick;

                aSoldierIcon.mIndex = iIndex;
                // The serial fields are copied from the save item so the rebuilt icon carries the
                // same values as the soldier it stands for.
                aSoldierIcon.mSerial = GManData.mPlayer.ItemAy[iIndex].NumStack;
                aSoldierIcon.mSerial2 = GManData.mPlayer.ItemAy[iIndex].No2;
                aSoldierIcon.mSerial3 = GManData.mPlayer.ItemAy[iIndex].No3;


                // The list is re-sorted by name once the new icon is in place. The temporary
                // container is destroyed only after the icon was handed to mGridPanelFrame through
                // SetParent.
                SortName();
                if (aTemp != null)
                    Destroy(aTemp);

                yield break;
            }
        }

        // Reached only when no icon in the array has this index.
        Destroy(aTemp);
    }

    #region [怪物圖鑑]

    #region 從<SoldierMenu([怪物圖鑑])>到<SoldierList_PowerMix>

    /// <summary>
    /// All three soldier-menu entries below set the same mFunctionName and differ only in the list
    /// mode passed to InitListMode.
    /// </summary>
    public void SoldierMenuToSoldierList_PowerMix()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mFunctionName = "SoldierListToSoldierInfo_PowerMix";

        InitListMode(eListMode.SoldierMenuToSoldierList_PowerMix);
        Show();
        mClearBtn.gameObject.SetActive(true);
    }

    #endregion

    #region [從怪物List介面過來]SoldierInfoListToSoldierList_...(戰鬥Mix)

    public void SoldierInfoListToSoldierList_Routine()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mFunctionName = "SoldierListToSoldierInfo_PowerMix";

        InitListMode(eListMode.SoldierInfoListToSoldierList);
        Show();
        mClearBtn.gameObject.SetActive(true);
    }

    #endregion

    #region 從<SoldierInfo([怪物介紹])>到<SoldierList(選擇生化強泡怪)>

    public void SoldierToolToSoldierList()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mFunctionName = "SoldierListToSoldierInfo_PowerMix";

        InitListMode(eListMode.SoldierToolToSoldierList);
        Show();
        mClearBtn.gameObject.SetActive(true);
    }

    #endregion

    #endregion

    #region 從<PowerMix>列出資料
    public void PowerMixToSoldierList()
    {
        // Unlike the other entries, this one also hides the main black frame before the list is
        // shown.
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        TMainUIManger.Self.mUI.mNowUI = this;
        mFunctionName = "SoldierListToSoldierInfo_PowerMix";

        InitListMode(eListMode.PowerMixToSoldierList);
        Show();
        mClearBtn.gameObject.SetActive(true);
    }
    #endregion

    public void SetCos(int iCos)
    {
        mLimitCos = iCos;
    }

    #region 從<TeamBuild>列出資料
    /// <summary>
    /// Team-build entries use SelectOneToCangeSoldier as mFunctionName; the PvP leader and
    /// single-slot entries use the PvP variant.
    /// </summary>
    public void TeamBuildToSoldierList()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mFunctionName = "SelectOneToCangeSoldier";

        InitListMode(eListMode.TeamBuildToSoldierList);
        Show();
        mClearBtn.gameObject.SetActive(true);
    }
    #endregion

    #region 從<TeamBuild>列出資料 by leader
    public void TeamBuildToSoldierListForLeader()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mFunctionName = "SelectOneToCangeSoldier";

        InitListMode(eListMode.TeamBuildToSoldierListForLeader);
        Show();
        mClearBtn.gameObject.SetActive(true);
    }
    #endregion

    #region 從<TeamBuild>列出資料 by Team
    /// <summary>
    /// The team entry also re-targets the confirm button to ChangeTeamMonster and the clear button
    /// to ClearBtnEvent. UIButtonMessage calls them by name through SendMessage, which also reaches
    /// private methods.
    /// </summary>
    public void TeamBuildToSoldierListForTeam()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mComfirmBtn.functionName = "ChangeTeamMonster";
        mComfirmBtn.target = gameObject;
        mClearBtn.functionName = "ClearBtnEvent";
        mClearBtn.target = gameObject;

        mFunctionName = "SelectOneToCangeSoldier";

        InitListMode(eListMode.TeamBuildToSoldierListForTeam);
        Show();
        mClearBtn.gameObject.SetActive(true);
    }
    #endregion

    #region 從<大量賣出>進入排列編號

    /// <summary>
    /// Large sell points confirm at LargeSellSoldier and hides the clear button before Show, while
    /// the other entries enable it after Show.
    /// </summary>
    public void LargeSellToSoldierListForSell()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mComfirmBtn.functionName = "LargeSellSoldier";
        mComfirmBtn.target = gameObject;

        InitListMode(eListMode.LargeSellToSoldierListForSell);
        mClearBtn.gameObject.SetActive(false);
        Show();
    }
    #endregion

    #region 從<TeamBuildForTeam>切換怪物
    /// <summary>
    /// Confirm handler for team selection. With nothing selected it shows a message and the list
    /// stays open. Otherwise it activates the team-build UI before hiding this list and passes the
    /// selected positions as an array.
    /// </summary>
    void ChangeTeamMonster()
    {
        if (mSelectedList.Count == 0)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200128));
            return;
        }

        TTeamBuildManager.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TTeamBuildManager.Self.mUI.ChangeTeamData(mSelectedList.ToArray());
        // RetrunBack gets the team-build object and the name SoldierListToTeamBuild, the same pair
        // the team back button below uses.
        TMainUIManger.Self.mUI.RetrunBack(TTeamBuildManager.Self.mUI.gameObject, "SoldierListToTeamBuild");
    }
    #endregion

    #region 從<PVPTeamBuild>列出資料
    public void PVPTeamBuildToSoldierList()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mFunctionName = "SelectOneToCangeSoldierPVP";

        InitListMode(eListMode.PVPTeamBuildToSoldierList);
        Show();
        mClearBtn.gameObject.SetActive(true);
    }
    #endregion

    #region 從<PVPTeamBuild>列出資料 by leader
    public void PVPTeamBuildToSoldierListForLeader()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mFunctionName = "SelectOneToCangeSoldierPVP";

        InitListMode(eListMode.PVPTeamBuildToSoldierListForLeader);
        Show();
        mClearBtn.gameObject.SetActive(true);
    }
    #endregion

    #region 從<PVPTeamBuild>列出資料 by Team
    public void PVPTeamBuildToSoldierListForTeam()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mComfirmBtn.functionName = "ChangePVPTeamMonster";
        mComfirmBtn.target = gameObject;
        mClearBtn.functionName = "ClearBtnEvent";
        mClearBtn.target = gameObject;

        mFunctionName = "SelectOneToCangeSoldier";

        InitListMode(eListMode.PVPTeamBuildToSoldierListForTeam);
        Show();
        mClearBtn.gameObject.SetActive(true);
    }
    #endregion

    #region 從<PVPTeamBuildForTeam>切換怪物
    /// <summary>
    /// PvP version of ChangeTeamMonster: same empty check and order, but it hands the selection to
    /// the PvP team-build UI.
    /// </summary>
    void ChangePVPTeamMonster()
    {
        if (mSelectedList.Count == 0)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200128));
            return;
        }

        TPVPTeamBuildManager.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TPVPTeamBuildManager.Self.mUI.ChangeTeamData(mSelectedList.ToArray());
        TMainUIManger.Self.mUI.RetrunBack(TPVPTeamBuildManager.Self.mUI.gameObject, "SoldierListToPVPTeamBuild");
    }
    #endregion


    #region 從<TeamBuildSoldierListForTeam>返回
    /// <summary>
    /// The back handlers close the soldier info overlay and black frame if the info screen is still
    /// active. This keeps the overlay from staying over the screen being returned to. Each then
    /// activates its target before UnShow.
    /// </summary>
    public void SoldierListToTeamBuildForBack()
    {
        if (TSoldierInfoManager.Self.mObj.activeSelf)
        {
            TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
            TSoldierInfoManager.Self.mUI.UnShow();
        }
        TTeamBuildManager.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TTeamBuildManager.Self.mUI.gameObject, "SoldierListToTeamBuild");
    }

    #endregion

    #region 從<大量賣出>返回
    public void SoldierListToLargeSellForBack()
    {
        if (TSoldierInfoManager.Self.mObj.activeSelf)
        {
            TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
            TSoldierInfoManager.Self.mUI.UnShow();
        }
        LargeSellManager.Self.mLargeSell.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(LargeSellManager.Self.mLargeSell.gameObject, "SoldierListToLargeSell");
    }

    #endregion

    #region 從<PVPTeamBuildSoldierListForTeam>返回
    public void SoldierListToPVPTeamBuildForBack()
    {
        if (TSoldierInfoManager.Self.mObj.activeSelf)
        {
            TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
            TSoldierInfoManager.Self.mUI.UnShow();
        }
        TPVPTeamBuildManager.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TPVPTeamBuildManager.Self.mUI.gameObject, "SoldierListToPVPTeamBuild");
    }

    #endregion

    #region 從SoldierList<TeamBuild>返回
    /// <summary>
    /// Differs from SoldierListToTeamBuildForBack only in the name passed to RetrunBack,
    /// ChangeToMonster.
    /// </summary>
    public void SoldierListToTeamBuild()
    {
        if (TSoldierInfoManager.Self.mObj.activeSelf)
        {
            TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
            TSoldierInfoManager.Self.mUI.UnShow();
        }
        TTeamBuildManager.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TTeamBuildManager.Self.mUI.gameObject, "ChangeToMonster");
    }
    #endregion

    #region 從PVPSoldierList<PVPTeamBuild>返回
    public void SoldierListToPVPTeamBuild()
    {
        if (TSoldierInfoManager.Self.mObj.activeSelf)
        {
            TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
            TSoldierInfoManager.Self.mUI.UnShow();
        }
        TPVPTeamBuildManager.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TPVPTeamBuildManager.Self.mUI.gameObject, "ChangeToMonster");
    }
    #endregion

    #region 從<SoldierInfo>到<SoldierList_PowerMix>(生化強泡怪)
    /// <summary>
    /// Opened from a clicked icon: iGO must carry an MSoldierIcon whose mIndex picks the ItemAy
    /// entry to show in the five-button info screen.
    /// </summary>
    public void SoldierListToSoldierInfo_PowerMix(GameObject iGO)
    {
        MSoldierIcon aSoldierIcon = iGO.GetComponent<MSoldierIcon>();

        TSoldierInfoManager.Self.mObj.SetActive(true);
        MGameSys.DoStartCoroutine(TSoldierInfoManager.Self.mUI.SetSoldierInfo(GManData.mPlayer.ItemAy[aSoldierIcon.mIndex],
                            iMode: MSoldierInfoUI.SoldierInfoMode.FiveButton));
        TSoldierInfoManager.Self.mUI.Show();

        // With no soldier selected yet, Choose continues to sub-soldier selection; once at least
        // one is selected, Choose goes straight to the power mix.
        if (mSelectedList.Count < 1)
            TSoldierInfoManager.Self.mUI.SetChooseBtnEvent(gameObject, "SoldierInfoToSoldierList_ChooseSub");
        else
            TSoldierInfoManager.Self.mUI.SetChooseBtnEvent(gameObject, "SoldierInfoToPowerMix");
        // Choose and Up report back to this list, while Cancel, Detail and Tool are handled by the
        // info manager's own object.
        TSoldierInfoManager.Self.mUI.SetUpBtnEvent(gameObject, "SoldierInfoToPowerMixPro");
        TSoldierInfoManager.Self.mUI.SetCancelBtnEvent(TSoldierInfoManager.Self.mObj, "CancelEvent");
        TSoldierInfoManager.Self.mUI.SetDetailBtnEvent(TSoldierInfoManager.Self.mObj, "DetailEvent");
        TSoldierInfoManager.Self.mUI.SetToolBtnEvent(TSoldierInfoManager.Self.mObj, "ToolEvent");
    }
    #endregion

    #region 從<SoldierInfo>到<SoldierList_Open Soldier Soul UI>(開啟怪物卡)
    /// <summary>
    /// Opens the soldier-soul UI for the clicked icon, giving it both the save item and its ItemAy
    /// index.
    /// </summary>
    public void SoldierListToOpenSoldierSoul(GameObject iGO)
    {
        MSoldierIcon aSoldierIcon = iGO.GetComponent<MSoldierIcon>();
        OpenSoldierSoulManager.Self.mUI.gameObject.SetActive(true);
        OpenSoldierSoulManager.Self.mUI.SetSoldierInfo(GManData.mPlayer.ItemAy[aSoldierIcon.mIndex], aSoldierIcon.mIndex);
    }
    #endregion

    #region 從<SoldierInfo>到<Powermix>(生化強泡強)
    public void SoldierInfoToPowerMix(GameObject iGO)
    {
        // Saves the single-select list position before leaving, and sends the training player
        // action before the coroutine runs.
        SaveListPos_Single();
        GMsgCommon.Send_PlayerAction_Msg(StatusIcon.Training);

        MGameSys.DoStartCoroutine(SoldierInfoToPowerMix_Coroutine());
    }

    public IEnumerator SoldierInfoToPowerMix_Coroutine()
    {
        // The power-mix manager is created on first use, with the connect overlay shown while its
        // Init coroutine runs.
        if (TSoldierPowerMixManager.Self == null)
        {
            TConnectManager.Self.Open(true, 1);
            yield return MGameSys.DoStartCoroutine(TSoldierPowerMixManager.Init());
            TConnectManager.Self.Close();
        }

        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);

        // mSelected is a position in mSoldierIconArray, so the soldier passed on is that icon's
        // ItemAy index.
        int aIndex = mSoldierIconArray[mSelected].mIndex;

        yield return MGameSys.DoStartCoroutine(TSoldierPowerMixManager.Self.mUI.SetSoldierInfo(aIndex));

        // Runs before SetMixExp and SetCost so that mTotalEatExp and mTotalEatCost are refreshed
        // before they are read.
        UpdatePanel2Info_PowerMixChooseSub();

        TSoldierPowerMixManager.Self.mUI.SetMixExp(mTotalEatExp);
        TSoldierPowerMixManager.Self.mUI.SetCost(mTotalEatCost);

        // The power-mix object is activated before the info screen and this list are hidden, then
        // registered with RetrunBack.
        TSoldierPowerMixManager.Self.mObj.SetActive(true);
        TSoldierInfoManager.Self.mUI.UnShow();
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TSoldierPowerMixManager.Self.mObj, "SoldierInfoToPowerMix");
    }
    #endregion

    #region SoldierInfo跳回SoldierList_Tool(選擇強泡生怪)
    /// <summary>
    /// Closes the info screen, shows the list again and sets the back button to return to the
    /// soldier menu.
    /// </summary>
    public void SoldierInfoToSoldierList_PowerMix()
    {
        TSoldierInfoManager.Self.mObj.SetActive(false);
        Show();
        TMainUIManger.Self.BackBtn("SoldierListToSoldierMenu", gameObject, TUITextManager.Self.GetUIText(10025));
    }
    #endregion

    #region SoldierList_PowerMix到SoldierInfo

    public void SoldierInfoToSoldierList_ChooseSub()
    {
        SaveListPos_Single();
        // The new-user guide is hidden only when GMark.Is reports mark 1 as not set in the
        // player's GameMark.
        if (! GMark.Is(GManData.mPlayer.GameMark, 1))
            MNewUserGuide.Self.HideTeachUI();

        GMsgCommon.Send_PlayerAction_Msg(StatusIcon.Training);
        MGameSys.DoStartCoroutine(SoldierInfoToSoldierList_ChooseSub_Coroutine());
    }

    /// <summary>
    /// Prepares the power mix the same way as SoldierInfoToPowerMix_Coroutine, but stays on this
    /// screen to pick sub soldiers: the list is only hidden through UnShowVisible, and the
    /// power-mix object is not activated.
    /// </summary>
    public IEnumerator SoldierInfoToSoldierList_ChooseSub_Coroutine()
    {
        if (TSoldierPowerMixManager.Self == null)
        {
            TConnectManager.Self.Open(true, 1);
            yield return MGameSys.DoStartCoroutine(TSoldierPowerMixManager.Init());
            TConnectManager.Self.Close();
        }

        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);

        int aIndex = mSoldierIconArray[mSelected].mIndex;

        yield return MGameSys.DoStartCoroutine(TSoldierPowerMixManager.Self.mUI.SetSoldierInfo(aIndex));

        UpdatePanel2Info_PowerMixChooseSub();

        TSoldierPowerMixManager.Self.mUI.SetMixExp(mTotalEatExp);
        TSoldierPowerMixManager.Self.mUI.SetCost(mTotalEatCost);

        TSoldierInfoManager.Self.mUI.UnShow();
        UnShowVisible();

        // Yielding a plain value makes Unity wait one frame before RetrunBack registers this list
        // under PowerMixToSoldierList_ChooseSub.
        yield return true;

        TMainUIManger.Self.mUI.RetrunBack(gameObject, "PowerMixToSoldierList_ChooseSub");
    }
    #endregion

    #region 從<PowerMix>列出資料
    /// <summary>
    /// Confirm goes to SoldierListToPowerMix_ChooseSub and clear to ClearBtnEvent.
    /// </summary>
    public void PowerMixToSoldierList_ChooseSub()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mComfirmBtn.functionName = "SoldierListToPowerMix_ChooseSub";
        mComfirmBtn.target = gameObject;
        mClearBtn.functionName = "ClearBtnEvent";
        mClearBtn.target = gameObject;

        InitListMode(eListMode.PowerMixToSoldierList_ChooseSub);

        // Sort and show modes are forced only when mark 1 is set in GameMark; otherwise the
        // current ones are kept.
        if (GMark.Is(GManData.mPlayer.GameMark, 1))
        {
            mSortMode = eListSortMode.SortForPowerMix;
            mShowMode = eListShowMode.All;
        }

        Show();
    }
    #endregion

    #region 從<生怪介面>列出資料
    /// <summary>
    /// Same set-up as the power-mix sub-soldier list, but confirm goes to the soul-mix handler and
    /// the forced sort mode is SortForOpenSoul.
    /// </summary>
    public void SoldierSoulMixToSoldierList()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mComfirmBtn.functionName = "SoldierListToSoldierSoulMix_ChooseOK";
        mComfirmBtn.target = gameObject;
        mClearBtn.functionName = "ClearBtnEvent";
        mClearBtn.target = gameObject;

        InitListMode(eListMode.SoldierSoulMixToSoldierList);

        if (GMark.Is(GManData.mPlayer.GameMark, 1))
        {
            mSortMode = eListSortMode.SortForOpenSoul;
            mShowMode = eListShowMode.All;
        }

        Show();
    }
    #endregion

    #region SoldierList_ChooseSub到SoldierListToPowerMix_ChooseSub(生化強泡)

    /// <summary>
    /// Called by the confirm button with the button object as iGO, which is not used. It saves the
    /// multi-select list position, hides the guide under the same mark check and hands off to a
    /// coroutine.
    /// </summary>
    public void SoldierListToPowerMix_ChooseSub(GameObject iGO)
    {
        SaveListPos_Multi();
        if (! GMark.Is(GManData.mPlayer.GameMark, 1))
            MNewUserGuide.Self.HideTeachUI();

        MGameSys.DoStartCoroutine(CallSoldierListToPowerMix_ChooseSub());
    }
    #endregion

    #region SoldierList_OpenSoldierSoul到SoldierListToSoldierSoulMix_ChooseOK(生怪介面)

    /// <summary>
    /// Soul-mix counterpart of the handler above, with the same position save and guide check
    /// before its coroutine starts.
    /// </summary>
    public void SoldierListToSoldierSoulMix_ChooseOK(GameObject iGO)
    {
        SaveListPos_Multi();
        if (!GMark.Is(GManData.mPlayer.GameMark, 1))
            MNewUserGuide.Self.HideTeachUI();

        MGameSys.DoStartCoroutine(CallSoldierListToSoldierSoulMix_ChooseOK());
    }
    #endregion

}
