public partial class MSoldierListUI : MBaseUI
{
    /// <summary>
    /// Public limit of 5; the methods here do not read it.
    /// </summary>
    public const int C_PowerMixMaxMaterial = 5;
    public const int C_SellMax = 10;
    private UIDraggablePanel mDragPanel;
    private UIGrid mGridPanel;
    /// <summary>
    /// The "Frame" child found in InitFrames. It carries the clipping UIPanel and the
    /// UIDraggablePanel, and it is where icons are parked (inactive) when they must not be laid out
    /// in the grid.
    /// </summary>
    private UnityEngine.GameObject mDragPanelFrame;
    /// <summary>
    /// The "Grid" child under mDragPanelFrame. Its children are the cells laid out by mGridPanel,
    /// and its child count drives the scroll limit and collider size in UpdateProcess.
    /// </summary>
    private UnityEngine.GameObject mGridPanelFrame;
    private UIButtonMessage mChangeBtn;
    private UIButtonMessage mClearBtn;
    private UIButtonMessage mComfirmBtn;
    private UIButtonMessage mAddBtn;
    private UILabel mSoldierCountLabel;
    private UILabel mSoldierCountMaxLabel;
    private UnityEngine.TextMesh mInfoPanelLabel_1_1;
    private UnityEngine.TextMesh mInfoPanelLabel_1_2;
    private UnityEngine.TextMesh mInfoPanelLabel_2_1;
    private UnityEngine.TextMesh mInfoPanelLabel_2_2;
    private UnityEngine.TextMesh mInfoPanelLabel_3_1;
    private UnityEngine.TextMesh mInfoPanelLabel_3_2;
    private UnityEngine.GameObject mInfoPanelFrame;
    private UnityEngine.GameObject mInfoPanelFrame2;
    /// <summary>
    /// MSoldierSellUI on TSoldierListManager.Self.mObj_2. UpdateProcess shows it only in Multiple
    /// select mode and hides it in Single mode.
    /// </summary>
    private MSoldierSellUI mInfoPanelFrame2UI;
    private UnityEngine.GameObject mEmptyIconOrig;
    private UnityEngine.GameObject mUseIconOrig;
    private UnityEngine.GameObject mLvIconOrig;
    private UnityEngine.GameObject mExtendIconOrig;
    /// <summary>
    /// Index-aligned with GManData.mPlayer.ItemAy: slot i holds the icon for item i, or null when
    /// that item's ID is 0. UpdateSoldierIcon grows it to the player's item count but never shrinks
    /// it.
    /// </summary>
    public MSoldierIcon[] mSoldierIconArray;
    /// <summary>
    /// Built once from the "RemoveBtn" template in UpdateSoldierIcon. SwitchEmpty moves it into or
    /// out of the grid.
    /// </summary>
    private MSoldierIcon mSoldierIconEmpty;
    /// <summary>
    /// Built once from the "AddBtn" template in UpdateSoldierIcon. SwitchExtend moves it into or
    /// out of the grid.
    /// </summary>
    private MSoldierIcon mSoldierIconExtend;
    public int mSelected;
    public System.Collections.Generic.List<int> mSelectedList;
    public MSoldierListUI.eListSortMode mSortMode;
    private MSoldierListUI.eListSortMode mLastSortMode;
    public MSoldierListUI.eListSelectMode mSelectMode;
    public MSoldierListUI.eListMode mListMode;
    public MSoldierListUI.eListShowMode mShowMode;
    public MSoldierListUI.eListShowMode mLastShowMode;
    public string mFunctionName;
    public string mEmptyFunctionName;
    public int mMaxSelection;
    public int mSelectedItemIdx;
    public int mTotalEatExp;
    public int mTotalEatCost;
    public int mTotalSellGet;
    public int mLargeSellNum;
    /// <summary>
    /// A rectangle from (-4,-1) to (4,1), set in Init. UpdateProcess tests each icon's world
    /// position against it and deactivates icons that fall outside it.
    /// </summary>
    private UnityEngine.Rect mIconArea;
    private float mUpLimit;
    /// <summary>
    /// Set in UpdateProcess from the grid's row count minus five rows.
    /// </summary>
    private float mDownLimit;
    private int mLimitCos;
    /// <summary>
    /// Snapshot of the player's items as of the last icon build. UpdateSoldierIcon compares it slot
    /// by slot with IsIdentical, so only changed slots get new icons.
    /// </summary>
    public TSaveItem[] mItemAy;
    private UnityEngine.Vector3 mSingleSelectListPos;
    private UnityEngine.Vector4 mSingleSelectListClipRange;
    private UnityEngine.Vector3 mMultiSelectListPos;
    private UnityEngine.Vector4 mMultiSelectListClipRange;
    /// <summary>
    /// Columns per grid line. Init sets it before InitFrames, which copies it into
    /// mGridPanel.maxPerLine.
    /// </summary>
    private int mSoldierElementCount;
    private int mSoldierKindCount;

