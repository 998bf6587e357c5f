/*
 * A popup panel that shows a soldier's awakening progress and three awake-skill slots, and decides
 * whether the player may go on to the soul-mix screen. Init must run once first: it wires the
 * three buttons, caches the text meshes and sprites, and reads two color pairs from the prefab.
 * SetSoldierInfo then fills the panel for one saved soldier, calling Clear and then SetOneSkill
 * for each slot. The first slot's threshold sets mCanAwake, which OnOkClick reads to either show a
 * message or hand mItem and mIndex to the soul-mix UI. Cancel only hides the panel and the black
 * backdrop.
 */
using UnityEngine;
using System.Collections;

public class OpenSoldierSoul : MBaseUI {

    /// <summary>
    /// Created at runtime in Init; the portrait coroutine started in SetSoldierInfo draws the
    /// soldier under it.
    /// </summary>
    private GameObject mSoldierPic; 
    private TextMesh mTitleStr;
    private TextMesh mNameStr;
    private TextMesh mNowNumStr;
    private TextMesh mMaxNumStr;
    private TextMesh mSkillHintStr_1;
    private TextMesh mSkillHintStr_2;
    private TextMesh mSkillHintStr_3;
    private TextMesh mOkBtnStr;
    private TextMesh mCancelBtnStr;
    private TextMesh mHintBtnStr;
    private UISprite mSkillPic_1;
    private UISprite mSkillPic_2;
    private UISprite mSkillPic_3;
    private UISlicedSprite mHintPic_1;
    private UISlicedSprite mHintPic_2;
    private UISlicedSprite mHintPic_3;
    /// <summary>
    /// The mask colors come from slot 1 and the use colors from slot 2 as tinted in the prefab, so
    /// the prefab's initial tints define both visual states.
    /// </summary>
    private Color mPicMaskColor;
    private Color mPicUseColor;
    private Color mHintMaskColor;
    private Color mHintUseColor;

