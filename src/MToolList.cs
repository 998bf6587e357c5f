/*
 * Shows the player's equipment items (GManData.mPlayer.EItemAy) as a scrolling five-column grid of
 * tiles, with one tile per inventory slot. When mListState is 0 every owned item is listed, along
 * with a button for buying more slots. In that mode a click either opens the item info panel or,
 * in multi-select mode, picks items for mass decomposition. Any other state lists only the items
 * that fit one equip slot of the soldier at mNowSoldierItemIdx, dims the ones that soldier cannot
 * use, and turns a click into an equip or take-off message. Init must run first. ShowProcss then
 * runs BuildContent, which creates tiles, followed by SetAllContent or SetSingleContent, which
 * fills and lays them out, and finally the sort and header buttons. mEItemAy keeps a copy of each
 * slot as last drawn so that unchanged tiles are not redrawn, and the SetDataChangeFinish methods
 * write equip changes back into the local player data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MToolList : MBaseUI
{
    #region 常數
    /// <summary>
    /// Added to GManData.mMaxEItemNum when BuildContent sizes the drag collider, so the draggable
    /// area runs past the last full row. For example, with 50 slots (50+11)/5 = 12 rows, giving a
    /// height of 12*125 = 1500.
    /// </summary>
    const int               cMoreCount = 11;        // 裝備名單超過圖片大小，因此加長視窗長度
    #endregion

    #region 變數宣告
    /// <summary>
    /// Disabled in Init; every tile, button and the drag object are placed with explicit local
    /// positions instead of grid layout.
    /// </summary>
    private UIGrid          mGrid;                  // 容器
    private MDragUI         mDragUI;                // 拖拉UI

    /// <summary>
    /// Indexed the same way as GManData.mPlayer.EItemAy, so tile i shows inventory slot i.
    /// BuildContent grows it but never shrinks it, and existing tile objects are reused.
    /// </summary>
    public TToolData[]      mToolAy;                // 工具資料

    private UIPanel         mPanel;                 // 裝備庫存的面板
    private UILabel         mEquipWord;             // 裝備庫存的Title
    private UILabel         mEquipWordNum;          // 裝備庫存的目前裝備數/最大裝備數
    /// <summary>
    /// Value 0 selects the full inventory list; any other value filters to one equip kind and
    /// changes click handling, layout start cell and back button.
    /// </summary>
    private eShowTool       mListState;             // 裝備的項目
    /// <summary>
    /// Index into GManData.mPlayer.ItemAy whose EquipAy and Equip2 slots the filtered list equips
    /// into or clears.
    /// </summary>
    public int              mNowSoldierItemIdx;     // 目前町娘在SoldierItem的裝備陣列位置   
    /// <summary>
    /// Tile index of the last click, or -1 after the remove button. The forge coroutines and
    /// SetDataChangeFinish read it later, so it must still point at the intended tile when they
    /// run.
    /// </summary>
    private int             mSelectIdx;
    /// <summary>
    /// Values below 3 index the soldier's EquipAy; 3 or more means the Equip2 slot (see
    /// SetDataChangeFinish).
    /// </summary>
    private int             mSelectedTab;

    private UIButtonMessage mSortBtn;              // 排序按鈕
    private UIButtonMessage mAddBtn;               // 增加裝備格子
    private UIButtonMessage mRemoveBtn;            // 清除清單中的裝備

    /// <summary>
    /// Invisible child of the grid whose BoxCollider is sized in BuildContent, so drags anywhere
    /// over the list area reach the draggable panel.
    /// </summary>
    private GameObject      mDragObj;
    private BoxCollider     mDragBox;

    /// <summary>
    /// Switches the full list between single-item info and numbered multi-pick; also lowers the
    /// DragState scroll threshold from 25 to 20 items.
    /// </summary>
    private bool            mMultiSelect;
    /// <summary>
    /// Tile indices in the order they were picked; each tile shows its position here plus one, and
    /// the list is capped at 100 entries.
    /// </summary>
    public List<int>        mSelectedList;
    
    /// <summary>
    /// Five material totals recomputed from the current picks by UpdatePanelInfo and shown as
    /// "a/b/c/d/e".
    /// </summary>
    public int[]            mMaterialGet;
    
    /// <summary>
    /// Copy of each EItemAy slot as it was last drawn; IsIdentical compares against it so only
    /// changed slots reload their pictures.
    /// </summary>
    public TSaveEItem[]     mEItemAy;
    public eSortTool        mSortType;
    public eBackPath        mBackPath;
    #endregion

    #region 初始化函式
    /// <summary>
    /// Must run once before any other member: later methods assume the buttons, labels, panel and
    /// drag object created here exist.
    /// </summary>
    public void Init()
    {
        // Created before the grid children are added, then placed under the grid and given a
        // collider near the end of this method.
        mDragObj = new GameObject("Drag");

        // 增加格子按鈕
        mAddBtn = Extension.AddComponent<UIButtonMessage>(this, "AddBtn");
        // Turns off the press offset effect on the add button.
        mAddBtn.GetComponent<UIButtonOffset>().enabled = false;

        TextMesh aWord = Extension.GetComponent<TextMesh>(mAddBtn, "Word");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(10240);

        // 清除裝備按鈕
        mRemoveBtn = Extension.AddComponent<UIButtonMessage>(this, "RemoveBtn");
        mRemoveBtn.GetComponent<UIButtonOffset>().enabled = false;

        TextMesh aWord2 = Extension.GetComponent<TextMesh>(mRemoveBtn, "Word");
        TDynamicTextManager.Self.AddFont(aWord2);
        aWord2.text = TUITextManager.Self.GetUIText(10239);

        // 裝備庫存目前裝備數/最大裝備數
        mEquipWord = Extension.GetComponent<UILabel>(this, "Word_Info_1");
        mEquipWord.text = TUITextManager.Self.GetUIText(10029);
        mEquipWordNum = Extension.GetComponent<UILabel>(this, "Word_Info_2");

        mGrid = Extension.GetComponent<UIGrid>(this, "Frame");
        // The grid is kept inactive so its children stay at the positions set by hand below.
        mGrid.enabled = false;

        // 拖拉
        mDragUI = Extension.AddComponent<MDragUI>(this);
        // Starts empty; BuildContent resizes it to one drag component per inventory slot.
        mDragUI.mDragContentAy = new UIDragPanelContents[0];
        mDragUI.mDragPanel = Extension.GetComponent<UIDraggablePanel>(this, "Frame");
        mPanel = Extension.GetComponent<UIPanel>(this, "Frame");
        // Full-list clip area: 650 by 600 centred at (251.48, -230.57); SetMultiSelect swaps this
        // for a shorter area.
        mPanel.clipRange = new Vector4(251.4832f, -230.5747f, 650, 600);
        mPanel.clipping = UIDrawCall.Clipping.AlphaClip;
        // Empty until BuildContent sizes it from the player's inventory length.
        mToolAy = new TToolData[0];
        
        mGrid.AddChild(mAddBtn.gameObject);
        mGrid.AddChild(mRemoveBtn.gameObject);

        // Fixed position for the remove button, which the filtered layouts leave in the first grid
        // cell.
        mRemoveBtn.transform.localPosition = new Vector3(1.677673f, 5.123245f, -158.3568f);
        mRemoveBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mRemoveBtn.target = gameObject;
        // The remove button shares ChoiceOneEvent with the tiles; the mIsRemove flag set just
        // below is what tells the two apart.
        mRemoveBtn.functionName = "ChoiceOneEvent";
        MItem aItem = mRemoveBtn.AddComponent<MItem>();
        // Its mIdx stays at the component default, so ChoiceOneEvent overwrites mSelectIdx with -1
        // for this button right away.
        aItem.mIsRemove = true;

        mAddBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mAddBtn.target = gameObject;
        // Clicking the add button opens the diamond purchase prompt for more slots.
        mAddBtn.functionName = "ShowInfoBox";

        // Both buttons get drag contents so a drag that starts on them still scrolls the list.
        mRemoveBtn.AddComponent<UIDragPanelContents>().draggablePanel = mDragUI.mDragPanel;
        mAddBtn.AddComponent<UIDragPanelContents>().draggablePanel = mDragUI.mDragPanel;

        mGrid.AddChild(mDragObj);
        mDragObj.LocalScale(Vector3.one);
        // The drag object's collider is resized and re-centred in BuildContent; its position stays
        // fixed.
        mDragObj.LocalPostion(new Vector3(254.0796f, 53.7415f, 20.50666f));        
        mDragBox = mDragObj.AddComponent<BoxCollider>();

        UIDragPanelContents aDragContent2 = mDragObj.AddComponent<UIDragPanelContents>();
        aDragContent2.draggablePanel = mDragUI.mDragPanel;

        // Needs mPanel, mDragUI and both count labels assigned above, and TToolListManager.Self's
        // panel to exist, since it toggles all of them.
        SetMultiSelect(false);
        mSelectedList = new List<int>();
        mMaterialGet = new int[5];
        mEItemAy = new TSaveEItem[0];
        // The list starts in type order; ChangeSortMode and ShowProcss change or restore this
        // later.
        mSortType = eSortTool.Basic;
    }

    /// <summary>
    /// 準備資料
    /// </summary>
    public void ReSet()
    {
        // Moves both buttons from the grid back under this UI's own transform.
        this.AddChild(mAddBtn.gameObject);             // 增加格子按鈕
        this.AddChild(mRemoveBtn.gameObject);           // 清除裝備按鈕
    }

    public void Free()
    {
        // Destroys the whole UI object, including every tile created under it.
        Destroy(gameObject);
    }
    #endregion

    #region 回調函式
    /// <summary>
    /// 設定目前裝備功能是否為同時多個裝備功能(分解)
    /// </summary>
    /// <param name="ibool">true為多個裝備</param>
    public void SetMultiSelect(bool ibool)
    {
        // Multi-select shows the decomposition panel and replaces the clip area, moving its bottom
        // edge from -530.57 up to -413.57 and its top from 69.43 down to 56.43, so the list makes
        // room for that panel; the info frame and count labels are hidden to match. The drag range
        // is kept in step with the clip range.
        if (ibool == true)
        {
            mMultiSelect = true;
            TToolListManager.Self.mPanelUI.gameObject.SetActive(true);
            mPanel.clipRange = new Vector4(251.4832f, -178.5747f, 650, 470);
            mDragUI.mDragPanelRang = new Vector4(251.4832f, -178.5747f, 650, 470);
            Extension.FindChild(this, "InfoFrame").gameObject.SetActive(false);
            mEquipWord.gameObject.SetActive(false);
            mEquipWordNum.gameObject.SetActive(false);
        }
        else
        {
            // Restores the full-height clip area from Init and hides the decomposition panel.
            mMultiSelect = false;
            TToolListManager.Self.mPanelUI.gameObject.SetActive(false);
            mPanel.clipRange = new Vector4(251.4832f, -230.5747f, 650, 600);
            mDragUI.mDragPanelRang = new Vector4(251.4832f, -230.5747f, 650, 600);
            Extension.FindChild(this, "InfoFrame").gameObject.SetActive(true);
            mEquipWord.gameObject.SetActive(true);
            mEquipWordNum.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the list from the soldier menu with whatever mListState was set before; the connect
    /// overlay opened here is closed at the end of ShowProcss.
    /// </summary>
    public void SoldierMenuToToolList()               
    {
        TConnectManager.Self.Open(true,1);
        TMainUIManger.Self.mUI.mNowUI = this;
        SetMultiSelect(false);
        MGameSys.DoStartCoroutine(ShowProcss());        
    }

    /// <summary>
    /// Prepares mass decomposition: the panel's clear and OK buttons are routed to this object,
    /// earlier picks are dropped and the totals reset, and the list is forced to show all items
    /// before it is rebuilt.
    /// </summary>
    public void SoldierMenuToToolList_MassDecompose()
    {
        TConnectManager.Self.Open(true, 1);
        TMainUIManger.Self.mUI.mNowUI = this;
        SetMultiSelect(true);
        TToolListManager.Self.mPanelUI.SetClearBtnEvent(gameObject, "ClearMultiSelection");
        TToolListManager.Self.mPanelUI.SetOkBtnEvent(gameObject, "MassDecompose");
        mSelectedList.Clear();
        UpdatePanelInfo();

        SetState(eShowTool.All);
        MGameSys.DoStartCoroutine(ShowProcss());
    }


    /// <summary>
    /// Hides this list and plays the return transition to the soldier menu, reporting no special
    /// player action.
    /// </summary>
    public void ToolListToSoldierMenu()
    {
        GMsgCommon.Send_PlayerAction_Msg(StatusIcon.None);
        TSoldierMenuManager.Self.mObj.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TSoldierMenuManager.Self.mObj, "ToSoldierMenu");
    }

    public void ToolListToSoldierTool()
    {
        // Closes the info panel first if it is still open over the list.
        if (TSoldierInfoManager.Self.mUI.gameObject.activeSelf == true)
        {
            TSoldierInfoManager.Self.mUI.UnShow();
        }
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);

        TSoldierToolManager.Self.mUI.gameObject.SetActive(true);        
        UnShow();
        // mBackPath picks the transition name; any value other than ToolList uses the soldier-list
        // transition.
        switch (mBackPath )
        {
            case eBackPath.SoldierList:
                TMainUIManger.Self.mUI.RetrunBack(TSoldierToolManager.Self.mUI.gameObject, "SoldierListToSoldierTool");
                break;
            case eBackPath.ToolList:
                TMainUIManger.Self.mUI.RetrunBack(TSoldierToolManager.Self.mUI.gameObject, "ToolListToSoldierTool");
                break;
            default:
                TMainUIManger.Self.mUI.RetrunBack(TSoldierToolManager.Self.mUI.gameObject, "SoldierListToSoldierTool");
                break;
        }        
    }

    /// <summary>
    /// Same return to the soldier tool screen, but it always uses the ToolList transition
    /// regardless of mBackPath.
    /// </summary>
    public void ToolListToSoldierTool_SoldierInfo()
    {
        if (TSoldierInfoManager.Self.mUI.gameObject.activeSelf == true)
        {
            TSoldierInfoManager.Self.mUI.UnShow();
        }
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);


        TSoldierToolManager.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TSoldierToolManager.Self.mUI.gameObject, "ToolListToSoldierTool");
    }

    /// <summary>
    /// 建立裝備列表UI
    /// </summary>
    private IEnumerator BuildContent()
    {
        // Waits one frame before creating tiles.
        yield return true;

        #region 將UI列表生成
        // Grows the tile, drag and snapshot arrays together to the inventory length so the same
        // index is valid in all three; a shorter inventory leaves them as they are.
        if (mToolAy.Length < GManData.mPlayer.EItemAy.Length)
        {
            System.Array.Resize(ref mToolAy, GManData.mPlayer.EItemAy.Length);
            System.Array.Resize(ref mDragUI.mDragContentAy, GManData.mPlayer.EItemAy.Length);
            System.Array.Resize(ref mEItemAy, GManData.mPlayer.EItemAy.Length);
        }

        for (int aLoop = 0; aLoop < mToolAy.Length; aLoop++)
        {
            // Slots that already have a tile object are reused, so repeated calls only create
            // tiles for newly added slots.
            if (mToolAy[aLoop].Obj != null)
                continue;            

            mToolAy[aLoop].Obj = new GameObject("Tool" + aLoop);
            mDragUI.mDragPanel.AddChild(mToolAy[aLoop].Obj);
            mToolAy[aLoop].Obj.LocalScale(Vector3.one);
            // Default cell for slot aLoop: column aLoop % 5 at 128 px spacing and row aLoop / 5 at
            // 115 px. For example, slot 7 goes to (268, -125). The SetAllContent and
            // SetSingleContent passes then re-place each tile.
            mToolAy[aLoop].Obj.LocalPostion(new Vector3(12 + (aLoop % 5 * 128), -10 - (115 * (int)(aLoop / 5)), 0));

            mDragUI.mDragContentAy[aLoop] = mToolAy[aLoop].Obj.AddComponent<UIDragPanelContents>();
            mDragUI.mDragContentAy[aLoop].draggablePanel = mDragUI.mDragPanel;
            // A 100 by 100 collider makes the tile clickable and draggable.
            mToolAy[aLoop].Obj.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
            
            mToolAy[aLoop].BtnEvent = mToolAy[aLoop].Obj.AddComponent<UIButtonMessage>();
            mToolAy[aLoop].BtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
            mToolAy[aLoop].BtnEvent.target = gameObject;
            mToolAy[aLoop].BtnEvent.functionName = "ChoiceOneEvent";

            // mIdx records the tile index, which ChoiceOneEvent and the multi-select list use to
            // find the tile again.
            mToolAy[aLoop].Obj.AddComponent<MItem>().mIdx = aLoop;
            mToolAy[aLoop].Obj.GetComponent<MItem>().mIsChosen = false;
            mToolAy[aLoop].Obj.GetComponent<MItem>().mIsRemove = false;
        }       
        #endregion

        // 容器改短
        mDragBox.size = new Vector3(800, ((GManData.mMaxEItemNum + cMoreCount) / 5) * 125, 1);
        mDragBox.center = new Vector3(0, (((GManData.mMaxEItemNum + cMoreCount) / 5) * -125) / 2, 0);

        // Lets the drag helper recompute its settings after the content has changed.
        mDragUI.AutoSet();
    }

    /// <summary>
    /// 設定所有裝備
    /// </summary>
    /// <returns></returns>
    private IEnumerator SetAllContent()
    {
        int aLen = 0;
        int aCount = 0;
        
        // The full list uses the add-slot button in place of the remove button.
        mRemoveBtn.gameObject.SetActive(false);
        mAddBtn.gameObject.SetActive(true);

        if (GManData.mMaxEItemNum >= GManData.mNowEItemNum)
        {
            aLen = GManData.mMaxEItemNum;
        }
        else
        {
            aLen = GManData.mNowEItemNum;
        }

        // Re-enables every tile's drag component and object before the passes below decide which
        // ones stay visible.
        for (int aLoop = 0; aLoop < mDragUI.mDragContentAy.Length; aLoop++)
        {
            mDragUI.mDragContentAy[aLoop].enabled = true;
            mDragUI.mDragContentAy[aLoop].gameObject.SetActive(true);          
        }

        for (int aLoop = 0; aLoop < GManData.mPlayer.EItemAy.Length; aLoop++)
        {
            // A slot identical to its snapshot keeps its picture and Kind, so only changed slots
            // are redrawn here.
            if (IsIdentical(GManData.mPlayer.EItemAy[aLoop], mEItemAy[aLoop]) == true)
                continue;
            
            mEItemAy[aLoop] = GManData.mPlayer.EItemAy[aLoop];

            if (GManData.mPlayer.EItemAy[aLoop].ID != 0)
            {
                // SetEquip also records the EItemAy index in the tile, which the sort comparers
                // and click handlers read.
                yield return MGameSys.DoStartCoroutine(SetEquip(aLoop, aLoop));
                TFileEquipDataC aData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[aLoop].ID);
                // Kind is stored zero-based; SetDataChangeFinish uses it as the EquipAy slot
                // index.
                mToolAy[aLoop].Kind = (byte)(aData.Kind - 1);
            }
            else
            {
                mToolAy[aLoop].Obj.SetActive(false);                                
            }            
        }        

        // 套上dark裝備
        for (int aLoop = 0; aLoop < GManData.mPlayer.EItemAy.Length; aLoop++)
        {
            if (GManData.mPlayer.EItemAy[aLoop].ID == 0)
            {
                mDragUI.mDragContentAy[aLoop].enabled = false;
                mToolAy[aLoop].Obj.SetActive(false);
                mToolAy[aLoop].Show = false;
            }
            else
            {
                // Items with the eTakeoff mark get a text label but stay fully usable and undimmed
                // in the full list.
                if(GMark.Is(GManData.mPlayer.EItemAy[aLoop].Mark , (int)EItemMark.eTakeoff ))
                {
                    SetUseState(aLoop, TUITextManager.Self.GetUIText(100003), true, false);
                }
                else
                {
                    SetUseState(aLoop, string.Empty, true, false);
                }

                mDragUI.mDragContentAy[aLoop].enabled = true;
                mToolAy[aLoop].Obj.SetActive(true);
                mToolAy[aLoop].Show = true;
            }
        }

        // 依類型重整裝備名單
        aCount = 0;
        // Packs the shown tiles into consecutive cells in inventory order. aCount ends as the
        // number of visible items, which is also the cell index for the add button.
        for (int aLoop = 0; aLoop < GManData.mPlayer.EItemAy.Length; aLoop++)
        {
            if (mToolAy[aLoop].Show == true)
            {                
                mToolAy[aLoop].Obj.LocalPostion(new Vector3(12 + (aCount % 5 * 128), -10 - (115 * (int)(aCount / 5)), 0));
                mDragUI.mDragContentAy[aLoop].enabled = true;
                mToolAy[aLoop].Obj.SetActive(true);
                aCount++;
            }
            else
            {
                mDragUI.mDragContentAy[aLoop].enabled = false;
                mToolAy[aLoop].Obj.SetActive(false);
            }
        }

        // 將增加格子按鈕貼在最後面
        mAddBtn.LocalPostion(new Vector3(0f + (129.2f *(aCount % 5)), -2.444504f - (115.244f * (int)(aCount / 5)), -50));

        // 設置容器滑動
        DragState(GManData.mNowEItemNum + 1);
    }

    private void FilterBtnEvent()
    {
        // Sets the filter UI's mode to equipment before switching to the shared sort and filter
        // screen.
        MSoldierFilterUI.mFilterUIMode = eFilterUIMode.Equip;

        // Only switches screens when the main UI manager exists.
        if (TMainUIManger.Self != null)
        {
            TMainUIManger.Self.mUI.ToSortFilterUI();
        }
    }


    #region 排序演算法
    /// <summary>
    /// 排序啟動
    /// </summary>
    private void SortActive()
    {
        // Sorts a separate list of the shown tiles. mToolAy keeps its inventory order, and only
        // tile positions change.
        List<TToolData> aToolList = new List<TToolData>();
        for (int aLoop = 0; aLoop < this.mToolAy.Length; aLoop++)
        {
            if (mToolAy[aLoop].Show == true)
                aToolList.Add(mToolAy[aLoop]);
        }
        // Each mode also relabels the right header button with the current sort name; unknown
        // values fall back to type order.
        switch (mSortType)
        {
            case eSortTool.Basic:
                TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200466), 0);
                aToolList.Sort(CompareByType);
                break;
            case eSortTool.Attack:
                TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10034), 0);
                aToolList.Sort(CompareByAttack);
                break;
            case eSortTool.HitPoint:
                TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10033), 0);
                aToolList.Sort(CompareByHitPoint);
                break;
            case eSortTool.Regen:
                TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10035), 0);
                aToolList.Sort(CompareByRegen);
                break;
            case eSortTool.Star:
                TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200467), 0);
                aToolList.Sort(CompareByStar);
                break;
            case eSortTool.Status:
                TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200003), 0);
                aToolList.Sort(CompareByStatus);
                break;
            default:
                TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200466), 0);
                aToolList.Sort(CompareByType);
                break;
        }

        // The full list fills from cell 0. The filtered list starts at cell 1, matching
        // SetSingleContent, which leaves the first cell for the remove button.
        if (mListState == 0)
        {
            for (int aLoop = 0; aLoop < aToolList.Count; aLoop++)
            {
                aToolList[aLoop].Obj.LocalPostion(new Vector3(12 + (aLoop % 5 * 128), -10 - (115 * (int)(aLoop / 5)), 0));
            }
        }
        else
        {
            for (int aLoop = 0; aLoop < aToolList.Count; aLoop++)
            {
                aToolList[aLoop].Obj.LocalPostion(new Vector3(12 + ((aLoop + 1) % 5 * 128), -10 - (115 * (int)((aLoop + 1) / 5)), 0));
            }
        }

        // Refreshes which tiles the drag helper shows after moving them.
        mDragUI.RangeShow();
    }

    /// <summary>
    /// 裝備類型排序
    /// </summary>
    private int CompareByType(TToolData iTool1, TToolData iTool2)
    {
        // Keys in order: Kind ascending, AKind ascending, StarLv descending, Status ascending, and
        // finally the inventory No, with the larger No placed later.
        TFileEquipDataC aEquip1 = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iTool1.EItemIdx].ID);
        TFileEquipDataC aEquip2 = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iTool2.EItemIdx].ID);

        if (aEquip1.Kind > aEquip2.Kind)
            return 1;
        if (aEquip1.Kind < aEquip2.Kind)
            return -1;
        if (aEquip1.AKind > aEquip2.AKind)
            return 1;
        if (aEquip1.AKind < aEquip2.AKind)
            return -1;
        if (aEquip1.StarLv < aEquip2.StarLv)
            return 1;
        if (aEquip1.StarLv > aEquip2.StarLv)
            return -1;
        if (aEquip1.Status > aEquip2.Status)
            return 1;
        if (aEquip1.Status < aEquip2.Status)
            return -1;
        if (GManData.mPlayer.EItemAy[iTool1.EItemIdx].No > GManData.mPlayer.EItemAy[iTool2.EItemIdx].No)
            return 1;
        return 0;
    }

    /// <summary>
    /// 武器攻撃力排序
    /// </summary>
    private int CompareByAttack(TToolData iTool1, TToolData iTool2)
    {
        // Read from the live inventory through each tile's EItemIdx, so the order reflects current
        // data rather than the mEItemAy snapshot.
        TSaveEItem aSaveEItem1 = GManData.mPlayer.EItemAy[iTool1.EItemIdx];
        TSaveEItem aSaveEItem2 = GManData.mPlayer.EItemAy[iTool2.EItemIdx];

        TFileEquipDataC aEquip1 = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iTool1.EItemIdx].ID);
        TFileEquipDataC aEquip2 = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iTool2.EItemIdx].ID);

        TWeaponRefineStatusAdd aAddData1 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSaveEItem1.AddLv);
        TWeaponRefineStatusAdd aAddData2 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSaveEItem2.AddLv);

        int aPower = 0;
        int aPower2 = 0;

        // Only Kind 1 items get a real stat from Puzzle.CalcToolStats. Kind 2 scores -1 and any
        // other kind -2, so weapons lead in descending stat order, followed by Kind 2 items and
        // then the rest. For example, a weapon scoring 150 sorts before any armor at -1.
        if (aEquip1.Kind == 1)
        {
            aPower = Puzzle.CalcToolStats(aEquip1, aAddData1, aSaveEItem1);
        }
        else if (aEquip1.Kind == 2)
        {
            aPower = -1;
        }
        else
        {
            aPower = -2;
        }

        if (aEquip2.Kind == 1)
        {
            aPower2 = Puzzle.CalcToolStats(aEquip2, aAddData2, aSaveEItem2);
        }
        else if (aEquip2.Kind == 2)
        {
            aPower2 = -1;
        }
        else
        {
            aPower2 = -2;
        }       

        // Higher score first; equal scores fall back to the inventory No.
        if (aPower > aPower2)
            return -1;
        if (aPower < aPower2)
            return 1;
        if (aSaveEItem1.No > aSaveEItem2.No)
            return 1;
        return 0;
    }

    /// <summary>
    /// 頭盔、身體防禦力排序
    /// </summary>
    private int CompareByHitPoint(TToolData iTool1, TToolData iTool2)
    {
        TSaveEItem aSaveEItem1 = GManData.mPlayer.EItemAy[iTool1.EItemIdx];
        TSaveEItem aSaveEItem2 = GManData.mPlayer.EItemAy[iTool2.EItemIdx];

        TFileEquipDataC aEquip1 = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iTool1.EItemIdx].ID);
        TFileEquipDataC aEquip2 = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iTool2.EItemIdx].ID);

        TWeaponRefineStatusAdd aAddData1 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSaveEItem1.AddLv);
        TWeaponRefineStatusAdd aAddData2 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSaveEItem2.AddLv);

        int aPower = 0;
        int aPower2 = 0;

        // Same scheme as CompareByAttack, but Kind 2 is scored by stat, Kind 3 scores -1 and all
        // other kinds -2.
        if (aEquip1.Kind == 2)
        {
            aPower = Puzzle.CalcToolStats(aEquip1, aAddData1, aSaveEItem1);
        }
        else if (aEquip1.Kind == 3)
        {
            aPower = -1;
        }
        else
        {
            aPower = -2;
        }

        if (aEquip2.Kind == 2)
        {
            aPower2 = Puzzle.CalcToolStats(aEquip2, aAddData2, aSaveEItem2);
        }
        else if (aEquip2.Kind == 3)
        {
            aPower2 = -1;
        }
        else
        {
            aPower2 = -2;
        }     


        if (aPower > aPower2)
            return -1;
        if (aPower < aPower2)
            return 1;
        if (aSaveEItem1.No > aSaveEItem2.No)
            return 1;
        return 0;
    }

    /// <summary>
    /// 特殊道具再生回復力排序
    /// </summary>
    private int CompareByRegen(TToolData iTool1, TToolData iTool2)
    {
        TSaveEItem aSaveEItem1 = GManData.mPlayer.EItemAy[iTool1.EItemIdx];
        TSaveEItem aSaveEItem2 = GManData.mPlayer.EItemAy[iTool2.EItemIdx];

        TFileEquipDataC aEquip1 = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iTool1.EItemIdx].ID);
        TFileEquipDataC aEquip2 = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iTool2.EItemIdx].ID);

        TWeaponRefineStatusAdd aAddData1 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSaveEItem1.AddLv);
        TWeaponRefineStatusAdd aAddData2 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSaveEItem2.AddLv);

        int aPower = 0;
        int aPower2 = 0;

        // Here Kind 3 is scored by stat, Kind 1 scores -1 and the rest -2, putting special items
        // first.
        if (aEquip1.Kind == 3)
        {
            aPower = Puzzle.CalcToolStats(aEquip1, aAddData1, aSaveEItem1);
        }
        else if (aEquip1.Kind == 1)
        {
            aPower = -1;
        }
        else
        {
            aPower = -2;
        }

        if (aEquip2.Kind == 3)
        {
            aPower2 = Puzzle.CalcToolStats(aEquip2, aAddData2, aSaveEItem2);
        }
        else if (aEquip2.Kind == 1)
        {
            aPower2 = -1;
        }
        else
        {
            aPower2 = -2;
        }     

        if (aPower > aPower2)
            return -1;
        if (aPower < aPower2)
            return 1;
        if (aSaveEItem1.No > aSaveEItem2.No)
            return 1;
        return 0;
    }

    /// <summary>
    /// 星數排序
    /// </summary>
    private int CompareByStar(TToolData iTool1, TToolData iTool2)
    {
        TSaveEItem aSaveEItem1 = GManData.mPlayer.EItemAy[iTool1.EItemIdx];
        TSaveEItem aSaveEItem2 = GManData.mPlayer.EItemAy[iTool2.EItemIdx];

        TFileEquipDataC aEquip1 = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iTool1.EItemIdx].ID);
        TFileEquipDataC aEquip2 = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iTool2.EItemIdx].ID);

        TWeaponRefineStatusAdd aAddData1 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSaveEItem1.AddLv);
        TWeaponRefineStatusAdd aAddData2 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSaveEItem2.AddLv);

        // Higher StarLv first, then Kind ascending, then the inventory No. The refine data looked
        // up above plays no part in the result.
        if (aEquip1.StarLv > aEquip2.StarLv)
            return -1;
        if (aEquip1.StarLv < aEquip2.StarLv)
            return 1;
        if (aEquip1.Kind > aEquip2.Kind)
            return 1;
        if (aEquip1.Kind < aEquip2.Kind)
            return -1;
        if (aSaveEItem1.No > aSaveEItem2.No)
            return 1;
        return 0;
    }

    /// <summary>
    /// 能力排序
    /// </summary>
    private int CompareByStatus(TToolData iTool1, TToolData iTool2)
    {
        TSaveEItem aSaveEItem1 = GManData.mPlayer.EItemAy[iTool1.EItemIdx];
        TSaveEItem aSaveEItem2 = GManData.mPlayer.EItemAy[iTool2.EItemIdx];

        TFileEquipDataC aEquip1 = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iTool1.EItemIdx].ID);
        TFileEquipDataC aEquip2 = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iTool2.EItemIdx].ID);

        TWeaponRefineStatusAdd aAddData1 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSaveEItem1.AddLv);
        TWeaponRefineStatusAdd aAddData2 = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSaveEItem2.AddLv);

        // Status descending, then StarLv descending, then Kind ascending, then the inventory No.
        if (aEquip1.Status > aEquip2.Status)
            return -1;
        if (aEquip1.Status < aEquip2.Status)
            return 1;
        if (aEquip1.StarLv > aEquip2.StarLv)
            return -1;
        if (aEquip1.StarLv < aEquip2.StarLv)
            return 1;
        if (aEquip1.Kind > aEquip2.Kind)
            return 1;
        if (aEquip1.Kind < aEquip2.Kind)
            return -1;
        if (aSaveEItem1.No > aSaveEItem2.No)
            return 1;

        return 0;
    }
    #endregion
    /// <summary>
    /// 排序模式改變
    /// </summary>
    /// <param name="iIndex"></param>
    public void ChangeSortMode(int iIndex)
    {
        // Index 0 to 5 maps to the six sort modes; any other index keeps the current mode but
        // still re-sorts.
        switch (iIndex)
        {
            case 0:
                mSortType = eSortTool.Basic;
                break;
            case 1:
                mSortType = eSortTool.Attack;
                break;
            case 2:
                mSortType = eSortTool.HitPoint;
                break;
            case 3:
                mSortType = eSortTool.Regen;
                break;
            case 4:
                mSortType = eSortTool.Star;
                break;
            case 5:
                mSortType = eSortTool.Status;
                break;
        }

        // Applies the new order right away, which also updates the header button label.
        SortActive();
    }

    /// <summary>
    /// 交換裝備順序
    /// </summary>
    private void Swap(ref TToolData iData1, ref TToolData iData2)
    {
        // Exchanges the two entries through their references.
        TToolData aData = iData1;
        iData1 = iData2;
        iData2 = aData;
    }

    /// <summary>
    /// UI運作流程
    /// </summary>
    private IEnumerator ShowProcss()
    {
        // Tiles must exist before either fill pass runs, since both index mToolAy[i].Obj for every
        // inventory slot.
        yield return MGameSys.DoStartCoroutine(BuildContent());

        if (mListState == 0)
        {
            yield return MGameSys.DoStartCoroutine(SetAllContent());
            // Sorting runs after the fill pass because it only moves tiles whose Show flag that
            // pass has set.
            SortActive();

            // Back from the full list returns to the soldier menu.
            TMainUIManger.Self.BackBtn("ToolListToSoldierMenu", gameObject, TUITextManager.Self.GetUIText(10029));

            switch (mSortType)
            {
                case eSortTool.Basic:
                    TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200466), 0);
                    break;
                case eSortTool.Attack:
                    TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10034), 0);
                    break;
                case eSortTool.HitPoint:
                    TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10033), 0);
                    break;
                case eSortTool.Regen:
                    TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10035), 0);
                    break;
                case eSortTool.Star:
                    TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200467), 0);
                    break;
                case eSortTool.Status:
                    TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200003), 0);
                    break;
                default:
                    TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200466), 0);
                    // An unrecognised sort type is reset to Basic so later sorting uses type
                    // order.
                    mSortType = eSortTool.Basic;
                    break;
            }
        }
        else
        {
            yield return MGameSys.DoStartCoroutine(SetSingleContent());

            // While the new-user guide for equipment is unfinished, the filtered list keeps
            // inventory order, so slot 0, which the guide highlights, is not moved.
            if (GMark.Is(GManData.mPlayer.GameMark, (int)GameMark.NewUserGuide_Arm))
            {
                SortActive();
            }

            // Back from the filtered list returns to the soldier tool screen.
            TMainUIManger.Self.BackBtn("ToolListToSoldierTool", gameObject, TUITextManager.Self.GetUIText(10029));

            switch (mSortType)
            {
                case eSortTool.Basic:
                    TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200466), 0);
                    break;
                case eSortTool.Attack:
                    TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10034), 0);
                    break;
                case eSortTool.HitPoint:
                    TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10033), 0);
                    break;
                case eSortTool.Regen:
                    TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(10035), 0);
                    break;
                case eSortTool.Star:
                    TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200467), 0);
                    break;
                case eSortTool.Status:
                    TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200003), 0);
                    break;
                default:
                    TMainUIManger.Self.mUI.SetRightBtn(gameObject, "FilterBtnEvent", TUITextManager.Self.GetUIText(200466), 0);
                    mSortType = eSortTool.Basic;
                    break;
            }
        }
        // Deactivates tiles beyond the first 31 active ones before the show animation.
        ShowNow();
        // ShowFinish is called back once this UI has been shown.
        Show(gameObject, "ShowFinish");
        // Closes the overlay opened by whichever entry method started this coroutine.
        TConnectManager.Self.Open(false,1);
    }
    /// <summary>
    /// 重整UI
    /// </summary>
    /// <returns></returns>
    public IEnumerator ReSetContent()
    {
        // Recomputes the decomposition totals, then rebuilds the full list without sorting it or
        // replaying the show step.
        UpdatePanelInfo();
        yield return MGameSys.DoStartCoroutine(BuildContent());
        yield return MGameSys.DoStartCoroutine(SetAllContent());
    }

    private IEnumerator SetSingleContent()
    {
        // The filtered list swaps the add button for the remove button.
        mAddBtn.gameObject.SetActive(false);
        mRemoveBtn.gameObject.SetActive(true);

        for (int aLoop = 0; aLoop < mDragUI.mDragContentAy.Length; aLoop++)
        {
            mDragUI.mDragContentAy[aLoop].enabled = true;
            mDragUI.mDragContentAy[aLoop].gameObject.SetActive(true);
            // Every tile starts as usable and not flagged for take-off; the requirement checks
            // below then mark the unusable ones.
            mToolAy[aLoop].IsTakeoff = false;
            mToolAy[aLoop].IsUse = true;
        }

        // Stores the slot kind on the remove button: Weapon 0, Armor 1, Props 2, SubWeapon 3.
        // ChoiceOneEvent reads this value for every click in the filtered list, including tile
        // clicks.
        if (mListState == eShowTool.Weapon)
        {
            mRemoveBtn.GetComponent<MItem>().mKind = 0;
        }
        else if (mListState == eShowTool.Armor)
        {
            mRemoveBtn.GetComponent<MItem>().mKind = 1;
        }
        else if (mListState == eShowTool.Props)
        {
            mRemoveBtn.GetComponent<MItem>().mKind = 2;
        }
        else if (mListState == eShowTool.SubWeapon)
        {
            mRemoveBtn.GetComponent<MItem>().mKind = 3;
        }

        int aLen = GManData.mPlayer.EItemAy.Length;

        // The soldier's own item and monster data supply the EMK, STAR and EME values used by the
        // requirement checks below.
        TSaveItem aItem = GManData.mPlayer.ItemAy[mNowSoldierItemIdx];
        int aID = aItem.ID;
        TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(aID);

        for (int aLoop = 0; aLoop < aLen; aLoop++)
        {
            // Unchanged slots keep their existing picture; Kind and the usable state are still
            // recomputed for every slot in the next loop.
            if (IsIdentical(GManData.mPlayer.EItemAy[aLoop], mEItemAy[aLoop]) == true)
            {                                
                continue;
            }                
            else
            {                
                mEItemAy[aLoop] = GManData.mPlayer.EItemAy[aLoop];

                if (GManData.mPlayer.EItemAy[aLoop].ID == 0)
                {
                    mToolAy[aLoop].Obj.SetActive(false);
                    continue;
                }
                else
                {
                    yield return MGameSys.DoStartCoroutine(SetEquip(aLoop, aLoop));
                }
            }                        
        }                

        for (int aLoop = 0; aLoop < aLen; aLoop++)
        {
            if (GManData.mPlayer.EItemAy[aLoop].ID == 0)
            {
                mDragUI.mDragContentAy[aLoop].enabled = false;
                mToolAy[aLoop].Obj.SetActive(false);
                mToolAy[aLoop].Show = false;
            }
            else
            {
                TFileEquipDataC aData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[aLoop].ID);
                // Kind is refreshed here for every filled slot, since the redraw loop above does
                // not set it.
                mToolAy[aLoop].Kind = (byte)(aData.Kind - 1);

                // Weapon filter shows Kind 1 items. The checks run in order and the first match
                // wins: the guide case, then the eTakeoff mark, then the soldier's EMK against
                // AKind - 1, then the soldier's STAR against the item's StarLv. A failing item is
                // dimmed, labelled and made unclickable.
                if (mListState == eShowTool.Weapon && aData.Kind == 1)
                {
                    // During the unfinished guide, slot 0 is only undimmed; its IsUse stays true
                    // from the reset above so the guide can pick it.
                    if (aLoop == 0 && false == GMark.Is(GManData.mPlayer.GameMark, (int)GameMark.NewUserGuide_Arm))
                    {
                        Extension.GetComponent<UISprite>(mToolAy[aLoop].Obj, "SoldierFrame_1/Soldier").alpha = 1f;
                    }
                    else if (GMark.Is(GManData.mPlayer.EItemAy[aLoop].Mark, (int)EItemMark.eTakeoff))
                    {                        
                        SetUseState(aLoop, TUITextManager.Self.GetUIText(100003), false, true);
                    }
                    else if (!(GMark.Is(aItem.EMK, (aData.AKind - 1))) == true)
                    {                        
                        SetUseState(aLoop, TUITextManager.Self.GetUIText(100006), false, true);
                    }
                    else if (aMonsterData.STAR < aData.StarLv)
                    {                        
                        SetUseState(aLoop, TUITextManager.Self.GetUIText(100007), false, true);
                    }
                    else
                    {                        
                        SetUseState(aLoop, string.Empty, true, false);
                    }
                    mDragUI.mDragContentAy[aLoop].enabled = true;
                    mToolAy[aLoop].Obj.SetActive(true);
                    mToolAy[aLoop].Show = true;
                }
                else if (mListState == eShowTool.Armor && aData.Kind == 2)
                {
                    if (GMark.Is(GManData.mPlayer.EItemAy[aLoop].Mark, (int)EItemMark.eTakeoff))
                    {
                        SetUseState(aLoop, TUITextManager.Self.GetUIText(100003), false, true);
                    }
                    else if (aMonsterData.STAR < aData.StarLv)
                    {
                        SetUseState(aLoop, TUITextManager.Self.GetUIText(100007), false, true);
                    }
                    else if (aMonsterData.EME != aData.Status && aData.Status != 0)
                    {
                        SetUseState(aLoop, TUITextManager.Self.GetUIText(100006), false, true);
                    }
                    else
                    {                        
                        SetUseState(aLoop, string.Empty, true, false);
                    }
                    mDragUI.mDragContentAy[aLoop].enabled = true;
                    mToolAy[aLoop].Obj.SetActive(true);
                    mToolAy[aLoop].Show = true;
                }
                else if(mListState == eShowTool.Props && aData.Kind == 3)
                {
                    if (GMark.Is(GManData.mPlayer.EItemAy[aLoop].Mark, (int)EItemMark.eTakeoff))
                    {
                        SetUseState(aLoop, TUITextManager.Self.GetUIText(100003), false, true);
                    }
                    else if (aMonsterData.STAR < aData.StarLv)
                    {
                        SetUseState(aLoop, TUITextManager.Self.GetUIText(100007), false, true);
                    }
                    else if (aMonsterData.EME != aData.Status && aData.Status != 0)
                    {
                        SetUseState(aLoop, TUITextManager.Self.GetUIText(100006), false, true);
                    }
                    else
                    {
                        SetUseState(aLoop, string.Empty, true, false);
                    }
                    mDragUI.mDragContentAy[aLoop].enabled = true;
                    mToolAy[aLoop].Obj.SetActive(true);
                    mToolAy[aLoop].Show = true;
                }
                else if (mListState == eShowTool.SubWeapon && aData.Kind == 1)
                {
                    if (aLoop == 0 && false == GMark.Is(GManData.mPlayer.GameMark, (int)GameMark.NewUserGuide_Arm))
                    {
                        Extension.GetComponent<UISprite>(mToolAy[aLoop].Obj, "SoldierFrame_1/Soldier").alpha = 1f;
                    }
                    else if (GMark.Is(GManData.mPlayer.EItemAy[aLoop].Mark, (int)EItemMark.eTakeoff))
                    {
                        SetUseState(aLoop, TUITextManager.Self.GetUIText(100003), false, true);
                    }
                    else if (!(GMark.Is(aItem.EMK, (aData.AKind - 1))) == true)
                    {
                        SetUseState(aLoop, TUITextManager.Self.GetUIText(100006), false, true);
                    }
                    else if (aMonsterData.STAR < aData.StarLv)
                    {
                        SetUseState(aLoop, TUITextManager.Self.GetUIText(100007), false, true);
                    }
                    else
                    {
                        SetUseState(aLoop, string.Empty, true, false);
                    }
                    mDragUI.mDragContentAy[aLoop].enabled = true;
                    mToolAy[aLoop].Obj.SetActive(true);
                    mToolAy[aLoop].Show = true;
                }
                else
                {
                    // Items of any other kind are hidden and excluded from layout and sorting.
                    mDragUI.mDragContentAy[aLoop].enabled = false;
                    mToolAy[aLoop].Obj.SetActive(false);
                    mToolAy[aLoop].Show = false;
                }
            }
        }
        // Starts at cell 1 because cell 0 belongs to the remove button. For example, three visible
        // items fill cells 1 to 3 at x = 140, 268 and 396, and aCount ends at 4.
        int aCount = 1;
        for (int aLoop = 0; aLoop < mToolAy.Length; aLoop++)
        {
            if (mToolAy[aLoop].Show == true)
            {
                mToolAy[aLoop].Obj.LocalPostion(new Vector3(12 + (aCount % 5 * 128), -10 - (115 * (int)(aCount / 5)), 0));
                mDragUI.mDragContentAy[aLoop].enabled = true;
                mToolAy[aLoop].Obj.SetActive(true);
                aCount++;
            }
            else
            {
                mDragUI.mDragContentAy[aLoop].enabled = false;
                mToolAy[aLoop].Obj.SetActive(false);
            }
        }

        // 設置容器滑動
        DragState(aCount);
    }

    /// <summary>
    /// 設置容器滑動狀態
    /// </summary>
    private void DragState( int aMaxNum )
    {
        // Scrolling stays off while everything fits: up to 20 cells in multi-select mode (four
        // visible rows) or 25 otherwise.
        if (aMaxNum <= ( (mMultiSelect == true) ? 4 * 5 : 5 * 5 ) )
        {
            mDragUI.mDragPanel.enabled = false;
        }
        else
        {
            mDragUI.mDragPanel.enabled = true;
        }

        // Sets the lower scroll limit to 120 px per row beyond five, rounding a partly filled row
        // up. For example, 31 cells make 7 rows, giving UpLimit + 240, and 30 cells make 6 rows,
        // giving UpLimit + 120.
        if (aMaxNum % 5 != 0)
        {
            mDragUI.mDownLimit = mDragUI.mUpLimit + 120 * ((aMaxNum / 5) + 1 - 5);        
        }
        else
        {
            mDragUI.mDownLimit = mDragUI.mUpLimit + 120 * ((aMaxNum / 5) - 5);        
        }

        // Also refreshes the used/maximum slot count shown under the list.
        mEquipWordNum.text = GManData.mNowEItemNum + "/" + GManData.mMaxEItemNum;
    }

    private IEnumerator SetEquip(int iToolIdx, int iEItemIdx)
    {
        // Records which inventory slot the tile shows; every caller here passes the same index for
        // both parameters.
        mToolAy[iToolIdx].EItemIdx = (ushort)iEItemIdx;
        // Loads the tile's picture from the item's ID, AddLv and Mark and waits for it to finish
        // before re-enabling the tile.
        yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mToolAy[iToolIdx].Obj,
            GManData.mPlayer.EItemAy[iEItemIdx].ID, true, true,GManData.mPlayer.EItemAy[iEItemIdx].AddLv,GManData.mPlayer.EItemAy[iEItemIdx].Mark));
        mDragUI.mDragContentAy[iToolIdx].enabled = true;
        mDragUI.mDragContentAy[iToolIdx].gameObject.SetActive(true);
    }

    /// <summary>
    /// 設置裝備排序UI
    /// </summary>
    /// <param name="iIdx">Tool的編排位置；Index</param>
    /// <param name="iUseName">中文字訊息</param>
    /// <param name="iIsUse"></param>
    private void SetUseState(int iIdx, string iUseName, bool iIsUse)
    {
        // The USE label is activated on every call, even when the text is empty, which is how
        // labels get cleared.
        UILabel aWord = Extension.GetComponent<UILabel>(mToolAy[iIdx].Obj, "SoldierFrame_1/USE");        
        // IsUse is the flag ChoiceOneEvent checks before acting on a tile click in the filtered
        // list.
        mToolAy[iIdx].IsUse = iIsUse;

        aWord.text = iUseName;
        aWord.gameObject.SetActive(true);
    }

    /// <summary>
    /// Dimmed tiles use alpha 100/255, about 0.39; all other tiles are restored to full alpha.
    /// </summary>
    private void SetUseState(int iIdx, string iUseName, bool iIsUse, bool iDarken)
    {
        SetUseState(iIdx, iUseName, iIsUse);        
        if (iDarken)
        {            
            Extension.GetComponent<UISprite>(mToolAy[iIdx].Obj, "SoldierFrame_1/Soldier").alpha = (1.0f / 255.0f) * 100;
        }
        else
        {
            Extension.GetComponent<UISprite>(mToolAy[iIdx].Obj, "SoldierFrame_1/Soldier").alpha = 1f;
        }
    }

    /// <summary>
    /// 選擇裝備事件
    /// </summary>
    private void ChoiceOneEvent(GameObject iObj)
    {
        // Both the tiles and the remove button carry an MItem, which supplies the tile index and
        // whether the remove button was clicked.
        int aIdx = iObj.GetComponent<MItem>().mIdx;
        bool aIsRemove = iObj.GetComponent<MItem>().mIsRemove;
        mSelectIdx = aIdx;

        // While the equipment guide is unfinished, a click only advances the guide step and
        // applies the local equip change directly, with no server message.
        if (GMark.Is(GManData.mPlayer.GameMark, (int)GameMark.NewUserGuide_Arm) == false)
        {
            MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_10;
            SetDataChangeFinish();
            return;
        }

        byte aKind;

        // The remove button sets mSelectIdx to -1, which SetDataChangeFinish later treats as a
        // take-off.
        if (aIsRemove)
        {
            aKind = mRemoveBtn.GetComponent<MItem>().mKind;
            mSelectIdx = -1;
        }
        else
        {
            // Tiles marked unusable by SetUseState ignore clicks.
            if (mToolAy[aIdx].IsUse == false)
                return;
            aKind = mRemoveBtn.GetComponent<MItem>().mKind;
        }        

        // The filtered list sends equip or take-off messages for the current soldier; the full
        // list handles info and multi-select instead.
        if (mListState != 0)
        {
            if (aIsRemove)
            {
                switch (aKind)
                {
                    case 0:
                        // For the weapon slot with both the main weapon and Equip2 filled, a
                        // confirmation box is shown first, and its callback sends only the main
                        // weapon take-off.
                        if (GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[0] != 0 && GManData.mPlayer.ItemAy[mNowSoldierItemIdx].Equip2 != 0)
                        {
                            ShowRemoveInfoBox();
                        }
                        else if (GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[0] != 0)
                        {
                            GMsgSoliderItem.Send_ItemEquip_Msg
                                ((ushort)mNowSoldierItemIdx, (int)ItemOperationType.eTakeOff, (ushort)eToolItem.Weapon, 0);
                        }
                        else
                        {
                            // An empty slot has nothing to remove, so the list simply returns to
                            // the soldier tool screen.
                            ToolListToSoldierTool();
                        }
                        break;
                    case 1:
                        if (GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[1] != 0)
                        {
                            GMsgSoliderItem.Send_ItemEquip_Msg
                                ((ushort)mNowSoldierItemIdx, (int)ItemOperationType.eTakeOff, (ushort)eToolItem.Armor, 0);
                        }
                        else
                        {
                            ToolListToSoldierTool();
                        }
                        break;
                    case 2:
                        if (GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[2] != 0)
                        {
                            GMsgSoliderItem.Send_ItemEquip_Msg
                                ((ushort)mNowSoldierItemIdx, (int)ItemOperationType.eTakeOff, (ushort)eToolItem.Props, 0);
                        }
                        else
                        {
                            ToolListToSoldierTool();
                        }
                        break;
                    case 3:
                        if (GManData.mPlayer.ItemAy[mNowSoldierItemIdx].Equip2 != 0)
                        {
                            GMsgSoliderItem.Send_ItemEquip_Msg
                                ((ushort)mNowSoldierItemIdx, (int)ItemOperationType.eTakeOff2, (ushort)eToolItem.eSubWeapon, 0);
                        }
                        else
                        {
                            ToolListToSoldierTool();
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // IsTakeoff is reset to false in SetSingleContent, so the take-off branch here
                // depends on something else setting it.
                if (mToolAy[aIdx].IsTakeoff)
                {
                    // Kinds 0 to 2 are EquipAy slots and use the plain operations; kind 3 is
                    // Equip2 and uses the second-slot operations.
                    if (aKind < 3)
                    {
                        if (GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[aKind] != 0)
                        {
                            GMsgSoliderItem.Send_ItemEquip_Msg
                                ((ushort)mNowSoldierItemIdx, (int)ItemOperationType.eTakeOff, (ushort)aKind, 0);
                        }
                        else
                        {
                            ToolListToSoldierTool();
                        }
                    }
                    else
                    {
                        if (GManData.mPlayer.ItemAy[mNowSoldierItemIdx].Equip2 != 0)
                        {
                            GMsgSoliderItem.Send_ItemEquip_Msg
                                ((ushort)mNowSoldierItemIdx, (int)ItemOperationType.eTakeOff2, aKind, 0);
                        }
                        else
                        {
                            ToolListToSoldierTool();
                        }
                    }
                }
                else
                {
                    if (aKind < 3)
                    {
                        // Sends the tile's inventory index as the item to equip into the chosen
                        // slot.
                        GMsgSoliderItem.Send_ItemEquip_Msg
                            ((ushort)mNowSoldierItemIdx, (int)ItemOperationType.eEquip, (ushort)mToolAy[aIdx].EItemIdx, 0);
                    }
                    else
                    {
                        GMsgSoliderItem.Send_ItemEquip_Msg
                            ((ushort)mNowSoldierItemIdx, (int)ItemOperationType.eEquip2, (ushort)mToolAy[aIdx].EItemIdx, 0);
                    }
                }
            }
        }
        else
        {
            if (mMultiSelect)
            {
                // Items carrying the eTakeoff mark cannot be picked for decomposition.
                if (GMark.Is(GManData.mPlayer.EItemAy[mToolAy[aIdx].EItemIdx].Mark, (int)EItemMark.eTakeoff))
                    return;

                MItem aMItem = iObj.GetComponent<MItem>();

                if (aMItem.mIsChosen == true)
                { 
                    // Deselecting clears that tile and renumbers the remaining picks as 1..n in
                    // pick order. For example, removing the first of three picks turns labels 2
                    // and 3 into 1 and 2.
                    SetUseState(aMItem.mIdx, string.Empty, true, false);
                    aMItem.mIsChosen = false;
                    mSelectedList.Remove(aMItem.mIdx);
                    for (int aLoop = 0; aLoop < mSelectedList.Count; aLoop++)
                    {
                        SetUseState(mSelectedList[aLoop], (aLoop + 1).ToString(), true, true);
                    }
                }
                else
                {
                    // New picks are numbered count + 1; once there are 100 picks, further clicks
                    // are ignored.
                    if (mSelectedList.Count < 100)
                    {
                        SetUseState(aMItem.mIdx, (mSelectedList.Count + 1).ToString(), true, true);
                        mSelectedList.Add(aMItem.mIdx);
                        aMItem.mIsChosen = true;
                    }
                }

                // Totals are recomputed after every toggle.
                UpdatePanelInfo();
            }
            else
            { 
                // With multi-select off, a click in the full list opens the item info panel for
                // that tile.
                MGameSys.DoStartCoroutine(ToolSingleSelectCoroutine_SoldierInfo(aIdx));
            }
        }
    }//ChoiceOneEvent

    private IEnumerator ToolSingleSelectCoroutine_SoldierInfo(int iIdx)
    {
        // Fills the info panel with the tile's inventory item and tile index, then shows it.
        yield return MGameSys.Self.StartCoroutine(TSoldierInfoManager.Self.mUI.SetWeaponInfo(GManData.mPlayer.EItemAy[mToolAy[iIdx].EItemIdx], iIdx));
        TSoldierInfoManager.Self.mUI.Show();
        // The choose, decompose and up setters are routed to UpBtnEvent, ChooseBtnEvent and
        // UpgradeBtnEvent respectively. Only items without the eTakeoff mark also get the tool
        // button routed to DecomposeBtnEvent.
        if (GMark.Is(GManData.mPlayer.EItemAy[mToolAy[iIdx].EItemIdx].Mark, (int)EItemMark.eTakeoff))//使用中的裝備
        {

            TSoldierInfoManager.Self.mUI.SetChooseBtnEvent(gameObject, "UpBtnEvent");
            TSoldierInfoManager.Self.mUI.SetDecomposeBtnEvent(gameObject, "ChooseBtnEvent");
            TSoldierInfoManager.Self.mUI.SetUpBtnEvent(gameObject, "UpgradeBtnEvent");
        }
        else
        {
            TSoldierInfoManager.Self.mUI.SetChooseBtnEvent(gameObject, "UpBtnEvent");
            TSoldierInfoManager.Self.mUI.SetToolBtnEvent(gameObject, "DecomposeBtnEvent");
            TSoldierInfoManager.Self.mUI.SetDecomposeBtnEvent(gameObject, "ChooseBtnEvent");
            TSoldierInfoManager.Self.mUI.SetUpBtnEvent(gameObject, "UpgradeBtnEvent");
        }
    }

    private void ClearMultiSelection()
    {
        // Clears every picked tile's number, dim and chosen flag, then empties the pick list and
        // resets the totals.
        for(int aLoop = 0; aLoop < mSelectedList.Count; aLoop++)
        {            
            SetUseState(mSelectedList[aLoop], string.Empty, true, false);            
            mToolAy[mSelectedList[aLoop]].Obj.GetComponent<MItem>().mIsChosen = false;
        }
        mSelectedList.Clear();
        UpdatePanelInfo();
    }

    private void MassDecompose()
    {
        // With no picks, the OK button does nothing.
        if (mSelectedList.Count <= 0)
            return;

        MGameSys.DoStartCoroutine(ToolListToToolDecomposeComfirm());
    }

    private IEnumerator ToolListToToolDecomposeComfirm()
    {
        // Fills the confirmation panel with each pick in pick order, passing its position and
        // inventory index; OK then continues to ToolListToMassDecompose.
        TToolDecomposeComfirmManager.Self.mUI.Clear();
        for (int aLoop = 0; aLoop < mSelectedList.Count; aLoop++)
        {           
            yield return MGameSys.DoStartCoroutine( TToolDecomposeComfirmManager.Self.mUI.SetTool(aLoop, mToolAy[mSelectedList[aLoop]].EItemIdx) );
        }
        TToolDecomposeComfirmManager.Self.mUI.SetInfo();
        TToolDecomposeComfirmManager.Self.mUI.SetOkBtnEvent(gameObject, "ToolListToMassDecompose");
        TToolDecomposeComfirmManager.Self.mUI.Show();
    }

    public void ToolListToMassDecompose()
    {
        TToolDecomposeComfirmManager.Self.mUI.UnShow();
        // Plays the return transition with GoMassDecompose as the method called next, then hides
        // this list.
        TMainUIManger.Self.mUI.RetrunBack(gameObject, "GoMassDecompose");
        UnShowVisible();
    }

    public void GoMassDecompose()
    {
        GMsgPowerMix.Send_ToolMassDecompose_Msg();        
    }

    public void UnShowVisible()
    {    
        // Hides the info panel and the decomposition panel if they are open, then hides this list.
        if (TSoldierInfoManager.Self != null && TSoldierInfoManager.Self.mObj.activeSelf)
        {
            TSoldierInfoManager.Self.mUI.UnShow();
        }

        if (TToolListManager.Self.mPanelUI.gameObject.activeSelf)
        {
            TToolListManager.Self.mPanelUI.gameObject.SetActive(false);
        }
        UnShow( true );
    }


    private void UpdatePanelInfo()
    {
        // Recomputes all five totals from scratch over the current picks.
        for (int aLoop = 0; aLoop < 5; aLoop++)
        {
            mMaterialGet[aLoop] = 0;
        }
        for (int aLoop = 0; aLoop < mSelectedList.Count; aLoop++)
        {       
            TSaveEItem aSaveEItem = GManData.mPlayer.EItemAy[mToolAy[mSelectedList[aLoop]].EItemIdx];
            TWeaponRefineStatusAdd aAddData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSaveEItem.AddLv);
            TFileEquipDataC aEquip = TEquip.Self.mData.FindData(aSaveEItem.ID);

            for (int aLoop2 = 0; aLoop2 < 5; aLoop2++)
            {
                // Each pick adds its refine level's DecomposeBonus plus a base amount from the row
                // for its star level, taken from the flash table when the item has the
                // eFlashString mark. For example, a 3-star item reads row 2.
                mMaterialGet[aLoop2] += aAddData.DecomposeBonus[aLoop2];
                if (GMark.Is(aSaveEItem.Mark, (int)EItemMark.eFlashString))
                {
                    mMaterialGet[aLoop2] += TWeaponRefineData.C_WeaponDecomposeGet_Flash[(aEquip.StarLv - 1), aLoop2];
                }
                else
                {
                    mMaterialGet[aLoop2] += TWeaponRefineData.C_WeaponDecomposeGet[(aEquip.StarLv - 1), aLoop2];
                }
            }
        }
        // Shows the five totals joined by slashes, the pick count out of 100 and the inventory
        // usage.
        TToolListManager.Self.mPanelUI.SetCoinNum( mMaterialGet[0].ToString() + "/" +
                                                    mMaterialGet[1].ToString() + "/" +
                                                    mMaterialGet[2].ToString() + "/" +
                                                    mMaterialGet[3].ToString() + "/" +
                                                    mMaterialGet[4].ToString());
        TToolListManager.Self.mPanelUI.SetSelectNum( mSelectedList.Count + " / 100" );
        TToolListManager.Self.mPanelUI.SetOwnNum( GManData.mNowEItemNum + " / " + GManData.mMaxEItemNum );
    }


    /// <summary>
    /// 1.點選『選擇其他裝備』按鈕
    /// </summary>
    private void ChooseBtnEvent()
    {
        // Closes the info panel and black frame and stays on the list for another choice.
        if (TSoldierInfoManager.Self.mUI.gameObject.activeSelf == true)
        {
            TSoldierInfoManager.Self.mUI.UnShow();            
        }

        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
    }

    /// <summary>
    /// 2.點選『附魔』按鈕
    /// </summary>
    private void UpBtnEvent()
    {
        if (TSoldierInfoManager.Self.mUI.gameObject.activeSelf == true)
        {
            TSoldierInfoManager.Self.mUI.UnShow();            
        }

        // Hides the list and reports the forging status before loading the enchant screen.
        UnShow();
        GMsgCommon.Send_PlayerAction_Msg(StatusIcon.Forging);
        MGameSys.DoStartCoroutine(ToolListToToolPowerMixProcess());
    }

    /// <summary>
    /// UI運作流程，轉往附魔UI
    /// </summary>
    private IEnumerator ToolListToToolPowerMixProcess()
    {
        // Creates the enchant manager on first use, behind the connect overlay.
        if (TToolPowerMixManager.Self == null)
        {
            TConnectManager.Self.Open(true,1);
            yield return MGameSys.DoStartCoroutine(TToolPowerMixManager.Init());
            TConnectManager.Self.Close();
        }

        TToolPowerMixManager.Self.mUI.gameObject.SetActive(true);
        // Opens the enchant screen on the inventory item of the tile in mSelectIdx, so it relies
        // on the last tile click.
        yield return MGameSys.DoStartCoroutine(TToolPowerMixManager.Self.mUI.SetToolInfo(mToolAy[mSelectIdx].EItemIdx));
        TMainUIManger.Self.mUI.RetrunBack(TToolPowerMixManager.Self.mUI.gameObject, "ToolListToToolPowerMix");

        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
    }

    /// <summary>
    /// 3.點選『裝備升級』按鈕
    /// </summary>
    private void UpgradeBtnEvent()
    {
        if (TSoldierInfoManager.Self.mUI.gameObject.activeSelf == true)
        {
            TSoldierInfoManager.Self.mUI.UnShow();            
        }

        // Same flow as UpBtnEvent, but it leads to the upgrade screen.
        UnShow();
        GMsgCommon.Send_PlayerAction_Msg(StatusIcon.Forging);
        MGameSys.DoStartCoroutine(ToolListToToolUpgradeProcess());
    }

    /// <summary>
    /// UI運作流程，轉往裝備升級UI
    /// </summary>
    private IEnumerator ToolListToToolUpgradeProcess()
    {
        // Creates the upgrade manager on first use behind the overlay, then opens it on the tile
        // in mSelectIdx.
        if (TToolUpgradeManager.Self == null)
        {
            TConnectManager.Self.Open(true, 1);
            yield return MGameSys.DoStartCoroutine(TToolUpgradeManager.Init());
            TConnectManager.Self.Close();
        }

        TToolUpgradeManager.Self.mUI.gameObject.SetActive(true);
        yield return MGameSys.DoStartCoroutine(TToolUpgradeManager.Self.mUI.SetToolInfo(mToolAy[mSelectIdx].EItemIdx));
        TMainUIManger.Self.mUI.RetrunBack(TToolUpgradeManager.Self.mUI.gameObject, "ToolListToToolUpgrade");

        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
    }

    /// <summary>
    /// 4.點選『裝備分解』按鈕
    /// </summary>
    private void DecomposeBtnEvent()
    {
        // Same flow as UpBtnEvent, but it leads to the single-item decompose screen.
        if (TSoldierInfoManager.Self.mUI.gameObject.activeSelf == true)
        {
            TSoldierInfoManager.Self.mUI.UnShow();            
        }

        UnShow();
        GMsgCommon.Send_PlayerAction_Msg(StatusIcon.Forging);
        MGameSys.DoStartCoroutine(ToolListToToolDecomposeProcess());
    }

    private void CannotDecomposeEvent()
    {
        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200413), TUITextManager.Self.GetUIText(200413), null);
    }
    
    /// <summary>
    /// UI運作流程，轉往裝備分解UI
    /// </summary>
    private IEnumerator ToolListToToolDecomposeProcess()
    {
        // Creates the decompose manager on first use behind the overlay, then opens it on the tile
        // in mSelectIdx.
        if (TToolDecomposeManager.Self == null)
        {
            TConnectManager.Self.Open(true, 1);
            yield return MGameSys.DoStartCoroutine(TToolDecomposeManager.Init());
            TConnectManager.Self.Close();
        }
        TToolDecomposeManager.Self.mUI.gameObject.SetActive(true);
        yield return MGameSys.DoStartCoroutine(TToolDecomposeManager.Self.mUI.SetToolInfo( mToolAy[mSelectIdx].EItemIdx));
        TMainUIManger.Self.mUI.RetrunBack(TToolDecomposeManager.Self.mUI.gameObject, "ToolListToToolDecompose");

        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
    }

    /// <summary>
    /// 設置裝備顯示類型
    /// </summary>
    /// <param name="iState">顯示類型</param>
    public void SetState( eShowTool iState )
    {
        // Must be set before ShowProcss runs, since it chooses the fill pass, the layout start
        // cell and the back route.
        mListState = iState;
    }

    public void SetSoldier(int iIdx)
    {
        // Selects the soldier whose slots the filtered list checks against and changes.
        mNowSoldierItemIdx = iIdx;       
    }

    public void SetTab( int iTab )
    {
        // Chooses the slot SetDataChangeFinish writes: below 3 it is an EquipAy index, otherwise
        // Equip2.
        mSelectedTab = iTab;
    }

    public void SetDataChangeFinish()
    {
        // A negative mSelectIdx, set by the remove button, means take-off; otherwise the selected
        // tile's item is equipped.
        bool IsTakeoff;
        if (mSelectIdx < 0)
        {
            IsTakeoff = true;
        }
        else
        {
            IsTakeoff = false;
        }
        TToolData aData = new TToolData();

        if (IsTakeoff)
        {
            int aSelectIdx = 0;
            if (mSelectedTab < 3)
            {
                // Slot values hold the inventory index plus one, with 0 meaning empty. For
                // example, a stored 8 refers to EItemAy[7].
                aSelectIdx = GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[mSelectedTab];
            }
            else
            {
                aSelectIdx = GManData.mPlayer.ItemAy[mNowSoldierItemIdx].Equip2;
            }

            if (aSelectIdx != 0)
            {
                // Turns off the eTakeoff mark on the item leaving the slot, then empties the slot.
                GMark.Is(ref GManData.mPlayer.EItemAy[aSelectIdx - 1].Mark, (int)EItemMark.eTakeoff, false);
                if (mSelectedTab < 3)
                {
                    GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[mSelectedTab] = 0;
                }
                else
                {
                    GManData.mPlayer.ItemAy[mNowSoldierItemIdx].Equip2 = 0;
                }
            }
            // Refreshes the soldier tool screen, the soldier's list row if that list exists and
            // the weapon-change flag, then returns to the soldier tool screen.
            TSoldierToolManager.Self.mUI.SetData(GManData.mPlayer.ItemAy[mNowSoldierItemIdx]);            
            
            

            // 更新町娘攻防數值
            if (TSoldierListManager.Self != null)
            {
                MGameSys.DoStartCoroutine(TSoldierListManager.Self.mUI.UpdateOne(mNowSoldierItemIdx));
            }
            
            TMainUIManger.Self.mUI.mIsWeapChange = true;
            ToolListToSoldierTool();
        }
        else
        {
            aData = mToolAy[mSelectIdx];

            int aSelectIdx = 0;
            if (mSelectedTab < 3)
            {
                // For EquipAy slots, the target index comes from the item's own zero-based Kind
                // rather than from mSelectedTab.
                aSelectIdx = GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[aData.Kind];
            }
            else
            {
                aSelectIdx = GManData.mPlayer.ItemAy[mNowSoldierItemIdx].Equip2;
            }

            if (aSelectIdx != 0)
            {                
                // Any item already in the target slot loses its eTakeoff mark and the slot is
                // emptied before the new item goes in.
                GMark.Is(ref GManData.mPlayer.EItemAy[aSelectIdx - 1].Mark, (int)EItemMark.eTakeoff, false);
                if (mSelectedTab < 3)
                {
                    GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[aData.Kind] = 0;
                }
                else
                {
                    GManData.mPlayer.ItemAy[mNowSoldierItemIdx].Equip2 = 0;
                }
            }

            if (aData.IsTakeoff == false)
            {
                // The new item gains the eTakeoff mark and the slot stores its inventory index
                // plus one. For example, EItemIdx 4 is stored as 5.
                GMark.Is(ref GManData.mPlayer.EItemAy[aData.EItemIdx].Mark, (int)EItemMark.eTakeoff, true);

                if (mSelectedTab < 3)
                {
                    GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[aData.Kind] = (ushort)(aData.EItemIdx + 1);
                }
                else
                {
                    GManData.mPlayer.ItemAy[mNowSoldierItemIdx].Equip2 = (ushort)(aData.EItemIdx + 1);
                }
            }
            TSoldierToolManager.Self.mUI.SetData(GManData.mPlayer.ItemAy[mNowSoldierItemIdx]);            

            // 更新町娘攻防數值
            if (TSoldierListManager.Self != null)
            {
                MGameSys.DoStartCoroutine(TSoldierListManager.Self.mUI.UpdateOne(mNowSoldierItemIdx));
            }

            TMainUIManger.Self.mUI.mIsWeapChange = true;
            ToolListToSoldierTool();
        }
    }

    private void ShowInfoBox()
    {
        // Fills the slot price from GManData.ELatticeNeedDimand into the prompt text; confirming
        // calls BuyLattice.
        MInfoBox.Self.ShowBox(string.Format(TUITextManager.Self.GetUIText(200121), GManData.ELatticeNeedDimand()), string.Empty, TUITextManager.Self.GetUIText(100001), new TOnEvent(BuyLattice));
    }

    private void ShowRemoveInfoBox()
    {
        // Confirming sends a take-off for the main weapon slot through SendEquipMsg.
        MInfoBox.Self.ShowBox(TUITextManager.Self.GetUIText(330018), string.Empty, TUITextManager.Self.GetUIText(100001), new TOnEvent(SendEquipMsg));
    }

    void SendEquipMsg()
    {
        GMsgSoliderItem.Send_ItemEquip_Msg((ushort)mNowSoldierItemIdx, (byte)ItemOperationType.eTakeOff, (ushort)eToolItem.Weapon, 0);
    }

    /// <summary>
    /// Sends the store purchase for equipment slots at the same price shown in ShowInfoBox.
    /// </summary>
    static void BuyLattice() { GMsgStore.Send_StoreBuy_Msg((int)MStoreUI.eItemType.Equipment, System.Convert.ToDouble(GManData.ELatticeNeedDimand())); }

    /// <summary>
    /// 裝備附魔確認返回，此時較少角色數據變化，直接進行資料更新
    /// </summary>
    public void ToolPowerMixToToolList()
    {
        // Reruns the whole show flow; the mEItemAy snapshot means only slots changed by the
        // enchant are redrawn.
        TConnectManager.Self.Open(true,1);
        TMainUIManger.Self.mUI.mNowUI = this;
        MGameSys.DoStartCoroutine(ShowProcss());
    }

    public void ShowNow()
    {
        // Walks tiles in inventory order and counts the active ones; once more than 30 have been
        // counted, every later tile is deactivated. At most the first 31 active tiles in array
        // order stay on, whatever the sorted display order.
        int aLen = 0;
        for (int aLoop = 0; aLoop < mToolAy.Length; aLoop++)
        {
            if (mToolAy[aLoop].Obj != null)
            {
                if (aLen > 30)
                {
                    mToolAy[aLoop].Obj.SetActive(false);
                }
                if (mToolAy[aLoop].Obj.activeSelf == true)
                {
                    aLen++;
                }
            }
        }
    }
    /// <summary>
    /// 裝備分解確認返回，此時較少角色數據變化，直接進行資料更新
    /// </summary>
    public void ToolDecomposeToToolList()
    {
        // Same rerun of ShowProcss as after enchanting.
        TConnectManager.Self.Open(true,1);
        TMainUIManger.Self.mUI.mNowUI = this;
        MGameSys.DoStartCoroutine(ShowProcss());
    }

    public void ShowFinish()
    {
        // Advances the guide from step Run2_8 to Run2_9 only while the equipment guide is
        // unfinished.
        if (GMark.Is(GManData.mPlayer.GameMark, (int)GameMark.NewUserGuide_Arm) == false)
        {
            if (MNewUserGuide.Self.mStep == MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_8)
            {
                MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_9;
            }
        }
    }

    private bool IsIdentical(TSaveEItem iItem1, TSaveEItem iItem2)
    {
        // Two slots count as identical only when ID, AddLv, SLv, Mark and No all match; any
        // difference makes the fill passes reload that tile.
        if (iItem1.ID != iItem2.ID)
            return false;

        if (iItem1.AddLv != iItem2.AddLv)
            return false;

        if (iItem1.SLv != iItem2.SLv)
            return false;

        if (iItem1.Mark != iItem2.Mark)
            return false;

        if (iItem1.No != iItem2.No)
            return false;

        return true;
    }

    public void SetDataChangeFinish_SoldierInfo()
    {
        int aTakeOffToolIdx = 0;

        // Only a non-negative mSelectIdx is handled. The index is matched against each slot's stored
        // value minus 1 to find the slot to clear.
        if (mSelectIdx >= 0)
        {
            // Slots are tried in a fixed order (EquipAy 0, 1, 2, then Equip2) and only the first
            // match is cleared. The stored value, which is one-based, is kept so it can be turned
            // back into an inventory index below. For example, mSelectIdx 6 matches a slot holding
            // 7.
            if (mSelectIdx == GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[0] - 1)
            {
                aTakeOffToolIdx = GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[0];
                GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[0] = 0;                
            }
            else if (mSelectIdx == GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[1] - 1)
            {
                aTakeOffToolIdx = GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[1];
                GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[1] = 0;                
            }
            else if(mSelectIdx == GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[2] - 1)
            {
                aTakeOffToolIdx = GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[2];
                GManData.mPlayer.ItemAy[mNowSoldierItemIdx].EquipAy[2] = 0;
                
            }
            else if (mSelectIdx == GManData.mPlayer.ItemAy[mNowSoldierItemIdx].Equip2 - 1)
            {
                aTakeOffToolIdx = GManData.mPlayer.ItemAy[mNowSoldierItemIdx].Equip2;
                GManData.mPlayer.ItemAy[mNowSoldierItemIdx].Equip2 = 0;
            }
            // Removes the eTakeoff mark from the inventory item that was just taken out of its
            // slot.
            GMark.Is(ref GManData.mPlayer.EItemAy[aTakeOffToolIdx - 1].Mark, (int)EItemMark.eTakeoff, false);
        }

        // Refreshes the soldier's attack and defence row in the soldier list if that list exists.
        if (TSoldierListManager.Self != null)
        {
            MGameSys.DoStartCoroutine(TSoldierListManager.Self.mUI.UpdateOne(mNowSoldierItemIdx));
        }   
     
        if(TToolListManager.Self != null)
        {
            // Tile and inventory indices coincide, so the tile at the same index is undimmed and
            // its label cleared.
            SetUseState(aTakeOffToolIdx - 1, string.Empty, true, false);
        }
        TMainUIManger.Self.mUI.mIsWeapChange = true;
        // Closes the info panel's pending action and the connect overlay once the local data has
        // been updated.
        TSoldierInfoManager.Self.mUI.CancelEvent();
        TConnectManager.Self.Close();
    }
    #endregion
}