    public System.Collections.IEnumerator Init()
    {
        // Both counts must be set before InitFrames runs, or the grid would get maxPerLine 0.
        mSoldierElementCount = 5;
        mSoldierKindCount = 5;
        // The order matters. InitFrames creates the panels the icons are parented to.
        // InitSoldierIcon creates the empty arrays that UpdateSoldierIcon resizes. InitButton
        // fetches the sell panel used later by UpdateProcess.
        InitFrames();
        InitSoldierIcon();
        InitButton();
        // When game mark 1 is set, the list starts sorted by serial; otherwise it starts sorted by
        // ID. Either way the last sort and show modes equal the current ones, so the restore in
        // UpdateProcess changes nothing at first.
        if (GMark.Is(GManData.mPlayer.GameMark, 1))
        {
            mSortMode = MSoldierListUI.eListSortMode.SortBySerial;
            mLastSortMode = MSoldierListUI.eListSortMode.SortBySerial;
            mShowMode = MSoldierListUI.eListShowMode.All;
            mLastShowMode = MSoldierListUI.eListShowMode.All;
        }
        else
        {
            mSortMode = MSoldierListUI.eListSortMode.SortByID;
            mLastSortMode = MSoldierListUI.eListSortMode.SortByID;
            mShowMode = MSoldierListUI.eListShowMode.All;
            mLastShowMode = MSoldierListUI.eListShowMode.All;
        }
        mSelectMode = MSoldierListUI.eListSelectMode.Single;
        mSelectedList = new System.Collections.Generic.List<int>();
        // Init is a coroutine and waits here until every icon has been built. The list positions
        // below are assigned only after that.
        yield return MGameSys.DoStartCoroutine(UpdateSoldierIcon());
        mFunctionName = "SoldierListToSoldierInfo";
        // Rect(x, y, width, height): x from -4 to 4 and y from -1 to 1 in world units.
        mIconArea = new UnityEngine.Rect(-4f, -1f, 8f, 2f);
        mSingleSelectListPos = new UnityEngine.Vector3(-16f, 0f, 0f);
        // The single-select list clips a 650 by 600 area centred at y = -50. The multi-select list
        // below clips only 476 high, centred at y = 12.
        mSingleSelectListClipRange = new UnityEngine.Vector4(0f, -50f, 650f, 600f);
        mMultiSelectListPos = new UnityEngine.Vector3(-16f, 0f, 0f);
        mMultiSelectListClipRange = new UnityEngine.Vector4(0f, 12f, 650f, 476f);
        InitSingleSelect();
    }

    public void Free()
    {
        // Destroying the root object also destroys every icon parented under it.
        UnityEngine.Object.Destroy(gameObject);
    }

    public override void Show()
    {
        // GManData.mItemDataChanged is cleared at the end of UpdateSoldierIcon. When it is false,
        // the existing icons are reused and only the layout is refreshed, synchronously.
        if (!GManData.mItemDataChanged)
        {
            UpdateProcess();
            return;
        }
        MGameSys.DoStartCoroutine(UpdateOnShow());
    }