    /// <summary>
    /// Stored by SetSoldierInfo and passed unchanged to the soul-mix screen when OK succeeds.
    /// </summary>
    public TSaveItem mItem;
    public int mIndex;
    /// <summary>
    /// Written only by SetSoldierInfo (false when there is no awake data) and by SetOneSkill for
    /// slot index 4; read by OnOkClick.
    /// </summary>
    private bool mCanAwake;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}


    public void Free() {
        Destroy(gameObject);

    }

    /// <summary>
    /// Each button gets a new UIEventListener on its collider's object, and its UIButtonOffset is
    /// turned off.
    /// </summary>
    public void Init() {
        GameObject aObj = FindChild("OpenBtn").gameObject;

        BoxCollider aBox = aObj.GetComponent<BoxCollider>();
        UIEventListener aListener = aBox.gameObject.AddComponent<UIEventListener>();
        aListener.onClick = OnOkClick;
        aObj.GetComponent<UIButtonOffset>().enabled = false;

        aObj = FindChild("CancelBtn").gameObject;
        aBox = aObj.GetComponent<BoxCollider>();
        aListener = aBox.gameObject.AddComponent<UIEventListener>();
        aListener.onClick = OnCancelClick; 
        aObj.GetComponent<UIButtonOffset>().enabled = false;

        aObj = FindChild("InfoBtn").gameObject;
        aBox = aObj.GetComponent<BoxCollider>();
        aListener = aBox.gameObject.AddComponent<UIEventListener>();
        aListener.onClick = OnHintClick;
        aObj.GetComponent<UIButtonOffset>().enabled = false;

        mTitleStr = FindChild("Frame/Word_Title").GetComponent<TextMesh>();
        mNameStr = FindChild("Frame/Word_Name").GetComponent<TextMesh>();
        mNowNumStr = FindChild("Frame/Word_1").GetComponent<TextMesh>();
        mMaxNumStr = FindChild("Frame/Word_2").GetComponent<TextMesh>();
        mSkillHintStr_1 = FindChild("Frame_1/Word").GetComponent<TextMesh>();
        mSkillHintStr_2 = FindChild("Frame_2/Word").GetComponent<TextMesh>();
        mSkillHintStr_3 = FindChild("Frame_3/Word").GetComponent<TextMesh>();
        mOkBtnStr = FindChild("OpenBtn/Word").GetComponent<TextMesh>();
        mCancelBtnStr = FindChild("CancelBtn/Word").GetComponent<TextMesh>();
        mHintBtnStr = FindChild("InfoBtn/Word").GetComponent<TextMesh>();

        // The skill hints are left aligned at size 5 to hold the description text, which is
        // wrapped at 36 characters.
        mSkillHintStr_1.alignment = TextAlignment.Left;
        mSkillHintStr_2.alignment = TextAlignment.Left;
        mSkillHintStr_3.alignment = TextAlignment.Left;
        mSkillHintStr_1.characterSize = 5f;
        mSkillHintStr_2.characterSize = 5f;
        mSkillHintStr_3.characterSize = 5f;
        TDynamicTextManager.Self.AddFont(mTitleStr);
        TDynamicTextManager.Self.AddFont(mNameStr);
        TDynamicTextManager.Self.AddFont(mNowNumStr);
        TDynamicTextManager.Self.AddFont(mMaxNumStr);
        TDynamicTextManager.Self.AddFont(mSkillHintStr_1);
        TDynamicTextManager.Self.AddFont(mSkillHintStr_2);
        TDynamicTextManager.Self.AddFont(mSkillHintStr_3);
        TDynamicTextManager.Self.AddFont(mOkBtnStr);
        TDynamicTextManager.Self.AddFont(mCancelBtnStr);
        TDynamicTextManager.Self.AddFont(mHintBtnStr);

        // The title and the OK button share UI text 65; only the title is wrapped in a black color
        // tag.
        mTitleStr.text = TUITextManager.Self.GetUIText(65).ToHtmlColor("#000000");
        mOkBtnStr.text = TUITextManager.Self.GetUIText(65);
        mCancelBtnStr.text = TUITextManager.Self.GetUIText(10031);
        mHintBtnStr.text = TUITextManager.Self.GetUIText(67);

        // The portrait container sits left of the panel centre at (-150, 20) in local space.
        mSoldierPic = new GameObject("SoldierPic");
        AddChild(mSoldierPic);
        mSoldierPic.LocalScale(Vector3.one);
        mSoldierPic.LocalPostion(new Vector3(-150, 20, 0));

        mSkillPic_1 = FindChild("Frame_1/Pic").GetComponent<UISprite>();
        mSkillPic_2 = FindChild("Frame_2/Pic").GetComponent<UISprite>();
        mSkillPic_3 = FindChild("Frame_3/Pic").GetComponent<UISprite>();
        mHintPic_1 = FindChild("Frame_1/Frame").GetComponent<UISlicedSprite>();
        mHintPic_2 = FindChild("Frame_2/Frame").GetComponent<UISlicedSprite>();
        mHintPic_3 = FindChild("Frame_3/Frame").GetComponent<UISlicedSprite>();
        // These colors are read here before Clear or SetOneSkill recolors any slot; afterwards the
        // slots no longer hold the prefab tints.
        mPicMaskColor = mSkillPic_1.color;
        mHintMaskColor = FindChild("Frame_1/Frame").GetComponent<UISlicedSprite>().color;

        mPicUseColor = mSkillPic_2.color;
        mHintUseColor = FindChild("Frame_2/Frame").GetComponent<UISlicedSprite>().color;
    }

    /// <summary>
    /// Resets all three slots to the masked look with empty hints and icon "AwakeIcon_0016", the
    /// same name SetOneSkill builds for a Pic value of 16.
    /// </summary>
    public void Clear() {
        mSkillPic_1.color = mPicMaskColor;
        mSkillPic_2.color = mPicMaskColor;
        mSkillPic_3.color = mPicMaskColor;
        mHintPic_1.color = mHintMaskColor;
        mHintPic_2.color = mHintMaskColor;
        mHintPic_3.color = mHintMaskColor;
        mSkillHintStr_1.text = string.Empty;
        mSkillHintStr_2.text = string.Empty;
        mSkillHintStr_3.text = string.Empty;

        mSkillPic_1.spriteName = "AwakeIcon_0016";
        mSkillPic_3.spriteName = "AwakeIcon_0016";
        mSkillPic_2.spriteName = "AwakeIcon_0016";
    }

    /// <summary>
    /// The backdrop and panel are placed before the ID check, so an ID of 0 shows the panel with
    /// its previous contents and leaves mItem and mIndex unchanged.
    /// </summary>
    public void SetSoldierInfo(TSaveItem iItem, int iIndex) {
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(true);
        TMainUIManger.Self.mUI.mBlackFrame.LocalPostion(new Vector3(-454.7236f, 670.0883f, -144.5728f));
        gameObject.LocalPostion(new Vector3(22.79297f, 3.016147f, -150f));

        if (iItem.ID == 0) {
            return;
        }
        mItem = iItem;
        mIndex = iIndex;

        ushort aWeapon = 0;
        ushort aFWeapon = 0;

        // Equipment fields are 1-based indices into the player's EItemAy, and 0 means empty:
        // EquipAy[0] = 3 reads EItemAy[2].ID.
        if (iItem.EquipAy[0] > 0) {
            aWeapon = GManData.mPlayer.EItemAy[iItem.EquipAy[0] - 1].ID;
        }

        if (iItem.Equip2 > 0) {
            aFWeapon = GManData.mPlayer.EItemAy[iItem.Equip2 - 1].ID;
        }

        // The awake count is the sum of the three bonus counters; it feeds the portrait, the
        // current-count text and each slot's threshold.
        int aAwakeNum = iItem.HpBonus + iItem.AtkBonus + iItem.RhpBonus;
        MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierPic.gameObject, iItem.ID, true, true, iItem.Lv, aWeapon, aFWeapon, iItem.FWP, iItem.EMK, iItem.Mark, iItem.Mark2, aAwakeNum));

        TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData(iItem.ID);

        mNameStr.text = TUITextManager.Self.GetUIText(aData.NameID).ToHtmlColor("#000000");
        mNowNumStr.text = string.Format(TUITextManager.Self.GetUIText(68), (iItem.HpBonus + iItem.AtkBonus + iItem.RhpBonus));
        mNowNumStr.text = mNowNumStr.text.ToHtmlColor("#000000");
        // The maximum is shown as MLLV * 3, so MLLV 5 displays 15.
        mMaxNumStr.text = string.Format(TUITextManager.Self.GetUIText(69), (aData.MLLV * 3));
        mMaxNumStr.text = mMaxNumStr.text.ToHtmlColor("#000000");

        // Clear runs after the header texts and before the awake-data lookup, so a soldier without
        // awake data shows three masked default slots.
        Clear();

        TAwakeSkillData aSkillData;

        if (TAwakeSkill.Self.mData.IsHave(iItem.ID)) {
            aSkillData = TAwakeSkill.Self.mData.FindData(iItem.ID);
        }
        else {
            mCanAwake = false;
            return;
        }

        // The three slots read indices 4, 5 and 6 of the skill data's Pic and Skill arrays.
        SetOneSkill(iItem, aSkillData, mSkillPic_1, mHintPic_1, mSkillHintStr_1, 4, aAwakeNum);
        SetOneSkill(iItem, aSkillData, mSkillPic_2, mHintPic_2, mSkillHintStr_2, 5, aAwakeNum);
        SetOneSkill(iItem, aSkillData, mSkillPic_3, mHintPic_3, mSkillHintStr_3, 6, aAwakeNum);
    }


    private void SetOneSkill(TSaveItem iItem,TAwakeSkillData iData,UISprite iSkillPic,UISlicedSprite iHintPic,TextMesh iHint,byte iIndex, int iAwakeNum) {
        string aStr = string.Empty;
        bool aState = false;

        // Values 1 to 16 become zero-padded names, for example 7 gives "AwakeIcon_0007" and 12
        // gives "AwakeIcon_0012"; any other value keeps the icon Clear set.
        if (iData.Pic[iIndex] >= 1 && iData.Pic[iIndex] <= 16) {
            if (iData.Pic[iIndex] < 10) {
                aStr = "AwakeIcon_000" + iData.Pic[iIndex];
            }
            else {
                aStr = "AwakeIcon_00" + iData.Pic[iIndex];
            }
            iSkillPic.spriteName = aStr;
        }

        // The lookup runs before the SkillID check, and its result is used only when SkillID is
        // not 0.
        TFileSkillDataC aSkillData = TFileSkill.Self.mSkill.FindData(iData.Skill[iIndex].SkillID);

        // Both language branches wrap the description at 36 characters; SkillID 0 shows the fixed
        // text 200231 instead.
        if (iData.Skill[iIndex].SkillID != 0) {
            if (CSystem.cLanguage == "EN") {
                iHint.text = TUITextManager.Self.GetUIText(aSkillData.DPTID).ToNewline(36);
            }
            else {
                iHint.text = TUITextManager.Self.GetUIText(aSkillData.DPTID).ToNewline(36);
            }
            
        }
        else {
            iHint.text = TUITextManager.Self.GetUIText(200231).ToHtmlColor("#000000");
        }

        // A slot reaches its threshold once the awake count is at least its AwakeNum: a count of 3
        // against AwakeNum 3 gives true.
        if (iAwakeNum >= iData.Skill[iIndex].AwakeNum) {
            aState = true;
        }
        else {
            aState = false;
        }

        // Only slot index 4 writes mCanAwake; for indices 5 and 6 aState has no further effect.
        if (aState) {
            if (iIndex == 4) {
                mCanAwake = true;
            }
        }
        else if (iIndex == 4) {
            mCanAwake = false;
        }

        // The highlight is chosen by Mark2 at position iIndex - 4 (0, 1 or 2), not by the
        // threshold; only highlighted hints get the black color tag.
        if (GMark.Is(iItem.Mark2, iIndex - 4)) {
            iSkillPic.color = mPicUseColor;
            iHintPic.color = mHintUseColor;
            iHint.text = iHint.text.ToHtmlColor("#000000");
        }
        else {
            iSkillPic.color = mPicMaskColor;
            iHintPic.color = mHintMaskColor;
        }
    }

    /// <summary>
    /// When awakening is not open, message 85 is shown, wrapped at 36 characters in English and at
    /// 26 otherwise.
    /// </summary>
    public virtual void OnOkClick(GameObject iGo) {
        if (!mCanAwake) {
            string aOkStr;
            if (CSystem.cLanguage == "EN") {
                aOkStr = TUITextManager.Self.GetUIText(85).ToNewline(36);
            }
            else {
                aOkStr = TUITextManager.Self.GetUIText(85).ToNewline(26);
            }
            MInfoBox.Self.ShowMessage(aOkStr, string.Empty, null);
        }
        else {
            MGameSys.DoStartCoroutine(OnOkClickCoroutine());
        }
    }

    /// <summary>
    /// Hides this popup and the backdrop, shows the soul-mix UI, hides the soldier info and list
    /// UIs, clears the soul-mix choice, and waits for it to load the stored soldier before
    /// RetrunBack is called with the transition key.
    /// </summary>
    public IEnumerator OnOkClickCoroutine() {
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        gameObject.SetActive(false);

        SoldierSoulMixManager.Self.mUI.gameObject.SetActive(true);
        TSoldierInfoManager.Self.mUI.UnShow();
        TSoldierListManager.Self.mUI.UnShow();
        SoldierSoulMixManager.Self.mUI.ClearChoose();

        yield return MGameSys.DoStartCoroutine(SoldierSoulMixManager.Self.mUI.SetSoldierInfo(mItem,mIndex));
        TMainUIManger.Self.mUI.RetrunBack(SoldierSoulMixManager.Self.mUI.gameObject, "OpenSoldierSoulToSoldierSoulMix");
    }

    public virtual void OnCancelClick(GameObject iGo) {
        TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Both language branches show the same UI text 66.
    /// </summary>
    public virtual void OnHintClick(GameObject iGo) {
        string aStr;
        if (CSystem.cLanguage == "EN") {
            aStr = TUITextManager.Self.GetUIText(66);
        }
        else {
            aStr = TUITextManager.Self.GetUIText(66);
        }

        MInfoBox.Self.ShowMessage(aStr, string.Empty, null);
    }

    /// <summary>
    /// Registers this panel as the main UI manager's current UI.
    /// </summary>
    public void SoldierMenuToOpenSoldierSoul() {

        TMainUIManger.Self.mUI.mNowUI = this;
    }
}
