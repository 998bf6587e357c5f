/*
 * Drives a bulk-sell filter panel of 13 checkboxes: indexes 0–4 filter by star, 5–9 by monster
 * group, 11–12 by the saved item's FWP field, and 10 controls whether states persist to
 * LargeSellCheck.xml. Init wires the children, labels and click handlers and then loads saved
 * states, so it must run before any handler. On OK, SelectShowIcon hides every soldier-list icon,
 * marks those passing the filter in mSelectedList, and the view returns to the soldier list.
 * ShowUI and ChangeSellShowUI both make this the current UI with a back button leading to the
 * soldier menu.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class TLargeSell : MBaseUI
{
    UICheckbox[] mCheckbox;
    GameObject[] mCheck;
    /// <summary>
    /// Persisted state, index i matching checkbox i; only OnCheckClick updates it, and LoadSetting
    /// replaces the whole array.
    /// </summary>
    sSaveCheck[] mSaveCheck;
    TextMesh[] mCheckText;
    /// <summary>
    /// Index 0 is the OK label, 1 the Reset label.
    /// </summary>
    TextMesh[] mBtnText;

    public void Init()
    {
        // Index i pairs with the child named Checkbox_(i+1), so all five arrays stay parallel.
        mCheckbox = new UICheckbox[13];
        mCheck = new GameObject[13];
        mSaveCheck = new sSaveCheck[13];
        mCheckText = new TextMesh[13];
        mBtnText = new TextMesh[2];

        for (int i = 0; i < 13; i++)
        {
            mCheckbox[i] = this.FindChild("Checkbox_" + (i + 1)).GetComponent<UICheckbox>();
            // The MItem index lets the single shared OnCheckClick handler tell which box was
            // clicked.
            mCheckbox[i].AddComponent<MItem>();
            mCheckbox[i].GetComponent<MItem>().mIdx = i;

            GameObject aGo = this.FindChild("Checkbox_" + (i + 1)).gameObject;
            BoxCollider aBox = aGo.GetComponent<BoxCollider>();
            // Starts from the prefab's checked state; LoadSetting at the end of Init may overwrite
            // it.
            mSaveCheck[i].mCheck = aGo.GetComponent<UICheckbox>().isChecked;
            UIEventListener aListen = aBox.gameObject.AddComponent<UIEventListener>();
            aListen.onClick = OnCheckClick;

            mCheck[i] = mCheckbox[i].FindChild("Checkmark").gameObject;
            mCheckText[i] = this.FindChild("Checkbox_" + (i + 1) + "/Word").GetComponent<TextMesh>();
        }

        GameObject aObj = this.FindChild("OkBtn").gameObject;
        BoxCollider aCol = aObj.GetComponent<BoxCollider>();
        UIEventListener aList = aCol.gameObject.AddComponent<UIEventListener>();
        aList.onClick = OnOkClick;
        aObj.GetComponent<UIButtonOffset>().enabled = false;
        mBtnText[0] = this.FindChild("OkBtn/Word").GetComponent<TextMesh>();

        aObj = this.FindChild("ResetBtn").gameObject;
        aCol = aObj.GetComponent<BoxCollider>();
        aList = aCol.gameObject.AddComponent<UIEventListener>();
        aList.onClick = OnResetClick;
        mBtnText[1] = this.FindChild("ResetBtn/Word").GetComponent<TextMesh>();

        // Text ids do not follow box order (index 8 uses 55, index 10 uses 52), so each label is
        // set on its own line.
        mCheckText[0].text = TUITextManager.Self.GetUIText(42);
        TDynamicTextManager.Self.AddFont(mCheckText[0]);

        mCheckText[1].text = TUITextManager.Self.GetUIText(43);
        TDynamicTextManager.Self.AddFont(mCheckText[1]);

        mCheckText[2].text = TUITextManager.Self.GetUIText(44);
        TDynamicTextManager.Self.AddFont(mCheckText[2]);

        mCheckText[3].text = TUITextManager.Self.GetUIText(45);
        TDynamicTextManager.Self.AddFont(mCheckText[3]);

        mCheckText[4].text = TUITextManager.Self.GetUIText(46);
        TDynamicTextManager.Self.AddFont(mCheckText[4]);

        mCheckText[5].text = TUITextManager.Self.GetUIText(47);
        TDynamicTextManager.Self.AddFont(mCheckText[5]);

        mCheckText[6].text = TUITextManager.Self.GetUIText(48);
        TDynamicTextManager.Self.AddFont(mCheckText[6]);

        mCheckText[7].text = TUITextManager.Self.GetUIText(49);
        TDynamicTextManager.Self.AddFont(mCheckText[7]);

        mCheckText[8].text = TUITextManager.Self.GetUIText(55);
        TDynamicTextManager.Self.AddFont(mCheckText[8]);

        mCheckText[9].text = TUITextManager.Self.GetUIText(56);
        TDynamicTextManager.Self.AddFont(mCheckText[9]);

        mCheckText[10].text = TUITextManager.Self.GetUIText(52);
        TDynamicTextManager.Self.AddFont(mCheckText[10]);

        mCheckText[11].text = TUITextManager.Self.GetUIText(50);
        TDynamicTextManager.Self.AddFont(mCheckText[11]);

        mCheckText[12].text = TUITextManager.Self.GetUIText(51);
        TDynamicTextManager.Self.AddFont(mCheckText[12]);

        mBtnText[0].text = TUITextManager.Self.GetUIText(53);
        TDynamicTextManager.Self.AddFont(mBtnText[0]);

        mBtnText[1].text = TUITextManager.Self.GetUIText(54);
        TDynamicTextManager.Self.AddFont(mBtnText[1]);

        TextMesh aTitle = this.FindChild("Word_Title").GetComponent<TextMesh>();
        aTitle.text = TUITextManager.Self.GetUIText(61);
        TDynamicTextManager.Self.AddFont(aTitle);

        TextMesh aWord = this.FindChild("Word_1").GetComponent<TextMesh>();
        aWord.text = TUITextManager.Self.GetUIText(62);
        TDynamicTextManager.Self.AddFont(aWord);

        aWord = this.FindChild("Word_2").GetComponent<TextMesh>();
        aWord.text = TUITextManager.Self.GetUIText(63);
        TDynamicTextManager.Self.AddFont(aWord);

        aWord = this.FindChild("Word_3").GetComponent<TextMesh>();
        aWord.text = TUITextManager.Self.GetUIText(64);
        TDynamicTextManager.Self.AddFont(aWord);

        // Runs last so loaded states override the prefab defaults captured above.
        LoadSetting();
    }

    public void Free() 
    {
        GameObject.Destroy(gameObject);
    }
  
    public virtual void OnCheckClick(GameObject iGo)
    {
        // mIdx was set in Init, so the index matches the arrays.
        int aIdx = iGo.GetComponent<MItem>().mIdx;
        // Every click updates the in-memory state, but it reaches the file only while checkbox 10
        // is ticked; unticking checkbox 10 writes every box unticked, so later loads start clear.
        mSaveCheck[aIdx].mCheck = mCheckbox[aIdx].isChecked;

        if (mCheckbox[10].isChecked == true)
        {
            SaveSetting();
        }
        else if (aIdx == 10)
        {
            XmlSaveLoad<sSaveCheck[]>.SaveXML("LargeSellCheck.xml", new sSaveCheck[13]);
        }
    }

    // 确认键
    public virtual void OnOkClick(GameObject iGo)
    {
        // Selection must be computed before the soldier list is activated and this panel hidden.
        SelectShowIcon();
        TSoldierListManager.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mUI.gameObject, "LargeSellToSoldierListForSell");
    }

    /// <summary>
    /// Only darkened icons are reset, and both their darken and use states are turned off.
    /// </summary>
    void ClearIconSelectMask(int iIndex)
    {
        MSoldierIcon aIcon = TSoldierListManager.Self.mUI.mSoldierIconArray[iIndex];
        if (aIcon.mDarken == true)
        {
            aIcon.SwitchDarken(false);
            aIcon.SwitchUseIcon(false);
        }
    }

    /// <summary>
    /// Works out which filter groups have any box ticked, then tests each icon against them.
    /// Checkbox 10 belongs to no group. The single | evaluates every operand but gives the same
    /// result as ||.
    /// </summary>
    void SelectShowIcon()
    {
        // 设置用于大量出售的卡牌的颜色
        TSoldierListManager.Self.mUI.UpdatePanel2Info_LargeSellSoldier();

        TSoldierListManager.Self.mUI.mSelectedList.Clear();
        bool[] aGroupCheck = new bool[3];   // 每个选项组
        bool[] aCheck = new bool[3];    // 每个选项组里的选项有无一个被选中
        
        // 每个选项组里的选项有无一个被选中
        if (mCheckbox[0].isChecked == true | mCheckbox[1].isChecked == true |
            mCheckbox[2].isChecked == true | mCheckbox[3].isChecked == true | 
            mCheckbox[4].isChecked == true)
        {
            aGroupCheck[0] = true;
        }
        if (mCheckbox[5].isChecked == true | mCheckbox[6].isChecked == true |
            mCheckbox[7].isChecked == true | mCheckbox[8].isChecked == true | 
            mCheckbox[9].isChecked == true)
        {
            aGroupCheck[1] = true;
        }
        if (mCheckbox[11].isChecked == true | mCheckbox[12].isChecked == true)
        {
            aGroupCheck[2] = true;
        }

        // 屏蔽出出售卡牌图标
        for (int i = 0; i < TSoldierListManager.Self.mUI.mSoldierIconArray.Length; i++)
        {
            // Empty icon slots are skipped untouched.
            if (TSoldierListManager.Self.mUI.mSoldierIconArray[i] == null)
            {
                continue;
            }

            TSoldierListManager.Self.mUI.mSoldierIconArray[i].mNeedShow = false;

            // Every icon is hidden first, so with no group ticked nothing is shown or selected.
            if (aGroupCheck[0] == false && aGroupCheck[1] == false && aGroupCheck[2] == false)
            {
                continue;
            }

            // The mask is cleared before the exclusion tests, so used, locked or card-background
            // icons also lose darkening.
            ClearIconSelectMask(i);
            if (TSoldierListManager.Self.mUI.mSoldierIconArray[i].mUsed == true)
            {
                continue;
            }
            if (TSoldierListManager.Self.mUI.mSoldierIconArray[i].mLocked == true)
            {
                continue;
            }
            if (TSoldierListManager.Self.mUI.mSoldierIconArray[i].mCardBg.activeSelf == true)
            {
                continue;
            }

            // Reset per icon, since CheckSelectShowIcon only ever sets flags to true.
            aCheck[0] = false;
            aCheck[1] = false;
            aCheck[2] = false;

            CheckSelectShowIcon(i, ref aCheck);
            SetSelectShowIcon(i, aGroupCheck, aCheck);
        }
    }

    /// <summary>
    /// For one icon, sets each group flag when any ticked box in that group matches the item, so
    /// boxes within a group combine as OR. Star box k (0–4) matches STAR k+1. Type boxes match GRP
    /// 5 (box 5), 7 (box 6), 6 (box 8), 8 (box 9), and box 7 matches any GRP other than 5, 6 or 7,
    /// so a GRP 8 item passes through box 7 or box 9. Box 11 matches FWP 0 and box 12 any other
    /// FWP, so ticking both passes every item.
    /// </summary>
    public void CheckSelectShowIcon(int iIndex, ref bool[] iCheck)
    {
        // 判断星级
        TSaveItem aSave = GManData.mPlayer.ItemAy[TSoldierListManager.Self.mUI.mSoldierIconArray[iIndex].mIndex];
        // Star, type and the weapon field all come from the item at the icon's mIndex.
        TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData(GManData.mPlayer.ItemAy[TSoldierListManager.Self.mUI.mSoldierIconArray[iIndex].mIndex].ID);
        if (iCheck[0] == false && mCheckbox[0].isChecked == true && aData.STAR == 1)
        {
            iCheck[0] = true;
        }
        if (iCheck[0] == false && mCheckbox[1].isChecked == true && aData.STAR == 2)
        {
            iCheck[0] = true;
        }
        if (iCheck[0] == false && mCheckbox[2].isChecked == true && aData.STAR == 3)
        {
            iCheck[0] = true;
        }
        if (iCheck[0] == false && mCheckbox[3].isChecked == true && aData.STAR == 4)
        {
            iCheck[0] = true;
        }
        if (iCheck[0] == false && mCheckbox[4].isChecked == true && aData.STAR == 5)
        {
            iCheck[0] = true;
        }

        // 判断类型
        if (iCheck[1] == false && mCheckbox[5].isChecked == true && aData.GRP == 5)
        {
            iCheck[1] = true;
        }
        if (iCheck[1] == false && mCheckbox[6].isChecked == true && aData.GRP == 7)
        {
            iCheck[1] = true;
        }
        if (iCheck[1] == false && mCheckbox[7].isChecked == true && aData.GRP != 5 &&
            aData.GRP != 6 && aData.GRP != 7)
        {
            iCheck[1] = true;
        }
        if (iCheck[1] == false && mCheckbox[8].isChecked == true && aData.GRP == 6)
        {
            iCheck[1] = true;
        }
        if (iCheck[1] == false && mCheckbox[9].isChecked == true && aData.GRP == 8)
        {
            iCheck[1] = true;
        }

        // 判断其它特性
        if (iCheck[2] == false && mCheckbox[11].isChecked == true && aSave.FWP == 0)
        {
            iCheck[2] = true;
        }
        if (iCheck[2] == false && mCheckbox[12].isChecked == true && aSave.FWP != 0)
        {
            iCheck[2] = true;
        }
    }

    /// <summary>
    /// Selects the icon only if it matched in every group that has a ticked box; groups with
    /// nothing ticked impose no condition. Example: box 2 and box 11 ticked, no type box: the
    /// star-and-FWP branch applies, so a STAR 3 item with FWP 0 is selected but one with FWP 4 is
    /// not. The icon-array index, not the item index, goes into mSelectedList. SelectShowIcon never
    /// calls this when no group is ticked.
    /// </summary>
    public void SetSelectShowIcon(int iIndex, bool[] iGroupCheck, bool[] iCheck)
    {
        // 星级、类型特性都有选择（这三条同样）
        if (iGroupCheck[0] == true && iGroupCheck[1] == true && iGroupCheck[2] == true)
        {
            if (iCheck[0] == true && iCheck[1] == true && iCheck[2] == true)
            {
                TSoldierListManager.Self.mUI.mSoldierIconArray[iIndex].mNeedShow = true;
                TSoldierListManager.Self.mUI.mSelectedList.Add(iIndex);
            }
        }
        // 星级、类型都有选择（这两条同样）
        else if (iGroupCheck[0] == true && iGroupCheck[1] == true)
        {
            if (iCheck[0] == true && iCheck[1] == true)
            {
                TSoldierListManager.Self.mUI.mSoldierIconArray[iIndex].mNeedShow = true;
                TSoldierListManager.Self.mUI.mSelectedList.Add(iIndex);
            }
        }
        // 类型、特性都有选择（这两条同样）
        else if (iGroupCheck[1] == true && iGroupCheck[2] == true)
        {
            if (iCheck[1] == true && iCheck[2] == true)
            {
                TSoldierListManager.Self.mUI.mSoldierIconArray[iIndex].mNeedShow = true;
                TSoldierListManager.Self.mUI.mSelectedList.Add(iIndex);
            }
        }
        // 特性、星级都有选择（这两条同样）
        else if (iGroupCheck[2] == true && iGroupCheck[0] == true)
        {
            if (iCheck[2] == true && iCheck[0] == true)
            {
                TSoldierListManager.Self.mUI.mSoldierIconArray[iIndex].mNeedShow = true;
                TSoldierListManager.Self.mUI.mSelectedList.Add(iIndex);
            }
        }
        // 星级有选择
        else if (iGroupCheck[0] == true)
        {
            if (iCheck[0] == true)
            {
                TSoldierListManager.Self.mUI.mSoldierIconArray[iIndex].mNeedShow = true;
                TSoldierListManager.Self.mUI.mSelectedList.Add(iIndex);
            }
        }
        // 类型有选择
        else if (iGroupCheck[1] == true)
        {
            if (iCheck[1] == true)
            {
                TSoldierListManager.Self.mUI.mSoldierIconArray[iIndex].mNeedShow = true;
                TSoldierListManager.Self.mUI.mSelectedList.Add(iIndex);
            }
        }
        // 特性有选择
        else if (iGroupCheck[2] == true)
        {
            if (iCheck[2] == true)
            {
                TSoldierListManager.Self.mUI.mSoldierIconArray[iIndex].mNeedShow = true;
                TSoldierListManager.Self.mUI.mSelectedList.Add(iIndex);
            }
        }
    }

    // 重置
    public virtual void OnResetClick(GameObject iGo)
    {
        // Only the checkboxes change; mSaveCheck and the file keep their old states until the next
        // click.
        for (int i = 0; i < 13; i++)
        {
            mCheckbox[i].isChecked = false;
        }
    }

    // 存储数据
    public void SaveSetting()
    {
        // Writes mSaveCheck, not the live checkbox states, so after a Reset the saved values can
        // differ from what is shown.
        XmlSaveLoad<sSaveCheck[]>.SaveXML("LargeSellCheck.xml", mSaveCheck);
    }

    // 读取数据
    public void LoadSetting()
    {
        // A non-null result must hold at least 13 entries, since indexes 0–12 are read below.
        sSaveCheck[] aLoad = XmlSaveLoad<sSaveCheck[]>.LoadXml("LargeSellCheck.xml");

        if (aLoad == null)
        {
            // With nothing loaded, all boxes are cleared but mSaveCheck keeps the prefab states
            // captured in Init.
            for (int i = 0; i < 13; i++)
            {
                mCheckbox[i].isChecked = false;
            }
            return;
        }

        mSaveCheck = aLoad;
        for (int i = 0; i < 13; i++)
        {
            mCheckbox[i].isChecked = mSaveCheck[i].mCheck;
        }
    }

    public void SoldierMenuToLargeSell()
    {
        Show();
    }

    public override void Show()
    {
        // Runs on MGameSys so it does not depend on this panel's own object being active.
        MGameSys.Self.StartCoroutine(ShowUI());
    }

    public IEnumerator ShowUI()
    {
        // The current UI is set before base.Show.
        TMainUIManger.Self.mUI.mNowUI = this;
        base.Show();

        // Registers the back button with the key LargeSellToSoldierMenu, matching the method name
        // below.
        TMainUIManger.Self.BackBtn("LargeSellToSoldierMenu", gameObject, TUITextManager.Self.GetUIText(39));

        yield break;
    }

    public void LargeSellToSoldierMenu()
    {
        // The soldier menu is activated before this panel is hidden and the return is recorded.
        TSoldierMenuManager.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TSoldierMenuManager.Self.mUI.gameObject, "LargeSellToSoldierMenu");
    }

    public void SoldierListToLargeSell()
    {
        MGameSys.Self.StartCoroutine(ChangeSellShowUI());
    }

    /// <summary>
    /// Same steps as ShowUI, so entering from the soldier list still gives a back button to the
    /// soldier menu.
    /// </summary>
    public IEnumerator ChangeSellShowUI()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        base.Show();

        TMainUIManger.Self.BackBtn("LargeSellToSoldierMenu", gameObject, TUITextManager.Self.GetUIText(39));

        yield break;
    }
}