    public System.Collections.IEnumerator UpdateOnShow()
    {
        // Open(true, 1) runs before the rebuild and Open(false, 1) after UpdateProcess, so the
        // pair brackets the whole refresh. The closing call runs even if UpdateSoldierIcon ends
        // early through its yield break.
        TConnectManager.Self.Open(true, 1);
        yield return MGameSys.DoStartCoroutine(UpdateSoldierIcon());
        UpdateProcess();
        TConnectManager.Self.Open(false, 1);
    }

    private void UpdateProcess()
    {
        UpdateSetting();
        SetBackBtn();
        SetShowHide();
        // These two modes keep whatever sort mode is currently set. All other modes go back to the
        // sort mode last stored in mLastSortMode.
        if (mListMode != MSoldierListUI.eListMode.PowerMixToSoldierList_ChooseSub && mListMode != MSoldierListUI.eListMode.SoldierSoulMixToSoldierList)
        {
            mSortMode = mLastSortMode;
        }
        SortName();
        mUpLimit = 0f;
        if (mSoldierIconArray != null)
        {
            // Row count is childCount / maxPerLine + 1 using integer division, and five rows fit
            // in view. Example: 40 children with 5 per line gives 8 + 1 - 5 = 4 rows, so
            // mDownLimit = 480. Twenty-three children gives 4 + 1 - 5 = 0, so mDownLimit = 0.
            mDownLimit = mUpLimit + mGridPanel.cellHeight * (mGridPanel.transform.childCount / mGridPanel.maxPerLine + 1 - 5);
        }
        (mGridPanelFrame.collider as UnityEngine.BoxCollider).center = new UnityEngine.Vector3(225f, 60f - mGridPanel.cellHeight * (mGridPanel.transform.childCount / mGridPanel.maxPerLine + 1) / 2f, 0f);
        (mGridPanelFrame.collider as UnityEngine.BoxCollider).size = new UnityEngine.Vector3(800f, mGridPanel.cellHeight * (mGridPanel.transform.childCount / mGridPanel.maxPerLine + 1), 1f);
        switch (mSelectMode)
        {
            case MSoldierListUI.eListSelectMode.Single:
                mInfoPanelFrame2UI.UnShow();
                break;
            case MSoldierListUI.eListSelectMode.Multiple:
                // The panel is activated before Show because the Single branch may have left it
                // hidden.
                mInfoPanelFrame2UI.gameObject.SetActive(true);
                mInfoPanelFrame2UI.Show();
                break;
        }
        // Null slots are empty item slots. An icon is active only when it lies inside mIconArea
        // and its mNeedShow flag is set.
        for (int i = 0; i < mSoldierIconArray.Length; i++)
        {
            if (mSoldierIconArray[i] == null)
            {
                continue;
            }
            if (mIconArea.Contains(mSoldierIconArray[i].transform.position))
            {
                if (mSoldierIconArray[i].mNeedShow)
                {
                    mSoldierIconArray[i].gameObject.SetActive(true);
                }
                else
                {
                    mSoldierIconArray[i].gameObject.SetActive(false);
                }
            }
            else
            {
                mSoldierIconArray[i].gameObject.SetActive(false);
            }
        }
        // Right button 2 is re-pointed at this list's ChangeShowModeEvent on every showing, since
        // other screens can retarget it.
        TMainUIManger.Self.mUI.mRightBtn2.gameObject.SetActive(true);
        TMainUIManger.Self.mUI.mRightBtn2.target = gameObject;
        TMainUIManger.Self.mUI.mRightBtn2.functionName = "ChangeShowModeEvent";
        // ShowFinish is the callback name handed to the base class.
        base.Show(gameObject, "ShowFinish");
        // Large sell and soul mix both hide the two right buttons, overriding the activation
        // above. All other modes show both.
        if (mListMode == MSoldierListUI.eListMode.LargeSellToSoldierListForSell)
        {
            TMainUIManger.Self.mUI.mRightBtn.gameObject.SetActive(false);
            TMainUIManger.Self.mUI.mRightBtn2.gameObject.SetActive(false);
        }
        else if (mListMode == MSoldierListUI.eListMode.SoldierSoulMixToSoldierList)
        {
            TMainUIManger.Self.mUI.mRightBtn.gameObject.SetActive(false);
            TMainUIManger.Self.mUI.mRightBtn2.gameObject.SetActive(false);
        }
        else
        {
            TMainUIManger.Self.mUI.mRightBtn.gameObject.SetActive(true);
            TMainUIManger.Self.mUI.mRightBtn2.gameObject.SetActive(true);
        }
    }

    public override void UnShow()
    {
        // TSoldierInfoManager.Self is null-checked before use; TSoldierListManager.Self is not.
        if (TSoldierInfoManager.Self != null && TSoldierInfoManager.Self.mObj.activeSelf)
        {
            TSoldierInfoManager.Self.mUI.UnShow();
        }
        // mObj_2 is the same object as mInfoPanelFrame2, the sell panel, so it is closed together
        // with the list.
        if (TSoldierListManager.Self.mObj_2.activeSelf)
        {
            TSoldierListManager.Self.mUI_2.UnShow();
        }
        TMainUIManger.Self.mUI.mRightBtn2.gameObject.SetActive(false);
        base.UnShow();
    }

    public void UnShowVisible()
    {
        if (TSoldierInfoManager.Self != null && TSoldierInfoManager.Self.mObj.activeSelf)
        {
            TSoldierInfoManager.Self.mUI.UnShow();
        }
        if (TSoldierListManager.Self.mObj_2.activeSelf)
        {
            TSoldierListManager.Self.mUI_2.UnShow();
        }
        TMainUIManger.Self.mUI.mRightBtn2.gameObject.SetActive(false);
        // Same closing steps as UnShow; the only difference is the true argument passed to the
        // base class.
        base.UnShow(true);
    }

    private void InitFrames()
    {
        mDragPanelFrame = Extension.FindChild(gameObject, "Frame").gameObject;
        mDragPanel = mDragPanelFrame.GetComponent<UIDraggablePanel>();
        mDragPanelFrame.transform.localPosition = new UnityEngine.Vector3(-16f, 0f, 0f);
        mDragPanelFrame.GetComponent<UIPanel>().clipRange = new UnityEngine.Vector4(0f, -50f, 600f, 600f);
        mDragPanel.dragEffect = UIDraggablePanel.DragEffect.MomentumAndSpring;
        // At quality level 0 the clip uses AlphaClip; at any other level it uses SoftClip.
        if (UnityEngine.QualitySettings.GetQualityLevel() == 0)
        {
            mDragPanelFrame.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.AlphaClip;
        }
        else
        {
            mDragPanelFrame.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.SoftClip;
        }
        mDragPanelFrame.gameObject.transform.localScale = UnityEngine.Vector3.one;
        // The built object becomes the Grid child. The steps below then remove the built object's
        // UIDraggablePanel and UIPanel and the frame's UIGrid. This leaves dragging and clipping
        // on the frame and grid layout on the child.
        mGridPanelFrame = GBuild.BuildGameObject(mDragPanelFrame);
        mGridPanelFrame.name = "Grid";
        mGridPanel = mGridPanelFrame.GetComponent<UIGrid>();
        // Cells are 120 by 120, with mSoldierElementCount (5) cells per line.
        mGridPanel.cellHeight = 120f;
        mGridPanel.cellWidth = 120f;
        mGridPanel.maxPerLine = mSoldierElementCount;
        Extension.AddChild(mDragPanelFrame, mGridPanelFrame);
        mGridPanelFrame.transform.localPosition = new UnityEngine.Vector3(-240f, 170f, 0f);
        mGridPanelFrame.transform.localScale = UnityEngine.Vector3.one;
        gameObject.GetComponent<UIPanel>().debugInfo = UIPanel.DebugInfo.None;
        mDragPanelFrame.GetComponent<UIPanel>().debugInfo = UIPanel.DebugInfo.None;
        UIDraggablePanel aGridDragPanel = mGridPanelFrame.GetComponent<UIDraggablePanel>();
        UnityEngine.Object.Destroy(aGridDragPanel);
        UIGrid aFrameGrid = mDragPanelFrame.GetComponent<UIGrid>();
        UnityEngine.Object.Destroy(aFrameGrid);
        UIPanel aGridUIPanel = mGridPanelFrame.GetComponent<UIPanel>();
        UnityEngine.Object.Destroy(aGridUIPanel);
        // UIDragPanelContents forwards drags on the grid to mDragPanel. The BoxCollider lets the
        // grid receive them; its centre and size are set in UpdateProcess.
        mGridPanelFrame.AddComponent<UIDragPanelContents>().draggablePanel = mDragPanel;
        mGridPanelFrame.AddComponent<UnityEngine.BoxCollider>();
    }

    private void InitSoldierIcon()
    {
        mSoldierIconArray = new MSoldierIcon[0];
        mItemAy = new TSaveItem[0];
    }

    private void InitButton()
    {
        mInfoPanelFrame2 = TSoldierListManager.Self.mObj_2;
        mInfoPanelFrame2UI = mInfoPanelFrame2.GetComponent<MSoldierSellUI>();
        // The sell panel's own UIPanel is removed here, and its "Frame" child is hidden below.
        UnityEngine.Object.Destroy(mInfoPanelFrame2.GetComponent<UIPanel>());
        UnityEngine.GameObject aObj = Extension.FindChild(mInfoPanelFrame2, "Frame").gameObject;
        aObj.SetActive(false);
        aObj = Extension.FindChild(mInfoPanelFrame2, "ClearBtn").gameObject;
        // The clear and OK buttons get UIButtonMessage components. Their labels come from UI text
        // ids 10019 and 10037, and each font is registered with TDynamicTextManager before its
        // text is set.
        mClearBtn = aObj.AddComponent<UIButtonMessage>();
        UnityEngine.TextMesh aWord = Extension.GetComponent<UnityEngine.TextMesh>(aObj, "Word");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(10019);
        aWord.anchor = UnityEngine.TextAnchor.MiddleCenter;
        Extension.LocalPostion(aWord.gameObject, new UnityEngine.Vector3(0f, 0f, 0f));
        aObj = Extension.FindChild(mInfoPanelFrame2, "OkBtn").gameObject;
        mComfirmBtn = aObj.AddComponent<UIButtonMessage>();
        aWord = Extension.GetComponent<UnityEngine.TextMesh>(aObj, "Word");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(10037);
        aWord.anchor = UnityEngine.TextAnchor.MiddleCenter;
        Extension.LocalPostion(aWord.gameObject, new UnityEngine.Vector3(0f, 0f, 0f));
        aObj = Extension.FindChild(mInfoPanelFrame2, "Word_Coins").gameObject;
        // The six TextMesh fields form three label and value pairs: coins, own and select.
        mInfoPanelLabel_1_1 = aObj.GetComponent<UnityEngine.TextMesh>();
        TDynamicTextManager.Self.AddFont(mInfoPanelLabel_1_1);
        aObj = Extension.FindChild(mInfoPanelFrame2, "Word_Coins_Num").gameObject;
        mInfoPanelLabel_1_2 = aObj.GetComponent<UnityEngine.TextMesh>();
        TDynamicTextManager.Self.AddFont(mInfoPanelLabel_1_2);
        aObj = Extension.FindChild(mInfoPanelFrame2, "Word_Own").gameObject;
        mInfoPanelLabel_2_1 = aObj.GetComponent<UnityEngine.TextMesh>();
        TDynamicTextManager.Self.AddFont(mInfoPanelLabel_2_1);
        aObj = Extension.FindChild(mInfoPanelFrame2, "Word_Own_Num").gameObject;
        mInfoPanelLabel_2_2 = aObj.GetComponent<UnityEngine.TextMesh>();
        TDynamicTextManager.Self.AddFont(mInfoPanelLabel_2_2);
        aObj = Extension.FindChild(mInfoPanelFrame2, "Word_Select").gameObject;
        mInfoPanelLabel_3_1 = aObj.GetComponent<UnityEngine.TextMesh>();
        TDynamicTextManager.Self.AddFont(mInfoPanelLabel_3_1);
        aObj = Extension.FindChild(mInfoPanelFrame2, "Word_Select_Num").gameObject;
        mInfoPanelLabel_3_2 = aObj.GetComponent<UnityEngine.TextMesh>();
        TDynamicTextManager.Self.AddFont(mInfoPanelLabel_3_2);
        mInfoPanelFrame = Extension.FindChild(gameObject, "InfoFrame").gameObject;
        mInfoPanelFrame.transform.localPosition = new UnityEngine.Vector3(297.6399f, -316.4079f, -150f);
        mInfoPanelFrame.transform.localScale = new UnityEngine.Vector3(200f, 50f, 1f);
        // Word_Info_1 and Word_Info_2 become the soldier count and maximum labels and are placed
        // inside the info frame.
        aObj = Extension.FindChild(gameObject, "Word_Info_1").gameObject;
        mSoldierCountLabel = aObj.GetComponent<UILabel>();
        aObj.transform.localPosition = new UnityEngine.Vector3(117.6398f, -319.408f, -150f);
        aObj.transform.localScale = new UnityEngine.Vector3(35f, 35f, 1f);
        aObj = Extension.FindChild(gameObject, "Word_Info_2").gameObject;
        mSoldierCountMaxLabel = aObj.GetComponent<UILabel>();
        aObj.transform.localPosition = new UnityEngine.Vector3(277.6398f, -319.408f, -150f);
        aObj.transform.localScale = new UnityEngine.Vector3(35f, 35f, 1f);
        mInfoPanelFrame2.transform.localScale = UnityEngine.Vector3.one;
    }

    private System.Collections.IEnumerator UpdateSoldierIcon()
    {
        // Scratch parent that SetMonterPic builds each soldier picture into. Only its
        // "SoldierFrame_1" child is kept as the icon, and the scratch object itself is destroyed
        // at the end.
        UnityEngine.GameObject aTemp = new UnityEngine.GameObject("Temp");
        // The arrays only grow. The loop below reads GManData.mPlayer.ItemAy up to
        // mSoldierIconArray.Length.
        if (mSoldierIconArray.Length < GManData.mPlayer.ItemAy.Length)
        {
            System.Array.Resize<MSoldierIcon>(ref mSoldierIconArray, GManData.mPlayer.ItemAy.Length);
            System.Array.Resize<TSaveItem>(ref mItemAy, GManData.mPlayer.ItemAy.Length);
        }
        for (int i = 0; i < mSoldierIconArray.Length; i++)
        {
            if (IsIdentical(GManData.mPlayer.ItemAy[i], mItemAy[i]))
            {
                continue;
            }
            // The snapshot is updated before the icon is built, so the next rebuild skips this
            // slot.
            mItemAy[i] = GManData.mPlayer.ItemAy[i];
            if (GManData.mPlayer.ItemAy[i].ID == 0)
            {
                if (mSoldierIconArray[i] != null)
                {
                    // Destroy takes effect only at the end of the frame. Moving the icon under the
                    // drag frame first takes it out of the grid's children straight away.
                    mSoldierIconArray[i].transform.parent = mDragPanelFrame.transform;
                    UnityEngine.Object.Destroy(mSoldierIconArray[i].gameObject);
                    mSoldierIconArray[i] = null;
                }
            }
            else
            {
                if (mSoldierIconArray[i] != null)
                {
                    UnityEngine.Object.Destroy(mSoldierIconArray[i].gameObject);
                }
                TSaveItem aItem = GManData.mPlayer.ItemAy[i];
                if (aItem.EquipAy == null)
                {
                    // A missing EquipAy is replaced with three zeros so that index 0 can be read
                    // below.
                    aItem.EquipAy = new ushort[3];
                }
                // Equipment references are 1-based indexes into EItemAy, with 0 meaning nothing
                // equipped. Each branch passes EItemAy[n - 1].ID or 0 for each slot. Example:
                // Equip2 = 3 passes EItemAy[2].ID as the second equipment id. The last argument is
                // HpBonus + AtkBonus + RhpBonus.
                if (aItem.EquipAy[0] <= 0 && aItem.Equip2 <= 0)
                {
                    yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(aTemp, (int)aItem.ID, true, true, aItem.Lv, (ushort)0, (ushort)0, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));
                }
                else if (aItem.EquipAy[0] <= 0 && aItem.Equip2 > 0)
                {
                    yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(aTemp, (int)aItem.ID, true, true, aItem.Lv, (ushort)0, GManData.mPlayer.EItemAy[aItem.Equip2 - 1].ID, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));
                }
                else if (aItem.EquipAy[0] > 0 && aItem.Equip2 <= 0)
                {
                    yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(aTemp, (int)aItem.ID, true, true, aItem.Lv, GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1].ID, (ushort)0, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));
                }
                else
                {
                    yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(aTemp, (int)aItem.ID, true, true, aItem.Lv, GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1].ID, GManData.mPlayer.EItemAy[aItem.Equip2 - 1].ID, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2, aItem.HpBonus + aItem.AtkBonus + aItem.RhpBonus));
                }
                UnityEngine.Transform aTrans = Extension.FindChild(aTemp, "SoldierFrame_1");
                if (aTrans == null)
                {
                    // A picture without SoldierFrame_1 ends the whole rebuild here. The remaining
                    // slots, the empty and extend icons, the destruction of aTemp and the clearing
                    // of mItemDataChanged are all skipped.
                    yield break;
                }
                UnityEngine.GameObject aTempSoldier = aTrans.gameObject;
                MSoldierIcon aSoldierIcon = aTempSoldier.AddComponent<MSoldierIcon>();
                mSoldierIconArray[i] = aSoldierIcon;
                aTempSoldier.AddComponent<UIButtonMessage>();
                aTempSoldier.AddComponent<UIDragPanelContents>().draggablePanel = mDragPanel;
                aSoldierIcon.Initialize();
                // SetParent moves the frame out of aTemp into the grid. This keeps it alive when
                // aTemp is destroyed.
                aSoldierIcon.SetParent(mGridPanelFrame);
                // Clicks send OnIconClick to this object. mIndex ties the icon back to its slot in
                // ItemAy.
                aSoldierIcon.mBtnMsg.target = gameObject;
                aSoldierIcon.mBtnMsg.functionName = "OnIconClick";
                aSoldierIcon.mBtnMsg.trigger = UIButtonMessage.Trigger.OnClick;
                aSoldierIcon.mIndex = i;
                // The three serial values are copied from the item's NumStack, No2 and No3.
                aSoldierIcon.mSerial = GManData.mPlayer.ItemAy[i].NumStack;
                aSoldierIcon.mSerial2 = GManData.mPlayer.ItemAy[i].No2;
                aSoldierIcon.mSerial3 = GManData.mPlayer.ItemAy[i].No3;
            }
        }
        // Built only on the first rebuild. The "RemoveBtn" template is adjusted, labelled with
        // text 10244 and stripped of its UIButtonOffset, then copied. The template is hidden and
        // kept in mEmptyIconOrig.
        if (mSoldierIconEmpty == null)
        {
            UnityEngine.GameObject aObj = Extension.FindChild(gameObject, "RemoveBtn").gameObject;
            Extension.FindChild(aObj, "Background").localPosition = new UnityEngine.Vector3(-10f, 10f, 0f);
            Extension.FindChild(aObj, "Word").localPosition = new UnityEngine.Vector3(-9f, 5f, -82f);
            UnityEngine.TextMesh aTM = Extension.FindChild(aObj, "Word").GetComponent<UnityEngine.TextMesh>();
            TDynamicTextManager.Self.AddFont(aTM);
            aTM.text = TUITextManager.Self.GetUIText(10244);
            UnityEngine.Object.Destroy(aObj.GetComponent<UIButtonOffset>());
            UnityEngine.GameObject aObj2 = GBuild.BuildGameObject(aObj);
            Extension.AddChild(mDragPanelFrame, aObj2);
            mSoldierIconEmpty = aObj2.AddComponent<MSoldierIcon>();
            Extension.AddComponent<UIButtonMessage>(mSoldierIconEmpty);
            Extension.AddComponent<UIDragPanelContents>(mSoldierIconEmpty).draggablePanel = mDragPanel;
            mSoldierIconEmpty.Initialize();
            // The empty icon starts hidden and outside the grid. OnEmptyIconClick is its default
            // handler until SwitchEmpty(true, ...) replaces it.
            SwitchEmpty(false, string.Empty);
            mSoldierIconEmpty.mBtnMsg.target = gameObject;
            mSoldierIconEmpty.mBtnMsg.functionName = "OnEmptyIconClick";
            mSoldierIconEmpty.mBtnMsg.trigger = UIButtonMessage.Trigger.OnClick;
            aObj.SetActive(false);
            mEmptyIconOrig = aObj;
        }
        // Same construction as the empty icon, from "AddBtn" with text 10240. Its click handler is
        // OnExtendIconClick.
        if (mSoldierIconExtend == null)
        {
            UnityEngine.GameObject aObj = Extension.FindChild(gameObject, "AddBtn").gameObject;
            Extension.FindChild(aObj, "Background").localPosition = new UnityEngine.Vector3(-10f, 10f, 0f);
            Extension.FindChild(aObj, "Word").localPosition = new UnityEngine.Vector3(-9f, 5f, -82f);
            UnityEngine.TextMesh aTM = Extension.FindChild(aObj, "Word").GetComponent<UnityEngine.TextMesh>();
            TDynamicTextManager.Self.AddFont(aTM);
            aTM.text = TUITextManager.Self.GetUIText(10240);
            UnityEngine.Object.Destroy(aObj.GetComponent<UIButtonOffset>());
            UnityEngine.GameObject aObj2 = GBuild.BuildGameObject(aObj);
            Extension.AddChild(mDragPanelFrame, aObj2);
            mSoldierIconExtend = aObj2.AddComponent<MSoldierIcon>();
            Extension.AddComponent<UIButtonMessage>(mSoldierIconExtend);
            Extension.AddComponent<UIDragPanelContents>(mSoldierIconExtend).draggablePanel = mDragPanel;
            mSoldierIconExtend.Initialize();
            SwitchExtend(false);
            mSoldierIconExtend.mBtnMsg.target = gameObject;
            mSoldierIconExtend.mBtnMsg.functionName = "OnExtendIconClick";
            mSoldierIconExtend.mBtnMsg.trigger = UIButtonMessage.Trigger.OnClick;
            aObj.SetActive(false);
            mExtendIconOrig = aObj;
        }
        UnityEngine.Object.Destroy(aTemp);
        // Clearing the flag lets the next Show skip the rebuild.
        GManData.mItemDataChanged = false;
    }

    public void SwitchEmpty(bool iSwitch, string iFuntionName)
    {
        // Parenting decides whether the icon is a grid cell, which also counts toward the row
        // count in UpdateProcess. The icon must already exist, which means UpdateSoldierIcon has
        // run at least once.
        if (iSwitch)
        {
            mSoldierIconEmpty.SetParent(mGridPanelFrame);
            mSoldierIconEmpty.gameObject.SetActive(true);
            mSoldierIconEmpty.mBtnMsg.trigger = UIButtonMessage.Trigger.OnClick;
            mSoldierIconEmpty.mBtnMsg.target = gameObject;
            // When switched on, clicks go to the handler named by iFuntionName on this object.
            mSoldierIconEmpty.mBtnMsg.functionName = iFuntionName;
        }
        else
        {
            mSoldierIconEmpty.SetParent(mDragPanelFrame);
            mSoldierIconEmpty.gameObject.SetActive(false);
        }
    }

    public void SwitchExtend(bool iSwitch)
    {
        // Works like SwitchEmpty, but the handler stays OnExtendIconClick.
        if (iSwitch)
        {
            mSoldierIconExtend.SetParent(mGridPanelFrame);
            mSoldierIconExtend.gameObject.SetActive(true);
        }
        else
        {
            mSoldierIconExtend.SetParent(mDragPanelFrame);
            mSoldierIconExtend.gameObject.SetActive(false);
        }
    }
}
